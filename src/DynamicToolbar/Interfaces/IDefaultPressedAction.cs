/*
 * Exposes a read-only default pressed-action name as a string.
 */
namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces
{
    public interface IDefaultPressedAction
    {
        string DefaultPressedAction { get; }
    }
}
