/*
 * Applies the configured Word style when the action is pressed and the "Normal" style when it is
 * released. It can first reset direct font formatting, paragraph formatting or both. A
 * WordHasStyleAction built with the same style name serves as this action's Enabled-state
 * companion.
 */
namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.Word
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
    using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
    using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
    using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;

    [ExecuteOnly]
    [SupportedHosts(Word = true)]
    public class WordStyleAction : ConfigurableHostAction, IDynamicActions
    {
        public WordStyleAction(string id) : base(id) { }

        public bool ResetFont { get; set; } = true;

        public bool ResetParagraph { get; set; } = true;

        public string StyleName { get; set; }

        protected override ActionCacheLevel DefaultCacheLevel => ActionCacheLevel.None;

        protected override bool DoExecute(bool pressed)
        {
            // The resets run before the style change, font first and then paragraph, each only
            // when its setting is true; both default to true.
            if (ResetFont)
            {
                this.OfficeAddin.WordDispatcher.ResetFontSettings();
            }

            if (ResetParagraph)
            {
                this.OfficeAddin.WordDispatcher.ResetParagraphSettings();
            }

            // Either name passes through GetStyleName before SetStyle uses the result.
            var styleName = this.OfficeAddin.WordDispatcher.GetStyleName(pressed ? this.StyleName : "Normal");
            try
            {
                this.OfficeAddin.WordDispatcher.SetStyle(styleName);
            }
            catch (Exception e)
            {
                // A failure is shown to the user with the message and the style name, for example
                // "<message> (Heading 1)."; the action still returns true.
                OfficeAddinEventHelper.HandleClientError($"{e.Message} ({styleName}).", MessageBoxButtons.OK, MessageBoxDefaultButton.Button1);
            }
            return true;
        }

        public IEnumerable<IAction> CreateDynamicActions()
        {
            // StyleName is copied when the companion is created, so a later change to this
            // StyleName does not reach it.
            return new[]
            {
                new WordHasStyleAction(DynamicAction.FormatActionId(this.Id, ActionType.Enabled)) { StyleName = this.StyleName }
            };
        }

        protected override ActionRequirement GetRequirements()
        {
            return ActionRequirement.ActiveDocument;
        }

        protected override void LoadSettings(XmlSettingsReader settings)
        {
            this.ResetFont = settings.GetBoolSetting("resetfont", this.ResetFont);
            this.ResetParagraph = settings.GetBoolSetting("resetparagraph", this.ResetParagraph);
            // The style comes from the "name" setting, not from "stylename" as in the document
            // fixes.
            this.StyleName = settings.GetStringSetting("name", null);
        }
    }
}
