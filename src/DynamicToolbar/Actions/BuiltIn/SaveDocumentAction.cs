/*
 * System action that saves the active document through the default dispatcher and returns the
 * dispatcher's result. It is marked for Excel, PowerPoint and Word, is never cached, and fails the
 * requirement check, returning false, when no document is active.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn
{
  [ExecuteOnly]
  [SupportedHosts(Excel = true, PowerPoint = true, Word = true)]
  public class SaveDocumentAction : HostAction, ISystemAction
  {
    public SaveDocumentAction()
        : base("System.SaveDocument")
    {
    }

    public SystemActionType ActionType => SystemActionType.SaveDocument;

    public override ActionCacheLevel CacheLevel => ActionCacheLevel.None;

    protected override bool DoExecute(bool pressed)
    {
      return OfficeAddin.DefaultDispatcher.Save();
    }

    protected override ActionRequirement GetRequirements()
    {
      return ActionRequirement.ActiveDocument;
    }
  }
}
