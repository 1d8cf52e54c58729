/*
 * Base for toolbar actions: it holds the id, an enabled flag and a list of condition action ids,
 * and subclasses supply the cache level and Execute. CanExecute returns true only when the action
 * is enabled and every condition, evaluated through the dynamic toolbar, returns true.
 * SetConditions replaces the whole condition list at once.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base
{
  [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
  public abstract class Action : IAction
  {
    /// <summary>
    /// Ids of other actions, each evaluated by ExecuteActionValue with true passed as its second
    /// argument.
    /// </summary>
    private readonly List<string> _conditions = new List<string>();

    protected Action(string id)
    {
      if (string.IsNullOrWhiteSpace(id))
      {
        throw new System.ArgumentNullException(nameof(id));
      }

      Id = id;
    }

    public string Id { get; }

    public bool Enabled { get; set; } = true;

    public bool CanExecute()
    {
      if (Enabled)
      {
        // With no conditions, the enabled flag alone decides.
        if (_conditions.Count == 0) return true;

        // All stops at the first false condition, so the conditions after it are not run.
        return _conditions.All(x => OfficeAddin.Instance.DynamicToolbar.ExecuteActionValue(x, true));
      }

      return false;
    }

    public abstract ActionCacheLevel CacheLevel { get; }

    public abstract bool Execute(bool pressed);

    protected void SetConditions(IReadOnlyList<string> actions)
    {
      _conditions.Clear();
      // Clear followed by AddRange replaces the list; it does not append to it.
      _conditions.AddRange(actions);
    }

    private string GetDebuggerDisplay()
    {
      return $"[Class={GetType().Name}, {nameof(this.CacheLevel)}={CacheLevel}, {nameof(this.Enabled)}={Enabled}]";
    }
  }
}
