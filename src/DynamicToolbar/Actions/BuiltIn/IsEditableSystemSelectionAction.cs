using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn
{
    /// <summary>
    /// Action for active selection editability test.
    /// </summary>
    public class IsEditableSystemSelectionAction : HostAction, ISystemAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IsEditableSystemSelectionAction"/> class.
        /// </summary>
        public IsEditableSystemSelectionAction() : base("System.IsEditableSystemSelection")
        {
        }

        /// <summary>
        /// Gets the system action type.
        /// </summary>
        public SystemActionType ActionType 
        { 
            get { return SystemActionType.IsEditableSystemSelection; } 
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
            // The selection must be editable and the document must belong to the system; the &&
            // skips the second check when the first already fails.
            return
                OfficeAddin.DynamicToolbar.ExecuteAction(SystemActionType.IsEditableSelection, true) &&
                OfficeAddin.DynamicToolbar.ExecuteAction(SystemActionType.IsSystemDocument, true);
        }

        /// <inheritdoc />
        protected override ActionRequirement GetRequirements()
        {
            // The selection and system-document checks both need an active document.
            return ActionRequirement.ActiveDocument;
        }
    } 
} 
