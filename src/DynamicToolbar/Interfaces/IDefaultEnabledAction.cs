/*
 * Exposes a read-only default enabled-action name as a string.
 */
namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces
{
    public interface IDefaultEnabledAction
    {
        string DefaultEnabledAction { get; }
    }
}
