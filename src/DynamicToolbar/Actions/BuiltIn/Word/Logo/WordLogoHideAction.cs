/*
 * Hides shapes whose names match the logo pattern, by configuring WordSetShapeVisibilityAction
 * with a regex name filter and Visible set to false. It links to two sibling actions that use the
 * identical pattern: WordLogoIsVisible for its enabled state and WordLogoIsAvailable for its
 * visible state.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.Word;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn.Word.Logo
{
    [ExecuteOnly]
    [SupportedHosts(Word = true)]
    public class WordLogoHideAction : WordSetShapeVisibilityAction, ISystemAction, IDefaultImage, IDefaultEnabledSystemAction, IDefaultVisibleSystemAction
    {
        public WordLogoHideAction()
            : base("System.Word.Logo.Hide")
        {
            // The pattern needs "dbImage_" followed by exactly three digits and then a word
            // boundary. For example, "dbImage_042" satisfies it, while "dbImage_42" and
            // "dbImage_0421" do not. The IsAvailable and IsVisible actions must use the same
            // string to test the same shapes.
            Name = "dbImage_[0-9][0-9][0-9]\\b";
            // The TextMatch.Regex mode makes Name be read as a regular expression rather than
            // literal text.
            TextMatch = galvato.MicrosoftOfficeAddin.TextMatch.Regex;
            // With Visible set to false, the inherited set-visibility behaviour targets the hidden
            // state.
            Visible = false;
        }

        public SystemActionType ActionType
        {
            get
            {
                return SystemActionType.WordLogoHide;
            }
        }

        public SystemActionType DefaultEnabledSystemAction
        {
            get
            {
                return SystemActionType.WordLogoIsVisible;
            }
        }

        public string DefaultImage
        {
            get
            {
                return "ToggleLogo";
            }
        }

        public SystemActionType DefaultVisibleSystemAction
        {
            get
            {
                return SystemActionType.WordLogoIsAvailable;
            }
        }
    }
}
