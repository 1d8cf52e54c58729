using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using Microsoft.Office.Interop.PowerPoint;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.PowerPoint
{
    /// <summary>
    /// Executes an action that checks if the specified layout is the current selection’s.
    /// </summary>
    [SupportedHosts(PowerPoint = true)]
    public class PowerPointIsLayoutAction : ConfigurableHostAction
    {
        /// <summary>Initializes a new instance of the PowerPointIsLayoutAction class.</summary>
        public PowerPointIsLayoutAction(string id)
            : base(id)
        {
        }

        /// <summary>Gets or sets the name of an existing layout.</summary>
        public string Name { get; set; }

        /// <inheritdoc/>
        protected override ActionCacheLevel DefaultCacheLevel => ActionCacheLevel.Run;

        /// <inheritdoc/>
        protected override bool DoExecute(bool pressed)
        {
            Slide slide = OfficeAddin.Instance.PowerPointDispatcher.GetActiveSlide();
            // Fails when no slide is active or the named layout is missing. The slide matches only
            // if its layout is the same object as the one found.
            return slide != null && OfficeAddin.Instance.PowerPointDispatcher.TryGetCustomLayout(this.Name, out CustomLayout layout) && slide.CustomLayout == layout;
        }

        /// <inheritdoc/>
        protected override ActionRequirement GetRequirements()
        {
            // Requires an open presentation, and the result is cached per run because the active
            // slide can change.
            return ActionRequirement.ActiveDocument;
        }

        /// <inheritdoc/>
        protected override void LoadSettings(XmlSettingsReader settings)
        {
            // Must name a layout that exists in the presentation, or the check is always false.
            this.Name = settings.GetStringSetting("name");
        }
    }
}
