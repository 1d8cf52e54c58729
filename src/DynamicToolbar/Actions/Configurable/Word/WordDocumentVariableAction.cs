/*
 * Checks a Word document variable against a configured value and reports the match. The variable
 * name, match mode and expected value come from the XML settings, and results use Run as the
 * default cache level.
 */
namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.Word
{
    using System;
    using System.Text.RegularExpressions;
    using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
    using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
    using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;

    [SupportedHosts(Word = true)]
    public class WordDocumentVariableAction : ConfigurableHostAction
    {
        public WordDocumentVariableAction(string id) : base(id) { }

        public string Name { get; set; }

        public TextMatch TextMatch { get; set; }

        public string Value { get; set; }

        protected override ActionCacheLevel DefaultCacheLevel => ActionCacheLevel.Run;

        protected override bool DoExecute(bool pressed)
        {
            // A missing variable is a non-match in every match mode, so the matcher is never
            // called for an absent variable.
            if (!this.OfficeAddin.WordDispatcher.VariableExists(this.Name))
            {
                return false;
            }

            // Comparison ignores case, and a Regex match mode compiles the pattern with
            // IgnoreCase.
            return TextMatcher.IsMatch(this.OfficeAddin.WordDispatcher.GetVariableValue(Name), this.Value, this.TextMatch,
                StringComparison.OrdinalIgnoreCase, RegexOptions.Compiled | RegexOptions.IgnoreCase);
        }

        protected override ActionRequirement GetRequirements()
        {
            return ActionRequirement.ActiveDocument;
        }

        protected override void LoadSettings(XmlSettingsReader settings)
        {
            this.Name = settings.GetStringSetting("name", null);
            // The current TextMatch is passed as the default, so a missing setting keeps the
            // enum's default.
            this.TextMatch = settings.GetEnumSetting("textmatch", this.TextMatch);
            this.Value = settings.GetStringSetting("value", null);
        }
    }
}
