/*
 * System action that returns whether the add-in reports dark mode as active, at Run cache level.
 * It derives from Action directly, so it needs no dispatcher and no active document to run.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn
{
  internal class IsDarkModeActiveAction : Action, ISystemAction
  {
    public IsDarkModeActiveAction()
        : base("System.IsDarkModeActive")
    {
    }

    public SystemActionType ActionType => SystemActionType.IsDarkModeActive;

    public override ActionCacheLevel CacheLevel => ActionCacheLevel.Run;

    public override bool Execute(bool pressed)
    {
      return OfficeAddin.Instance.IsDarkModeActive();
    }
  }
}
