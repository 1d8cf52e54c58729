/*
 * System action that asks the add-in to run its built-in ViewData action, with "Settings" as its
 * default image name. It derives from Action, so no dispatcher or requirement checks apply, and
 * with cache level None each call runs it again.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn
{
  [ExecuteOnly]
  public class ViewDataAction : Action, ISystemAction, IDefaultImage
  {
    public ViewDataAction()
      : base("System.ViewData")
    {
    }

    public SystemActionType ActionType => SystemActionType.ViewData;

    public override ActionCacheLevel CacheLevel => ActionCacheLevel.None;

    public string DefaultImage => "Settings";

    public override bool Execute(bool pressed)
    {
      return OfficeAddin.Instance.ExecuteBuiltInAction(BuiltInActionType.ViewData);
    }
  }
}
