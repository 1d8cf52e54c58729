/*
 * Reads the action strings that a control's settings object offers by testing it against five
 * optional action interfaces and copying the value from each one it implements. Each Supports flag
 * records only whether the settings type implements that interface. HasActions instead looks at
 * the copied strings, so a supported action with empty text does not count. The action strings
 * stay settable after construction, while the flags are fixed.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Controls;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar
{
    public class ControlActions
    {
        /// <summary>
        /// The checks use pattern matching, so a null settings leaves every flag false and every
        /// action null.
        /// </summary>
        public ControlActions(DynamicControlSettings settings)
        {
            if (settings is IEnabledAction enabledAction)
            {
                EnabledAction = enabledAction.EnabledAction;
                SupportsEnabledAction = true;
            }

            if (settings is IExecuteAction executeAction)
            {
                ExecuteAction = executeAction.ExecuteAction;
                SupportsExecuteAction = true;
            }

            if (settings is IHandleAction handleAction)
            {
                HandleAction = handleAction.HandleAction;
                SupportHandleAction = true;
            }

            if (settings is IPressedAction pressedAction)
            {
                PressedAction = pressedAction.PressedAction;
                SupportsPressedAction = true;
            }

            if (settings is IVisibleAction visibleAction)
            {
                VisibleAction = visibleAction.VisibleAction;
                SupportsVisibleAction = true;
            }
        }

        public string EnabledAction { get; set; }

        public string ExecuteAction { get; set; }

        public string HandleAction { get; set; }

        /// <summary>
        /// True when at least one of the five action strings is non-null and non-empty.
        /// </summary>
        public bool HasActions => !string.IsNullOrEmpty(EnabledAction) || !string.IsNullOrEmpty(ExecuteAction) || !string.IsNullOrEmpty(HandleAction) || !string.IsNullOrEmpty(PressedAction) || !string.IsNullOrEmpty(VisibleAction);

        public string PressedAction { get; set; }

        public bool SupportHandleAction { get; }

        public bool SupportsEnabledAction { get; }

        public bool SupportsExecuteAction { get; }

        public bool SupportsPressedAction { get; }

        public bool SupportsVisibleAction { get; }

        public string VisibleAction { get; set; }

        /// <summary>
        /// Null actions print as nothing after their label, e.g. "Enabled = , Execute = Save,
        /// Handle = , ...".
        /// </summary>
        public override string ToString() => "Enabled = " + EnabledAction + ", Execute = " + ExecuteAction + ", Handle = " + HandleAction + ", Pressed = " + PressedAction + ", Visible = " + VisibleAction;
    }
}
