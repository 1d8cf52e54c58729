/*
 * Shows the Word logo shapes by setting up the shape-visibility base class with a name pattern and
 * Visible = true. Its enabled state is taken from WordLogoIsVisible, which carries the
 * InvertResult attribute. Its visibility is taken from WordLogoIsAvailable.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.Word;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn.Word.Logo
{
    [SupportedHosts(Word = true)]
    [ExecuteOnly]
    public class WordLogoShowAction : WordSetShapeVisibilityAction, ISystemAction, IDefaultImage, IDefaultEnabledSystemAction, IDefaultVisibleSystemAction
    {
        public WordLogoShowAction()
            : base("System.Word.Logo.Show")
        {
            // Matches "dbImage_" followed by exactly three digits at a word boundary. For example,
            // "dbImage_042" matches, while "dbImage_42" (two digits) and "dbImage_0421" (no
            // boundary after the third digit) do not.
            Name = @"dbImage_[0-9][0-9][0-9]\b";
            TextMatch = TextMatch.Regex;
            Visible = true;
        }

        public SystemActionType ActionType
        {
            get { return SystemActionType.WordLogoShow; }
        }

        /// <summary>
        /// Enabled-state source; the InvertResult attribute applies to this value.
        /// </summary>
        [InvertResult]
        public SystemActionType DefaultEnabledSystemAction
        {
            get { return SystemActionType.WordLogoIsVisible; }
        }

        public string DefaultImage
        {
            get { return "ToggleLogo"; }
        }

        public SystemActionType DefaultVisibleSystemAction
        {
            get { return SystemActionType.WordLogoIsAvailable; }
        }
    }
}
