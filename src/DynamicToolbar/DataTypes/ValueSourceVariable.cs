/*
 * Reads a named variable from the toolbar's host state. A value is only given while
 * HostStateInfo.IsEdbsDocument is true.
 */
using galvato.MicrosoftOfficeAddin.OfficeShared;
using galvato.MicrosoftOfficeAddin.OfficeShared.Records;
using System.Security.Cryptography.X509Certificates;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.DataTypes
{
    public class ValueSourceVariable : ValueSource
    {
        private readonly string _variableName;

        public ValueSourceVariable(string variableName)
        {
            _variableName = variableName;
        }

        public static ValueSourceVariable Create(string parameters)
        {
            return new ValueSourceVariable(parameters);
        }

        public override bool TryGetValue(out string value)
        {
            value = null;

            // When that flag is false, the source fails with null. When it is true, the source
            // succeeds even if GetVariable returns null.
            if (OfficeAddin.Instance.DynamicToolbar.HostStateInfo.IsEdbsDocument)
            {
                value = OfficeAddin.Instance.DynamicToolbar.HostStateInfo.GetVariable(_variableName);
                return true;
            }

            return false;
        }
    }
}
