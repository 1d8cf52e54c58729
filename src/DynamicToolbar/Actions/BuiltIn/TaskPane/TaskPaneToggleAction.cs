/*
 * Flips the active task pane between shown and hidden through the TaskPaneAction base, which
 * returns false without a presentation layer, an available task pane or an active pane instance.
 * Unlike the Show and Hide actions, it defines a default pressed state instead of an enabled one,
 * taken from TaskPaneIsVisible. Visibility follows TaskPaneIsAvailable.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;
using static AddinExpress.MSO.ADXTaskPane;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn.TaskPane
{
    /// <summary>
    /// Action that toggles task pane.
    /// </summary>
    [ExecuteOnly]
    public class TaskPaneToggleAction : TaskPaneAction, IDefaultImage, IDefaultPressedSystemAction, IDefaultVisibleSystemAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TaskPaneToggleAction"/> class.
        /// </summary>
        public TaskPaneToggleAction()
            : base("System.TaskPane.Toggle")
        {
        }

        /// <inheritdoc />
        public override SystemActionType ActionType
        {
            get { return SystemActionType.TaskPaneToggle; }
        }

        /// <inheritdoc />
        public override ActionCacheLevel CacheLevel
        {
            // No cache level, the same as the Show and Hide actions.
            get { return ActionCacheLevel.None; }
        }

        /// <inheritdoc />
        public string DefaultImage
        {
            get { return "TaskPane"; }
        }
        
        /// <inheritdoc />
        public SystemActionType DefaultPressedSystemAction 
        { 
            // The pressed state reads TaskPaneIsVisible, so the button reflects the pane's actual
            // visibility rather than a stored click count.
            get { return SystemActionType.TaskPaneIsVisible; } 
        }

        /// <inheritdoc />
        public SystemActionType DefaultVisibleSystemAction 
        {
            get { return SystemActionType.TaskPaneIsAvailable; } 
        }
        
        /// <inheritdoc />
        protected override bool DoExecuteTaskPaneAction(ADXCustomTaskPaneInstance taskPane)
        {
            // The pane's current Visible value decides the direction, and the pressed argument is
            // ignored. For example, a visible pane (true) becomes hidden (false).
            taskPane.Visible = !taskPane.Visible;
            // Always true once the assignment completes; only an exception in the base wrapper
            // yields false.
            return true;
        }
    }
}
