/*
 * Hides the active task pane through the TaskPaneAction base. The base checks for a presentation
 * layer, task pane availability and an active pane instance before it calls
 * DoExecuteTaskPaneAction. The default enabled state follows TaskPaneIsVisible, and the default
 * visibility follows TaskPaneIsAvailable.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn.TaskPane
{
    /// <summary>
    /// Action that hides task pane.
    /// </summary>
    [ExecuteOnly]
    public class TaskPaneHideAction : TaskPaneAction, IDefaultImage, IDefaultEnabledSystemAction, IDefaultVisibleSystemAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TaskPaneHideAction"/> class.
        /// </summary>
        public TaskPaneHideAction() : base("System.TaskPane.Hide")
        {
        }

        /// <inheritdoc />
        public override SystemActionType ActionType
        {
            get { return SystemActionType.TaskPaneHide; }
        }

        /// <inheritdoc />
        public override ActionCacheLevel CacheLevel
        {
            get { return ActionCacheLevel.None; }
        }

        /// <inheritdoc />
        public SystemActionType DefaultEnabledSystemAction 
        { 
            // Uses the same TaskPaneIsVisible check as the Show action but without InvertResult.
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
            // TaskPaneIsAvailable is true only when both a presentation layer and an available
            // task pane exist.
            get { return SystemActionType.TaskPaneIsAvailable; } 
        }       

        /// <inheritdoc />
        protected override bool DoExecuteTaskPaneAction(AddinExpress.MSO.ADXTaskPane.ADXCustomTaskPaneInstance taskPane)
        {
            // taskPane is never null here, because the base returns false earlier when no active
            // instance exists.
            taskPane.Visible = false;
            // Reports success after hiding. Any exception is turned into false by the catch in the
            // base DoExecute.
            return true;
        }
    }
}
