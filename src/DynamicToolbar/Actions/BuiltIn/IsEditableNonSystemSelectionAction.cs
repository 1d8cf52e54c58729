/*
 * System action that is true only when the current selection is editable and the document is not a
 * system document. It is built from two other system actions, re-evaluated at Run cache level,
 * with an active document required.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn
{
  public class IsEditableNonSystemSelectionAction : HostAction, ISystemAction
  {
    public IsEditableNonSystemSelectionAction()
      : base("System.IsEditableNonSystemSelection")
    {
    }

    public SystemActionType ActionType => SystemActionType.IsEditableNonSystemSelection;

    public override ActionCacheLevel CacheLevel => ActionCacheLevel.Run;

    protected override bool DoExecute(bool pressed)
    {
      // When IsEditableSelection is false, IsNonSystemDocument is not run at all.
      return OfficeAddin.DynamicToolbar.ExecuteAction(SystemActionType.IsEditableSelection) && OfficeAddin.DynamicToolbar.ExecuteAction(SystemActionType.IsNonSystemDocument);
    }

    protected override ActionRequirement GetRequirements()
    {
      return ActionRequirement.ActiveDocument;
    }
  }
}
