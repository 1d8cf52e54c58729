using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn
{
    /// <summary>
    /// Action for active protected view window test.
    /// </summary>
    public class IsProtectedViewAction : HostAction, ISystemAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IsProtectedViewAction"/> class.
        /// </summary>
        public IsProtectedViewAction()
            : base("System.IsProtectedView")
        {
        }

        /// <summary>
        /// Gets the system action type.
        /// </summary>
        public SystemActionType ActionType 
        { 
            get { return SystemActionType.IsProtectedView; } 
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
            // Reports whether the active window is a protected view window, which is separate from
            // document protection.
            return OfficeAddin.DefaultDispatcher.HasActiveProtectedViewWindow();
        }

        /// <inheritdoc />
        protected override ActionRequirement GetRequirements()
        {
            // Gated on an active document, like the other host-state checks.
            return ActionRequirement.ActiveDocument;
        }
    } 
} 
