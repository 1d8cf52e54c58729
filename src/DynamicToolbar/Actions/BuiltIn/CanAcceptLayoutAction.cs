/*
 * System action that reports whether a layout can be accepted now, at Run cache level. Passing
 * false means only an editable selection is needed, with no PowerPoint slide checks in any host.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn
{
  public class CanAcceptLayoutAction : CanAcceptObjectAction, ISystemAction
  {
    public CanAcceptLayoutAction()
        : base("System.CanAcceptLayout")
    {
    }

    public SystemActionType ActionType => SystemActionType.CanAcceptLayout;

    public override ActionCacheLevel CacheLevel => ActionCacheLevel.Run;

    protected override bool DoExecute(bool pressed)
    {
      return this.CanAcceptObject(false);
    }
  }
}
