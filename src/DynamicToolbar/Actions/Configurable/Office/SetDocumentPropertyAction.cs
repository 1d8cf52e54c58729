/*
 * Writes a configured value into a named property of the active Excel, PowerPoint or Word document
 * when the action is executed.
 */
namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.Office
{
    using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
    using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
    using galvato.MicrosoftOfficeAddin.DynamicToolbar.DataTypes;
    using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;

    [ExecuteOnly]
    [SupportedHosts(Excel = true, PowerPoint = true, Word = true)]
    public class SetDocumentPropertyAction : ConfigurableHostAction
    {
        public SetDocumentPropertyAction(string id) : base(id) { }

        public string Name { get; set; }

        /// <summary>
        /// Starts as ValueSource.Empty, and LoadSettings keeps that value when no "value" setting
        /// exists.
        /// </summary>
        public ValueSource Value { get; set; } = ValueSource.Empty;

        protected override ActionCacheLevel DefaultCacheLevel => ActionCacheLevel.None;

        protected override bool DoExecute(bool pressed)
        {
            // When the value source yields no value, nothing is written, yet the action still
            // reports success. The method returns true whenever no exception escapes from the
            // dispatcher.
            if (this.Value.TryGetValue(out var value))
            {
                this.OfficeAddin.DefaultDispatcher.SetDocumentProperty(this.Name, value);
            }
            return true;
        }

        protected override ActionRequirement GetRequirements()
        {
            return ActionRequirement.ActiveDocument;
        }

        protected override void LoadSettings(XmlSettingsReader settings)
        {
            this.Name = settings.GetStringSetting("name", null);
            // The current Value is passed as the default, so the empty source stays in place when
            // the setting is absent.
            this.Value = settings.GetValueSourceSetting("value", this.Value);
        }
    }
}
