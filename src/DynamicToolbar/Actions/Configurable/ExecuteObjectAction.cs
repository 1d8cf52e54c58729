using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable
{
    /// <summary>Defines a custom action that can be executed.</summary>
    [ExecuteOnly]
    public class ExecuteObjectAction : ConfigurableAction
    {
        /// <summary>Initializes a new instance of the ExecuteObjectAction class.</summary>
        public ExecuteObjectAction(string id)
            : base(id)
        {
        }

        /// <summary>Gets or sets the name of the action to be executed.</summary>
        public string Name { get; set; }

        /// <inheritdoc/>
        protected override ActionCacheLevel DefaultCacheLevel => ActionCacheLevel.None;

        /// <inheritdoc/>
        public override bool Execute(bool pressed)
        {
            // Runs the named object with empty arguments.
            global::galvato.MicrosoftOfficeAddin.DocumentBuilderApi.InvokeResult result = OfficeAddin.Instance.PresentationLayer.Execute(this.Name, string.Empty, string.Empty, false);
            // A null result counts as success; only a non-null result that reports failure makes
            // this action fail.
            return result == null || result.IsSuccess;
        }

        /// <inheritdoc/>
        protected override void LoadSettings(XmlSettingsReader settings)
        {
            this.Name = settings.GetStringSetting("name");
        }
    }
}
