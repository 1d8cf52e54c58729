/*
 * Base for configurable Word document fixes. Configure reads the shared enabling-action setting
 * and then calls the subclass's LoadSettings. Apply later makes the change through the add-in.
 */
namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.Word.DocumentFixes
{
    using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;

    public abstract class DocumentFix : IDocumentFix
    {
        /// <summary>
        /// The action that can be used to enable/disable this fix.
        /// </summary>
        public string EnabledAction { get; set; }

        public void Configure(XmlSettingsReader settings)
        {
            // Read before LoadSettings in the non-virtual Configure, so every subclass gets this
            // setting without handling it itself.
            this.EnabledAction = settings.GetActionSetting("enabledaction", ActionType.Execute, true);
            LoadSettings(settings);
        }

        public abstract void Apply(OfficeAddin officeAddin);

        protected abstract void LoadSettings(XmlSettingsReader settings);
    }
}
