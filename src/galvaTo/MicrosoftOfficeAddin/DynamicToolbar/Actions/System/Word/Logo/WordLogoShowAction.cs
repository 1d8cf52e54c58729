/*
 * Shows the Word logo shapes by configuring the inherited shape visibility action to match shape
 * names by regular expression and to make matches visible. Its default enabled state comes from
 * WordLogoIsVisible with the result inverted, and its default visibility comes from
 * WordLogoIsAvailable.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.Word;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.System.Word.Logo
{
		[ExecuteOnly]
    [SupportedHosts(Word = true)]
    public class WordLogoShowAction : WordSetShapeVisibilityAction, ISystemAction, IAction, IDefaultImage,
        IDefaultEnabledSystemAction, IDefaultVisibleSystemAction
    {
        public WordLogoShowAction()
            : base("System.Word.Logo.Show")
        {
            // The pattern is not anchored at the start, so "dbImage_042" and "xdbImage_042" match.
            // "dbImage_0421" does not, because no word boundary follows the third digit.
            Name = "dbImage_[0-9][0-9][0-9]\\b";
            TextMatch = TextMatch.Regex;
            Visible = true;
        }

        public SystemActionType ActionType
        {
            get { return SystemActionType.WordLogoShow; }
        }

        /// <summary>
        /// Marked to invert the WordLogoIsVisible result when deriving the enabled state.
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
