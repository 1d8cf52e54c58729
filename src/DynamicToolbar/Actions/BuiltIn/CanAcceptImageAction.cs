/*
 * System action that reports whether an image can be inserted now, at Run cache level. Passing
 * true adds the PowerPoint slide, slide-view and no-slide-show checks to the editable-selection
 * test.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn
{
  public class CanAcceptImageAction : CanAcceptObjectAction, ISystemAction
  {
    public CanAcceptImageAction()
        : base("System.CanAcceptImage")
    {
    }

    public SystemActionType ActionType => SystemActionType.CanAcceptImage;

    public override ActionCacheLevel CacheLevel => ActionCacheLevel.Run;

    protected override bool DoExecute(bool pressed)
    {
      return this.CanAcceptObject(true);
    }
  }
}
