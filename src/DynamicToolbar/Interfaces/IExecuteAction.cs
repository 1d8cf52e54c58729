/*
 * Settable ExecuteAction string, alongside the Enabled, Handle and Pressed action-name interfaces.
 */
namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces
{
    public interface IExecuteAction
    {
        string ExecuteAction { get; set; }
    }
}
