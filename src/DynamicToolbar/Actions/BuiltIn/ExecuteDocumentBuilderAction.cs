using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn
{
    /// <summary>
    /// Action that executes document builder action with/without query string.
    /// </summary>
    [ExecuteOnly]
    public class ExecuteDocumentBuilderAction : Action, ISystemAction, IDefaultImage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExecuteDocumentBuilderAction"/> class.
        /// </summary>
        public ExecuteDocumentBuilderAction()
            : base("System.ExecuteDocumentBuilder")
        {
        }

        /// <summary>
        /// Gets the system action type.
        /// </summary>
        public SystemActionType ActionType 
        {
            // This value must stay unique among system actions, because other actions refer to
            // this one by its SystemActionType rather than by its string id.
            get { return SystemActionType.ExecuteDocumentBuilder; }
        }
        
        /// <summary>
        /// Gets a action cache level.
        /// </summary>
        public override ActionCacheLevel CacheLevel
        {
            // No caching, so every button press runs the document builder again instead of reusing
            // an earlier result.
            get { return ActionCacheLevel.None; }
        }

        /// <inheritdoc />
        public string DefaultImage 
        {
            get { return "galvato"; }
        }

        /// <summary>
        /// Executes the action.
        /// </summary>
        /// <param name="pressed">Should be <c>null</c> if this action is not a toggle button.</param>
        public override bool Execute(bool pressed)
        {
            // The pressed flag is ignored; the result depends only on what the add-in's built-in
            // action handler returns.
            return OfficeAddin.Instance.ExecuteBuiltInAction(BuiltInActionType.ExecuteDocumentBuilder);
        }
    }
} 
