/*
 * System action that reports whether a slide can be accepted now, at Run cache level. Passing
 * false skips the active-slide checks, so an editable selection in an active document is enough.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn
{
  public class CanAcceptSlideAction : CanAcceptObjectAction, ISystemAction
  {
    public CanAcceptSlideAction()
      : base("System.CanAcceptSlide")
    {
    }

    public SystemActionType ActionType => SystemActionType.CanAcceptSlide;

    public override ActionCacheLevel CacheLevel => ActionCacheLevel.Run;

    protected override bool DoExecute(bool pressed)
    {
      return this.CanAcceptObject(false);
    }
  }
}
