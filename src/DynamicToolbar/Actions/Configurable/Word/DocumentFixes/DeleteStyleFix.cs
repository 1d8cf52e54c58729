/*
 * Document fix that removes one named Word style, taking the name from the "stylename" setting.
 */
namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.Word.DocumentFixes
{
    /// <summary>
    /// Deletes a style from the WordDocument
    /// </summary>
    public class DeleteStyleFix : DocumentFix
    {
        public string StyleName { get; private set; }

        public override void Apply(OfficeAddin officeAddin)
        {
            // A style the dispatcher cannot find yields null, and the fix then does nothing.
            officeAddin.WordDispatcher.GetStyle(this.StyleName)?.Delete();
        }

        protected override void LoadSettings(XmlSettingsReader settings)
        {
            this.StyleName = settings.GetStringSetting("stylename", null);
        }
    }
}
