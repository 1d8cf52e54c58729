using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn
{
    /// <summary>
    /// Action for active document editability test.
    /// </summary>
    public class IsEditableSystemDocumentAction : HostAction, ISystemAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IsEditableSystemDocumentAction"/> class.
        /// </summary>
        public IsEditableSystemDocumentAction() : base("System.IsEditableSystemDocument")
        {
        }

        /// <summary>
        /// Gets the system action type.
        /// </summary>
        public SystemActionType ActionType 
        { 
            get { return SystemActionType.IsEditableSystemDocument; } 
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
            // The && short-circuits, so IsSystemDocument is asked only when the document is
            // editable. Both checks go through the toolbar so their cached results are reused.
            return 
                OfficeAddin.DynamicToolbar.ExecuteAction(SystemActionType.IsEditableDocument, true) &&
                OfficeAddin.DynamicToolbar.ExecuteAction(SystemActionType.IsSystemDocument, true);
        }

        /// <inheritdoc />
        protected override ActionRequirement GetRequirements()
        {
            // Both sub-checks need an active document, so this requirement is declared here as
            // well.
            return ActionRequirement.ActiveDocument;
        }
    } 
} 
