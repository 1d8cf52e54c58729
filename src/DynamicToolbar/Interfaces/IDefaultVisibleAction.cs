/*
 * Exposes a read-only default visible-action name as a string.
 */
namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces
{
    public interface IDefaultVisibleAction
    {
        string DefaultVisibleAction { get; }
    }
}
