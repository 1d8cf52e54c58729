/*
 * An IAction that also accepts configuration through an XmlSettingsReader.
 */
namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces
{
    public interface IConfigurableAction : IAction
    {
        void Configure(XmlSettingsReader settings);
    }
}
