/*
 * Settable EnabledAction string; IDefaultEnabledAction offers a read-only counterpart.
 */
namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces
{
    public interface IEnabledAction
    {
        string EnabledAction { get; set; }
    }
}
