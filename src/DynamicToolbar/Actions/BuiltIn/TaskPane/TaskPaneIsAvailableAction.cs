using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn.TaskPane
{
    /// <summary>
    /// Action for task pane availability test.
    /// </summary>
    public class TaskPaneIsAvailableAction : Actions.Base.HostAction, ISystemAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TaskPaneIsAvailableAction"/> class.
        /// </summary>
        public TaskPaneIsAvailableAction() : base("System.TaskPane.IsAvailable")
        {
        }

        /// <summary>
        /// Gets the system action type.
        /// </summary>
        public SystemActionType ActionType
        {
            get { return SystemActionType.TaskPaneIsAvailable; }
        }

        /// <summary>
        /// Gets a action cache level.
        /// </summary>
        public override ActionCacheLevel CacheLevel
        {
            // Cached per run, so the visibility checks of Show, Hide and Toggle share one
            // availability query.
            get { return ActionCacheLevel.Run; }
        }

        /// <inheritdoc />
        protected override bool DoExecute(bool pressed)
        {
            bool pl = OfficeAddin.HasPresentationLayer;
            bool pane = OfficeAddin.IsTaskPaneAvailable;
            // The logged values help tell which of the two conditions disabled the pane buttons.
            OfficeAddinLogger.Logger.Information(string.Format("System.TaskPane.IsAvailable: PresentationLayer = {0}, OfficeAddin.IsTaskPaneAvailabie = {1}", pl, pane));
            // Both conditions are needed; TaskPaneAction.DoExecute tests the same pair before it
            // touches the pane.
            return pl && pane; 
        }

        /// <inheritdoc />
        protected override ActionRequirement GetRequirements()
        {
            return ActionRequirement.TaskPaneHost;
        }
    }
}
