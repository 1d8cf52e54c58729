/*
 * Reads a Word document variable by name through the Word dispatcher and fails outside Word.
 */
using galvato.MicrosoftOfficeAddin.OfficeShared;
using galvato.MicrosoftOfficeAddin.OfficeShared.Records;
using System.Security.Cryptography.X509Certificates;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.DataTypes
{
    public class ValueSourceWordDocumentVariable : ValueSource
    {
        private readonly string _variableName;

        public ValueSourceWordDocumentVariable(string variableName)
        {
            _variableName = variableName;
        }

        public static ValueSourceWordDocumentVariable Create(string parameters)
        {
            return new ValueSourceWordDocumentVariable(parameters);
        }

        public override bool TryGetValue(out string value)
        {
            value = null;

            // Only Word reaches WordDispatcher. There, any return value, null included, is
            // reported as success, so the bool alone does not say whether a value came back.
            if (OfficeAddin.Instance.IsWord)
            {
                value = OfficeAddin.Instance.WordDispatcher.GetVariableValue(_variableName);
                return true;
            }

            return false;
        }
    }
}
