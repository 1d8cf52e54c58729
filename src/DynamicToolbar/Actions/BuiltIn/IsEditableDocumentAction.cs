using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn
{
    /// <summary>
    /// Action for active document editability test.
    /// </summary>
    public class IsEditableDocumentAction : HostAction, ISystemAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IsEditableDocumentAction"/> class.
        /// </summary>
        public IsEditableDocumentAction() : base("System.IsEditableDocument")
        {
        }

        /// <summary>
        /// Gets the system action type.
        /// </summary>
        public SystemActionType ActionType 
        { 
            get { return SystemActionType.IsEditableDocument; } 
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
            // Editable means "not protected". It runs the IsProtectedDocument action through the
            // toolbar, not the dispatcher, so that action's run cache is reused.
            return OfficeAddin.DynamicToolbar.ExecuteAction(SystemActionType.IsProtectedDocument, true) == false;
        }

        /// <inheritdoc />
        protected override ActionRequirement GetRequirements()
        {
            // Without an active document the protection test has nothing to inspect, so this
            // action is gated on one.
            return ActionRequirement.ActiveDocument;
        }
    } 
} 
