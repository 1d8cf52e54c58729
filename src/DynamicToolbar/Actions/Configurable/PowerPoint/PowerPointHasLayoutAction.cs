using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using Microsoft.Office.Interop.PowerPoint;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.PowerPoint
{
    /// <summary>
    /// Executes an action that checks if a specified layout exists in a document.
    /// </summary>
    [SupportedHosts(PowerPoint = true)]
    public class PowerPointHasLayoutAction : ConfigurableHostAction
    {
        /// <summary>Initializes a new instance of the PowerPointHasLayoutAction class.</summary>
        public PowerPointHasLayoutAction(string id)
            : base(id)
        {
        }

        /// <summary>Gets or sets the name of the layout.</summary>
        public string Name { get; set; }

        /// <inheritdoc/>
        protected override ActionCacheLevel DefaultCacheLevel => ActionCacheLevel.Document;

        /// <inheritdoc/>
        protected override bool DoExecute(bool pressed)
        {
            // Only the existence of the layout matters; the layout found is discarded. The result
            // is cached per document.
            return OfficeAddin.Instance.PowerPointDispatcher.TryGetCustomLayout(this.Name, out CustomLayout layout);
        }

        /// <inheritdoc/>
        protected override ActionRequirement GetRequirements()
        {
            // A layout lookup needs an open presentation.
            return ActionRequirement.ActiveDocument;
        }

        /// <inheritdoc/>
        protected override void LoadSettings(XmlSettingsReader settings)
        {
            // A missing name is passed on to the lookup as it stands.
            this.Name = settings.GetStringSetting("name");
        }
    }
}
