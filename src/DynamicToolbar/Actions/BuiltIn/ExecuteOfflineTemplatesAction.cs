using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn
{
    /// <summary>
    /// Action that executes offline templates action with/without query string.
    /// </summary>
    [ExecuteOnly]
    public class ExecuteOfflineTemplatesAction : Action, ISystemAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExecuteOfflineTemplatesAction"/> class.
        /// </summary>
        public ExecuteOfflineTemplatesAction() : base("System.ExecuteOfflineTemplates")
        {
        }

        /// <summary>
        /// Gets the system action type.
        /// </summary>
        public SystemActionType ActionType
        {
            // Kept unique among system actions, because lookups by SystemActionType must find
            // exactly this action.
            get { return SystemActionType.ExecuteOfflineTemplates; }
        }

        /// <summary>
        /// Gets a action cache level.
        /// </summary>
        public override ActionCacheLevel CacheLevel
        {
            // No caching, so each press opens the offline templates again rather than replaying a
            // stored result.
            get { return ActionCacheLevel.None; }
        }

        /// <summary>
        /// Executes the action.
        /// </summary>
        /// <param name="pressed">Should be <c>null</c> if this action is not a toggle button.</param>
        public override bool Execute(bool pressed)
        {
            // The pressed flag is ignored; success is whatever the add-in's built-in action
            // handler reports.
            return OfficeAddin.Instance.ExecuteBuiltInAction(BuiltInActionType.ExecuteOfflineTemplates);
        }
    }
} 
