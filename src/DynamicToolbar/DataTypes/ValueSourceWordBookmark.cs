/*
 * Reads the text of a named Word bookmark through the Word dispatcher. Other hosts get no value.
 */
using galvato.MicrosoftOfficeAddin.OfficeShared;
using galvato.MicrosoftOfficeAddin.OfficeShared.Records;
using System.Security.Cryptography.X509Certificates;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.DataTypes
{
    public class ValueSourceWordBookmark : ValueSource
    {
        private readonly string _bookmarkName;

        public ValueSourceWordBookmark(string bookmarkName)
        {
            _bookmarkName = bookmarkName;
        }

        public static ValueSourceWordBookmark Create(string parameters)
        {
            return new ValueSourceWordBookmark(parameters);
        }

        public override bool TryGetValue(out string value)
        {
            value = null;

            // The host check guards the WordDispatcher call. In Word, whatever GetBookmarkText
            // returns, null included, counts as success.
            if (OfficeAddin.Instance.IsWord)
            {
                value = OfficeAddin.Instance.WordDispatcher.GetBookmarkText(_bookmarkName);
                return true;
            }

            return false;
        }
    }
}
