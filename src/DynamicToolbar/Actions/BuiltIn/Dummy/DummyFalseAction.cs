using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn.Dummy
{
    /// <summary>
    /// Action which always fails condition (used for testing purposes).
    /// </summary>
    public class DummyFalseAction : Action, ISystemAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DummyFalseAction"/> class.
        /// </summary>
        public DummyFalseAction() : base("System.Dummy.False")
        {
        }

        /// <summary>
        /// Gets the system action type.
        /// </summary>
        public SystemActionType ActionType 
        { 
            // Fixed result for configuring conditions that must always fail.
            get { return SystemActionType.DummyFalse; } 
        }

        /// <summary>
        /// Gets a action cache level.
        /// </summary>
        public override ActionCacheLevel CacheLevel
        {
            // A constant result, so any cache level returns the same value.
            get { return ActionCacheLevel.Document; }
        }

        /// <summary>
        /// Executes the action.
        /// </summary>
        /// <param name="pressed">Should be <c>null</c> if this action is not a toggle button.</param>
        public override bool Execute(bool pressed)
        {   
            // Always false, whatever the pressed flag or host state.
            return false;
        }
    } 
} 
