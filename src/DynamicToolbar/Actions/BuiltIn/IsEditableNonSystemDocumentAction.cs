/*
 * System action that is true only when the active document is both editable and not a system
 * document. It composes two other system actions through the dynamic toolbar, re-evaluated at Run
 * cache level, and requires an active document.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn
{
  public class IsEditableNonSystemDocumentAction : HostAction, ISystemAction
  {
    public IsEditableNonSystemDocumentAction()
      : base("System.IsEditableNonSystemDocument")
    {
    }

    public SystemActionType ActionType => SystemActionType.IsEditableNonSystemDocument;

    public override ActionCacheLevel CacheLevel => ActionCacheLevel.Run;

    protected override bool DoExecute(bool pressed)
    {
      // && short-circuits, so IsNonSystemDocument runs only when IsEditableDocument is true.
      return OfficeAddin.DynamicToolbar.ExecuteAction(SystemActionType.IsEditableDocument) && OfficeAddin.DynamicToolbar.ExecuteAction(SystemActionType.IsNonSystemDocument);
    }

    protected override ActionRequirement GetRequirements()
    {
      return ActionRequirement.ActiveDocument;
    }
  }
}
