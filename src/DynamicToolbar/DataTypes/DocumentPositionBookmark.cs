/*
 * Resolves a named bookmark to its range. Factory creates this for the "b" and "bookmark"
 * prefixes, taking the text after the colon as the name.
 */
using galvato.MicrosoftOfficeAddin.OfficeShared;
using galvato.MicrosoftOfficeAddin.OfficeShared.Records;
using Microsoft.Office.Interop.Word;
using System.Security.Cryptography.X509Certificates;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.DataTypes
{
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

        public override bool TryGetRange(Document document, out Microsoft.Office.Interop.Word.Range range, out bool isSpecialRange)
        {
            // A bookmark is an ordinary position, never a block to leave out of a span.
            isSpecialRange = false;
            // The lookup goes through the WordExtensions helper. A bookmark that is not found
            // leaves the range null, so the method returns false.
            range = OfficeOutlook.WordExtensions.GetBookmark(document.Bookmarks, _bookmarkName)?.Range;

            return range != null;
        }
    }
}
