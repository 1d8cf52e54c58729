/*
 * Asks the dynamic toolbar to refresh its state by calling UpdateState(true) whenever this action
 * runs, and always reports success.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.System.DynamicToolbar
{
		[ExecuteOnly]
    public class DynamicToolbarUpdateControlsAction : Action, ISystemAction, IAction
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

        /// <summary>
        /// The pressed argument is ignored; every call does the same refresh and returns true.
        /// </summary>
        public override bool Execute(bool pressed)
        {
            OfficeAddin.Instance.DynamicToolbar.UpdateState(true);

            return true;
        }
    }
}
