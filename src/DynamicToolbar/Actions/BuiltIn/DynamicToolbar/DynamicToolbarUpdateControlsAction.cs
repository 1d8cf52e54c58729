/*
 * Forces the dynamic toolbar to refresh its control state by calling UpdateState(true). The action
 * reports no caching and always returns true, so it works as a pure command.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn.DynamicToolbar
{
    [ExecuteOnly]
    public class DynamicToolbarUpdateControlsAction : Action, ISystemAction
    {
        public DynamicToolbarUpdateControlsAction()
            : base("System.DynamicToolbar.UpdateControls")
        {
        }

        public SystemActionType ActionType
        {
            get { return SystemActionType.DynamicToolbarUpdateControls; }
        }

        public override ActionCacheLevel CacheLevel
        {
            get { return ActionCacheLevel.None; }
        }

        public override bool Execute(bool pressed)
        {
            // The true argument is the only input here; the pressed flag is ignored.
            OfficeAddin.Instance.DynamicToolbar.UpdateState(true);
            return true;
        }
    }
}
