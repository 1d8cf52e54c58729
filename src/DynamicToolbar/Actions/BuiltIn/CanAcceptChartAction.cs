/*
 * System action that reports whether a chart can be inserted now, re-evaluated at Run cache level.
 * Passing true means that in PowerPoint an active slide in slide view, outside a slide show, is
 * also needed.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn
{
  public class CanAcceptChartAction : CanAcceptObjectAction, ISystemAction
  {
    public CanAcceptChartAction()
        : base("System.CanAcceptChart")
    {
    }

    public SystemActionType ActionType => SystemActionType.CanAcceptChart;

    public override ActionCacheLevel CacheLevel => ActionCacheLevel.Run;

    protected override bool DoExecute(bool pressed)
    {
      return this.CanAcceptObject(true);
    }
  }
}
