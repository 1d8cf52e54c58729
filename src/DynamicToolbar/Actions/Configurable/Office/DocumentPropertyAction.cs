/*
 * Checks a property of the active Excel, PowerPoint or Word document against a configured value
 * and reports whether it matches. LoadSettings reads the property name, match mode and expected
 * value from the XML settings. DoExecute then reads the property through the default dispatcher
 * and compares it according to its runtime type. The default cache level is Run.
 */
namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.Office
{
    using System;
    using System.Text.RegularExpressions;
    using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
    using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
    using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;

    [SupportedHosts(Excel = true, PowerPoint = true, Word = true)]
    public class DocumentPropertyAction : ConfigurableHostAction
    {
        public DocumentPropertyAction(string id) : base(id) { }

        public string Name { get; set; }

        public TextMatch TextMatch { get; set; }

        public string Value { get; set; }

        protected override ActionCacheLevel DefaultCacheLevel => ActionCacheLevel.Run;

        protected override bool DoExecute(bool pressed)
        {
            var value = this.OfficeAddin.DefaultDispatcher.GetDocumentProperty(Name);
            // A property the dispatcher cannot return is a non-match, whatever the match mode.
            if (value == null)
            {
                return false;
            }

            // Text and integer properties are compared as strings, ignoring case, using the
            // configured match mode; for example, an int 42 becomes "42" before matching. Any
            // other type, such as a date or a double, falls through to false.
            if (value is string || value is short || value is int || value is long)
            {
                return TextMatcher.IsMatch(value?.ToString(), this.Value, this.TextMatch, StringComparison.OrdinalIgnoreCase, RegexOptions.Compiled | RegexOptions.IgnoreCase);
            }
            else if (value is bool boolValue)
            {
                // A boolean property matches when it equals whether Value reads "true" in any
                // case. Any other Value, including null, counts as false, so a false property
                // matches a Value of "no".
                return boolValue == string.Equals(this.Value, "True", StringComparison.OrdinalIgnoreCase);
            }

            return false;
        }

        protected override ActionRequirement GetRequirements()
        {
            return ActionRequirement.ActiveDocument;
        }

        protected override void LoadSettings(XmlSettingsReader settings)
        {
            this.Name = settings.GetStringSetting("name", null);
            // The current TextMatch is passed as the default, so a missing "textmatch" setting
            // keeps the enum's default value.
            this.TextMatch = settings.GetEnumSetting("textmatch", this.TextMatch);
            this.Value = settings.GetStringSetting("value", null);
        }
    }
}
