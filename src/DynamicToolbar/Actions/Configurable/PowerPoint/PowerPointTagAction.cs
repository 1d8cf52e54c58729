using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using System;
using System.Text.RegularExpressions;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.PowerPoint
{
    /// <summary>
    /// Executes an action that checks if the specified tag exists with its value in the current selection's.
    /// </summary>
    [SupportedHosts(PowerPoint = true)]
    public class PowerPointTagAction : ConfigurableHostAction
    {
        /// <summary>Initializes a new instance of the PowerPointTagAction class.</summary>
        public PowerPointTagAction(string id)
            : base(id)
        {
        }

        /// <summary>Gets or sets the name of an existing tag.</summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the type of check that should be performed on the tag value.
        /// </summary>
        public TextMatch TextMatch { get; set; }

        /// <summary>
        /// Gets or sets the value that should be checked against.
        /// </summary>
        public string Value { get; set; }

        /// <inheritdoc/>
        protected override ActionCacheLevel DefaultCacheLevel => ActionCacheLevel.Run;

        /// <inheritdoc/>
        protected override bool DoExecute(bool pressed)
        {
            // A missing tag fails outright and never reaches the matcher, so even an empty Value
            // does not match it.
            if (!this.OfficeAddin.PowerPointDispatcher.HasTag(this.Name))
                return false;
            // The comparison ignores case for both plain and regular-expression matching. The
            // regex is compiled, so its setup cost is paid on each run.
            return TextMatcher.IsMatch(this.OfficeAddin.PowerPointDispatcher.GetTag(this.Name), this.Value, this.TextMatch, StringComparison.OrdinalIgnoreCase, RegexOptions.IgnoreCase | RegexOptions.Compiled);
        }

        /// <inheritdoc/>
        protected override ActionRequirement GetRequirements()
        {
            return ActionRequirement.ActiveDocument;
        }

        /// <inheritdoc/>
        protected override void LoadSettings(XmlSettingsReader settings)
        {
            this.Name = settings.GetStringSetting("name");
            // The match mode keeps its current value when the setting is absent.
            this.TextMatch = settings.GetEnumSetting("textmatch", this.TextMatch);
            // Value is compared using the configured TextMatch mode.
            this.Value = settings.GetStringSetting("value");
        }
    }
}
