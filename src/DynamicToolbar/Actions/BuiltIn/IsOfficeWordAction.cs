/*
 * System action that returns whether the host application is Word, at Run cache level. It declares
 * no requirements, so it runs without an active document; a missing default dispatcher still
 * yields false.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn
{
  internal class IsOfficeWordAction : HostAction, ISystemAction
  {
    public IsOfficeWordAction()
      : base("System.IsOfficeWord")
    {
    }

    public SystemActionType ActionType => SystemActionType.IsOfficeWord;

    public override ActionCacheLevel CacheLevel => ActionCacheLevel.Run;

    protected override bool DoExecute(bool pressed)
    {
      return OfficeAddin.IsWord;
    }

    protected override ActionRequirement GetRequirements()
    {
      return ActionRequirement.None;
    }
  }
}
