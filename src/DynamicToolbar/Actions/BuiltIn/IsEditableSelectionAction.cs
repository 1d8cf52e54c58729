using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn
{
    /// <summary>
    /// Action for active selection editability test.
    /// </summary>
    public class IsEditableSelectionAction : HostAction, ISystemAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IsEditableSelectionAction"/> class.
        /// </summary>
        public IsEditableSelectionAction()
            : base("System.IsEditableSelection")
        {
        }

        /// <summary>
        /// Gets the system action type.
        /// </summary>
        public SystemActionType ActionType 
        { 
            get { return SystemActionType.IsEditableSelection; } 
        }

        /// <summary>
        /// Gets a action cache level.
        /// </summary>
        public override ActionCacheLevel CacheLevel
        {
            get { return ActionCacheLevel.Run; }
        }

        /// <inheritdoc />
        protected override bool DoExecute(bool pressed)
        {
            // Editable selection means the selection-level protection test returned false; running
            // it through the toolbar reuses that action's cached result.
            return OfficeAddin.DynamicToolbar.ExecuteAction(SystemActionType.IsProtectedSelection, true) == false;
        }

        /// <inheritdoc />
        protected override ActionRequirement GetRequirements()
        {
            // A selection exists only inside an active document, so the same requirement applies
            // here.
            return ActionRequirement.ActiveDocument;
        }
    } 
} 
