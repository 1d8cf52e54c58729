/*
 * Registers the configurable Word field-update action as System.Word.UpdateFields, inheriting all
 * of its behaviour. It adds the execute-only and Word-host attributes and the system action type.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.Word;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn.Word
{
    [ExecuteOnly]
    [SupportedHosts(Word = true)]
    public class WordUpdateFieldsAction : Configurable.Word.WordUpdateFieldsAction, ISystemAction
    {
        public WordUpdateFieldsAction()
            : base("System.Word.UpdateFields")
        {
        }

        public SystemActionType ActionType
        {
            get
            {
                return SystemActionType.WordUpdateFields;
            }
        }
    }
}
