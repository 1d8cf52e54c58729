/*
 * Compares a variable from the toolbar's host state with a configured value and reports the match,
 * in Excel, PowerPoint or Word. The variable name, match mode and expected value come from the XML
 * settings. The action still requires an active document, and its default cache level is Run.
 */
namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.Office
{
    using System;
    using System.Text.RegularExpressions;
    using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
    using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
    using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;

    [SupportedHosts(Excel = true, PowerPoint = true, Word = true)]
    public class VariableAction : ConfigurableHostAction
    {
        public VariableAction(string id) : base(id) { }

        public string Name { get; set; }

        public TextMatch TextMatch { get; set; }

        public string Value { get; set; }

        protected override ActionCacheLevel DefaultCacheLevel => ActionCacheLevel.Run;

        protected override bool DoExecute(bool pressed)
        {
            // The variable is read through the static OfficeAddin.Instance rather than this
            // action's OfficeAddin property. Comparison ignores case, and a Regex match mode
            // compiles the pattern with IgnoreCase.
            return TextMatcher.IsMatch(OfficeAddin.Instance.DynamicToolbar.HostStateInfo.GetVariable(Name), this.Value, this.TextMatch,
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
