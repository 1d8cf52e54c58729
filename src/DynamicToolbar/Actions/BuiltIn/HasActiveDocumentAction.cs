using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn
{
    /// <summary>
    /// Action for active document existance test.
    /// </summary>
    public class HasActiveDocumentAction : Action, ISystemAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HasActiveDocumentAction"/> class.
        /// </summary>
        public HasActiveDocumentAction() : base("System.HasActiveDocument")
        {
        }

        /// <summary>
        /// Gets the system action type.
        /// </summary>
        public SystemActionType ActionType 
        { 
            get { return SystemActionType.HasActiveDocument; } 
        }

        /// <summary>
        /// Gets a action cache level.
        /// </summary>
        public override ActionCacheLevel CacheLevel
        {
            // Cached per run, so several buttons asking about the active document within one run
            // share a single dispatcher query.
            get { return ActionCacheLevel.Run; }
        }

        /// <summary>
        /// Executes the action.
        /// </summary>
        /// <param name="pressed">Should be <c>null</c> if this action is not a toggle button.</param>
        public override bool Execute(bool pressed)
        {
            // This goes straight to the dispatcher with no ActiveDocument requirement, because it
            // is the very test that requirement depends on.
            return OfficeAddin.Instance.DefaultDispatcher.HasActiveDocument();
        }
    } 
} 
