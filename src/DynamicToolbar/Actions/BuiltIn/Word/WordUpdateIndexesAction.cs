/*
 * Reuses the configurable Word field-update action as System.Word.UpdateIndexes, with UpdateFields
 * switched off. It names WordHasIndexes as its default enabled-state action, pairing this button
 * with the index check defined in WordHasIndexesAction.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.Word;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn.Word
{
    [ExecuteOnly]
    [SupportedHosts(Word = true)]
    public class WordUpdateIndexesAction : Configurable.Word.WordUpdateFieldsAction, ISystemAction, IDefaultEnabledSystemAction
    {
        public WordUpdateIndexesAction()
            : base("System.Word.UpdateIndexes")
        {
            // Setting UpdateFields to false after the base constructor is the only change of
            // behaviour from the UpdateFields system action.
            UpdateFields = false;
        }

        public SystemActionType ActionType
        {
            get
            {
                return SystemActionType.WordUpdateIndexes;
            }
        }

        public SystemActionType DefaultEnabledSystemAction
        {
            get
            {
                // Returns WordHasIndexes, whose check reports true when the dispatcher throws.
                return SystemActionType.WordHasIndexes;
            }
        }
    }
}
