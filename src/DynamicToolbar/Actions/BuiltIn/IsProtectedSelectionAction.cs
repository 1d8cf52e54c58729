using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn
{
    /// <summary>
    /// Action for active selection protection test.
    /// </summary>
    public class IsProtectedSelectionAction : HostAction, ISystemAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IsProtectedSelectionAction"/> class.
        /// </summary>
        public IsProtectedSelectionAction() : base("System.IsProtectedSelection")
        {
        }

        /// <summary>
        /// Gets the system action type.
        /// </summary>
        public SystemActionType ActionType 
        { 
            get { return SystemActionType.IsProtectedSelection; } 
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
            // true limits the protection test to the current selection, which IsEditableSelection
            // negates.
            return OfficeAddin.DefaultDispatcher.IsProtectedDocument(true);
        }

        /// <inheritdoc />
        protected override ActionRequirement GetRequirements()
        {
            return ActionRequirement.ActiveDocument;
        }
    } 
} 
