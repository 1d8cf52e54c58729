using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn.TaskPane
{
    /// <summary>
    /// Action that tests whether task pane is visible.
    /// </summary>
    public class TaskPaneIsVisibleAction : TaskPaneAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TaskPaneIsVisibleAction"/> class.
        /// </summary>
        public TaskPaneIsVisibleAction()
            : base("System.TaskPane.IsVisible")
        {
        }

        /// <inheritdoc />
        public override SystemActionType ActionType
        {
            get { return SystemActionType.TaskPaneIsVisible; }
        }

        /// <inheritdoc />
        public override ActionCacheLevel CacheLevel
        {
            // Cached per run, because Show, Hide and Toggle all use this result for their enabled
            // or pressed state.
            get { return ActionCacheLevel.Run; }
        }

        /// <inheritdoc />
        protected override bool DoExecuteTaskPaneAction(AddinExpress.MSO.ADXTaskPane.ADXCustomTaskPaneInstance taskPane)
        {
            // A pane that is missing or unreachable has already made the base class return false.
            return taskPane.Visible;
        }
    }
}
