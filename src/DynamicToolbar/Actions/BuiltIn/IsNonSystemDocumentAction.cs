/*
 * System action that returns the negation of IsSystemDocument, so it is true for documents that
 * action does not report as system documents. It uses Document cache level, unlike the Run level
 * of most of its siblings, and needs an active document.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn
{
  public class IsNonSystemDocumentAction : HostAction, ISystemAction
  {
    public IsNonSystemDocumentAction()
      : base("System.IsNonSystemDocument")
    {
    }

    public SystemActionType ActionType => SystemActionType.IsNonSystemDocument;

    public override ActionCacheLevel CacheLevel => ActionCacheLevel.Document;

    protected override bool DoExecute(bool pressed)
    {
      return !OfficeAddin.DynamicToolbar.ExecuteAction(SystemActionType.IsSystemDocument);
    }

    protected override ActionRequirement GetRequirements()
    {
      return ActionRequirement.ActiveDocument;
    }
  }
}
