/*
 * Shows the active task pane through the TaskPaneAction base, which returns false without a
 * presentation layer, an available task pane or an active pane instance. This action mirrors the
 * Hide action. Its enabled rule reads TaskPaneIsVisible but carries InvertResult, and visibility
 * follows TaskPaneIsAvailable.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;
using static AddinExpress.MSO.ADXTaskPane;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn.TaskPane
{
    /// <summary>
    /// Action that shows task pane.
    /// </summary>
    [ExecuteOnly]
    public class TaskPaneShowAction : TaskPaneAction, IDefaultImage, IDefaultEnabledSystemAction, IDefaultVisibleSystemAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TaskPaneShowAction"/> class.
        /// </summary>
        public TaskPaneShowAction() : base("System.TaskPane.Show")
        {
        }

        /// <inheritdoc />
        public override SystemActionType ActionType
        {
            get { return SystemActionType.TaskPaneShow; }
        }

        /// <inheritdoc />
        public override ActionCacheLevel CacheLevel
        {
            get { return ActionCacheLevel.None; }
        }

        /// <inheritdoc />
        [InvertResult]
        public SystemActionType DefaultEnabledSystemAction 
        { 
            // Uses the same TaskPaneIsVisible check as the Hide action; InvertResult is the only
            // difference between the two enabled rules.
            get { return SystemActionType.TaskPaneIsVisible; } 
        }

        /// <inheritdoc />
        public string DefaultImage
        {
            get { return "TaskPane"; }
        }

        /// <inheritdoc />
        public SystemActionType DefaultVisibleSystemAction 
        {
            // Shares the TaskPaneIsAvailable rule with the Hide and Toggle actions.
            get { return SystemActionType.TaskPaneIsAvailable; } 
        }
        
        /// <inheritdoc />
        protected override bool DoExecuteTaskPaneAction(ADXCustomTaskPaneInstance taskPane)
        {
            // Sets Visible to true even when the pane is already shown, so a repeated call still
            // succeeds.
            taskPane.Visible = true;
            // Returns true after the assignment. Exceptions are mapped to false by the base catch.
            return true;
        }
    }
}
