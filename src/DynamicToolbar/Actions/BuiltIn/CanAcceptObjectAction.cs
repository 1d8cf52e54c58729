/*
 * Shared base for the CanAccept system actions; each one requires an active document.
 * CanAcceptObject always needs IsEditableSelection to be true. The PowerPoint environment check
 * runs only when both requireActiveSlide is true and the host is PowerPoint.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.OfficePowerPoint;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn
{
  public abstract class CanAcceptObjectAction : HostAction
  {
    protected CanAcceptObjectAction(string id)
        : base(id)
    {
    }

    protected bool CanAcceptObject(bool requireActiveSlide)
    {
      // Example: in Word, or with requireActiveSlide false, the result equals IsEditableSelection
      // alone. In PowerPoint with true, it also needs HasSlide, NoSlideShow and SlideView to pass.
      return this.OfficeAddin.DynamicToolbar.ExecuteAction(SystemActionType.IsEditableSelection) && (!requireActiveSlide || !this.OfficeAddin.IsPowerPoint || this.OfficeAddin.PowerPointDispatcher.CheckEnvironment(PowerPointEnvironmentCheck.HasSlide | PowerPointEnvironmentCheck.NoSlideShow | PowerPointEnvironmentCheck.SlideView));
    }

    protected override ActionRequirement GetRequirements()
    {
      return ActionRequirement.ActiveDocument;
    }
  }
}
