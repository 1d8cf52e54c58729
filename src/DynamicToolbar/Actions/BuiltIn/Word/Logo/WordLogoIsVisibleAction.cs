/*
 * Reads the visibility of the logo shape through WordGetShapeVisibilityAction, filtering shape
 * names with the shared "dbImage_" three-digit regex. WordLogoHideAction names this action as the
 * one for its enabled state.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.Word;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn.Word.Logo
{
    [SupportedHosts(Word = true)]
    public class WordLogoIsVisibleAction : WordGetShapeVisibilityAction, ISystemAction
    {
        public WordLogoIsVisibleAction()
            : base("System.Word.Logo.IsVisible")
        {
            // The same pattern and regex mode as the hide and availability actions keep all three
            // logo actions pointed at one set of shapes.
            Name = "dbImage_[0-9][0-9][0-9]\\b";
            TextMatch = galvato.MicrosoftOfficeAddin.TextMatch.Regex;
        }

        public SystemActionType ActionType
        {
            get
            {
                return SystemActionType.WordLogoIsVisible;
            }
        }
    }
}
