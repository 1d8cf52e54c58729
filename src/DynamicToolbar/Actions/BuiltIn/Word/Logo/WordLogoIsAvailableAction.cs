/*
 * Checks for the logo shape by configuring WordHasShapeAction with the same "dbImage_" plus
 * three-digit regex used by the hide and visibility actions. WordLogoHideAction names this action
 * as the one for its visible state.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.Word;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn.Word.Logo
{
    [SupportedHosts(Word = true)]
    public class WordLogoIsAvailableAction : WordHasShapeAction, ISystemAction
    {
        public WordLogoIsAvailableAction()
            : base("System.Word.Logo.IsAvailable")
        {
            // Must stay identical to the pattern in WordLogoHideAction and
            // WordLogoIsVisibleAction, otherwise the three actions would examine different shapes.
            Name = "dbImage_[0-9][0-9][0-9]\\b";
            TextMatch = galvato.MicrosoftOfficeAddin.TextMatch.Regex;
        }

        public SystemActionType ActionType
        {
            get
            {
                return SystemActionType.WordLogoIsAvailable;
            }
        }
    }
}
