/*
 * Reads a named document property through the default dispatcher and returns it as text.
 */
using galvato.MicrosoftOfficeAddin.OfficeShared;
using galvato.MicrosoftOfficeAddin.OfficeShared.Records;
using System.Security.Cryptography.X509Certificates;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.DataTypes
{
    public class ValueSourceDocumentProperty : ValueSource
    {
        private readonly string _propertyName;

        public ValueSourceDocumentProperty(string propertyName)
        {
            _propertyName = propertyName;
        }

        public static ValueSourceDocumentProperty Create(string parameters)
        {
            return new ValueSourceDocumentProperty(parameters);
        }

        public override bool TryGetValue(out string value)
        {
            // A null property result gives false. Any non-null property succeeds through ToString,
            // so a numeric property 3 becomes "3".
            value = OfficeAddin.Instance.DefaultDispatcher.GetDocumentProperty(_propertyName)?.ToString();
            return value != null;
        }
    }
}
