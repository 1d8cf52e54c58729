/*
 * System action that returns whether the host application is Outlook, at Run cache level. With no
 * requirements it runs even without an active document, though BeforeAction still needs a default
 * dispatcher or the result is false.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn
{
  internal class IsOfficeOutlookAction : HostAction, ISystemAction
  {
    public IsOfficeOutlookAction()
        : base("System.IsOfficeOutlook")
    {
    }

    public SystemActionType ActionType => SystemActionType.IsOfficeOutlook;

    public override ActionCacheLevel CacheLevel => ActionCacheLevel.Run;

    protected override bool DoExecute(bool pressed)
    {
      return OfficeAddin.IsOutlook;
    }

    protected override ActionRequirement GetRequirements()
    {
      return ActionRequirement.None;
    }
  }
}
