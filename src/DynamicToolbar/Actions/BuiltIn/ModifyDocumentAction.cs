using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn
{
    /// <summary>
    /// Action that executes document modification.
    /// </summary>
    [ExecuteOnly]
    public class ModifyDocumentAction : Action, ISystemAction, IDefaultImage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ModifyDocumentAction"/> class.
        /// </summary>
        public ModifyDocumentAction() : base("System.ModifyDocument")
        {
        }

        /// <summary>
        /// Gets the system action type.
        /// </summary>
        public SystemActionType ActionType
        {
            get { return SystemActionType.ModifyDocument; } 
        }

        /// <summary>
        /// Gets a action cache level.
        /// </summary>
        public override ActionCacheLevel CacheLevel
        {
            // No caching, so each press starts a new modification.
            get { return ActionCacheLevel.None; }
        }

        /// <inheritdoc />
        public string DefaultImage 
        {
            // Image key used when the toolbar configuration gives this button no image of its own.
            get { return "ModifyDocument"; }
        }

        /// <summary>
        /// Executes the action.
        /// </summary>
        /// <param name="pressed">Should be <c>null</c> if this action is not a toggle button.</param>
        public override bool Execute(bool pressed)
        {   
            // The pressed flag is ignored; the add-in's built-in handler performs the edit and
            // reports the result.
            return OfficeAddin.Instance.ExecuteBuiltInAction(BuiltInActionType.ModifyDocument);
        }
    }
}
