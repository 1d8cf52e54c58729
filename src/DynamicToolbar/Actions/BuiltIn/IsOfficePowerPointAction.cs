/*
 * System action that returns whether the host application is PowerPoint, re-evaluated at Run cache
 * level. It has no requirements, so no active document is needed, but a missing default dispatcher
 * still makes Execute return false.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn
{
  internal class IsOfficePowerPointAction : HostAction, ISystemAction
  {
    public IsOfficePowerPointAction()
        : base("System.IsOfficePowerPoint")
    {
    }

    public SystemActionType ActionType => SystemActionType.IsOfficePowerPoint;

    public override ActionCacheLevel CacheLevel => ActionCacheLevel.Run;

    protected override bool DoExecute(bool pressed)
    {
      return OfficeAddin.IsPowerPoint;
    }

    protected override ActionRequirement GetRequirements()
    {
      return ActionRequirement.None;
    }
  }
}
