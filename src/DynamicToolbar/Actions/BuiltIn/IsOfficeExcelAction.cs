/*
 * System action that returns whether the host application is Excel, at Run cache level. Its
 * requirements are None, so it works without an active document, but like every HostAction it
 * still returns false when there is no default dispatcher.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn
{
  internal class IsOfficeExcelAction : HostAction, ISystemAction
  {
    public IsOfficeExcelAction()
        : base("System.IsOfficeExcel")
    {
    }

    public SystemActionType ActionType => SystemActionType.IsOfficeExcel;

    public override ActionCacheLevel CacheLevel => ActionCacheLevel.Run;

    protected override bool DoExecute(bool pressed)
    {
      return OfficeAddin.IsExcel;
    }

    protected override ActionRequirement GetRequirements()
    {
      return ActionRequirement.None;
    }
  }
}
