using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn.Dummy
{
    /// <summary>
    /// Action which always succeeds condition (used for testing purposes).
    /// </summary>
    public class DummyTrueAction : Action, ISystemAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DummyTrueAction"/> class.
        /// </summary>
        public DummyTrueAction() : base("System.Dummy.True")
        {
        }

        /// <summary>
        /// Gets the system action type.
        /// </summary>
        public SystemActionType ActionType 
        { 
            // Fixed result for configuring conditions that must always pass.
            get { return SystemActionType.DummyTrue; } 
        }

        /// <summary>
        /// Gets a action cache level.
        /// </summary>
        public override ActionCacheLevel CacheLevel
        {
            // A constant result, so caching cannot change it.
            get { return ActionCacheLevel.Document; }
        }

        /// <summary>
        /// Executes the action.
        /// </summary>
        /// <param name="pressed">Should be <c>null</c> if this action is not a toggle button.</param>
        public override bool Execute(bool pressed)
        {   
            // Always true, whatever the pressed flag or host state.
            return true;
        }
    } 
} 
