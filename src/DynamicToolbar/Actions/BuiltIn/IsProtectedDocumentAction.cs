using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn
{
    /// <summary>
    /// Action for active document protection test.
    /// </summary>
    [ActionAlias("System.Word.IsProtectedDocument")]
    public class IsProtectedDocumentAction : HostAction, ISystemAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IsProtectedDocumentAction"/> class.
        /// </summary>
        public IsProtectedDocumentAction() : base("System.IsProtectedDocument")
        {
        }

        /// <summary>
        /// Gets the system action type.
        /// </summary>
        public SystemActionType ActionType 
        { 
            // IsEditableDocument looks this action up by this type, so changing the value breaks
            // that check. The alias keeps older Word-specific ids resolving to this action.
            get { return SystemActionType.IsProtectedDocument; } 
        }

        /// <summary>
        /// Gets a action cache level.
        /// </summary>
        public override ActionCacheLevel CacheLevel
        {
            // Cached per run, so the editable checks that call this within one run share one
            // protection query.
            get { return ActionCacheLevel.Run; }
        }

        /// <inheritdoc />
        protected override bool DoExecute(bool pressed)
        {
            // false asks about the whole document; IsProtectedSelectionAction passes true to test
            // only the current selection.
            return OfficeAddin.DefaultDispatcher.IsProtectedDocument(false);
        }

        /// <inheritdoc />
        protected override ActionRequirement GetRequirements()
        {
            return ActionRequirement.ActiveDocument;
        }
    } 
} 
