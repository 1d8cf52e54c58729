/*
 * Holds a fixed string and returns it on every evaluation. It is also the fallback for input
 * without a colon or with an unknown prefix.
 */
using galvato.MicrosoftOfficeAddin.OfficeShared;
using galvato.MicrosoftOfficeAddin.OfficeShared.Records;
using System.Security.Cryptography.X509Certificates;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.DataTypes
{
    public class ValueSourceConstant : ValueSource
    {

        private readonly string _constantValue;

        public ValueSourceConstant(string constantValue)
        {
            _constantValue = constantValue;
        }

        public static ValueSourceConstant Create(string parameter)
        {
            return new ValueSourceConstant(parameter);
        }

        /// <summary>
        /// Always succeeds, even when the stored value is null.
        /// </summary>
        public override bool TryGetValue(out string value)
        {
            value = _constantValue;

            return true;
        }

    }
}
