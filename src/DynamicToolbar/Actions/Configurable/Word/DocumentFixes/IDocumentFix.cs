/*
 * Document fix contract: Configure receives an XmlSettingsReader, Apply receives the OfficeAddin,
 * and EnabledAction is a settable string.
 */
namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.Word.DocumentFixes
{
    public interface IDocumentFix
    {
        string EnabledAction { get; set; }

        void Apply(OfficeAddin officeAddin);

        void Configure(XmlSettingsReader settings);
    }
}
