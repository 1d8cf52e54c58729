using static AddinExpress.MSO.ADXTaskPane;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn.TaskPane
{
    /// <summary>
    /// Base class for actions that tests whether it is possible to manage ADXTaskPane.
    /// </summary>
    public abstract class TaskPaneAction : HostAction, ISystemAction
    {
        /// <summary>
        /// Gets the system action type.
        /// </summary>
        public abstract SystemActionType ActionType { get; }

        /// <summary>
        /// Executes the taskpane action.
        /// </summary>
        /// 
        /// <param name="taskPane">Taskpane instance.</param>
        /// 
        /// <remarks>
        /// <see cref="ADXCustomTaskPaneInstance" /> will be not <c>null</c> since 
        /// action DoExecute method is not called if there is no taskpane.
        /// </remarks>
        protected abstract bool DoExecuteTaskPaneAction(ADXCustomTaskPaneInstance taskPane);

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskPaneAction"/> class.
        /// </summary>
        /// 
        /// <param name="id">Action identifier.</param>
        protected TaskPaneAction(string id)
            : base(id)
        {
        }

        /// <summary>
        /// Executes the specified action.
        /// </summary>
        protected override bool DoExecute(bool pressed)
        {
            // Any failure while reaching the pane ends in false, so toolbar refresh goes on for
            // the other buttons.
            try
            {
                // These guards run in order and must come before GetActiveTaskPaneInstance, so
                // that call is never made without a presentation layer or task pane support.
                if (false == OfficeAddin.HasPresentationLayer) return false;
                if (false == OfficeAddin.IsTaskPaneAvailable) return false;

                ADXCustomTaskPaneInstance taskpane = OfficeAddin.GetActiveTaskPaneInstance();
                // Subclasses depend on this null check; their DoExecuteTaskPaneAction always
                // receives a pane.
                if (taskpane == null) return false;

                return DoExecuteTaskPaneAction(taskpane);
            }
            catch { return false; }
        }

        /// <inheritdoc />
        protected override ActionRequirement GetRequirements()
        {
            // Only hosts that support task panes run these actions.
            return ActionRequirement.TaskPaneHost;
        }
    }
}
