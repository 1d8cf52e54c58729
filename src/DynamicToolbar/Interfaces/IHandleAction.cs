/*
 * Settable HandleAction string, matching ActionType.Handle by name.
 */
namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces
{
    public interface IHandleAction
    {
        string HandleAction { get; set; }
    }
}
