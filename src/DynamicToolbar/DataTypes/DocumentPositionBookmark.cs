using galvato.MicrosoftOfficeAddin.OfficeShared;
using galvato.MicrosoftOfficeAddin.OfficeShared.Records;
using Microsoft.Office.Interop.Word;
using System.Security.Cryptography.X509Certificates;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.DataTypes
{
    /// <summary>
    /// A position named by a bookmark.
    /// </summary>
    public class DocumentPositionBookmark : DocumentPosition
    {
        private readonly string _bookmarkName;

        public DocumentPositionBookmark(string bookmarkName)
        {
            _bookmarkName = bookmarkName;
        }

        public static DocumentPositionBookmark Create(string parameter)
        {
            return new DocumentPositionBookmark(parameter);
        }
    }
}
