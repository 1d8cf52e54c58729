using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces
{
    /// <summary>
    /// A built-in action, found by reflection and addressed by its system action type as well as
    /// by its id.
    /// </summary>
    public interface ISystemAction : IAction
    {
        SystemActionType ActionType { get; }
    }
}
