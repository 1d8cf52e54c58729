/*
 * Resolves the nth table of contents (1-based) to its range and always flags it as special. Spans
 * built from it therefore start after the table or end before it.
 */
using galvato.MicrosoftOfficeAddin.OfficeShared;
using galvato.MicrosoftOfficeAddin.OfficeShared.Records;
using Microsoft.Office.Interop.Word;
using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.DataTypes
{
    public class DocumentPositionTableOfContents : DocumentPosition
    {
        public readonly int _tocIndex;

        public DocumentPositionTableOfContents(int tocIndex)
        {
            _tocIndex = tocIndex;
        }

        public static DocumentPositionTableOfContents Create(string parameter)
        {
            int tocIndex;

            if (int.TryParse(parameter, out tocIndex))
            {
                return new DocumentPositionTableOfContents(tocIndex);
            }

            // A missing or non-numeric parameter falls back to the first table, so "toc" alone
            // means table 1. Unlike the section constructor, this one never returns null.
            return new DocumentPositionTableOfContents(1);
        }

        public override bool TryGetRange(Document document, out Microsoft.Office.Interop.Word.Range range, out bool isSpecialRange)
        {
            range = null;
            isSpecialRange = true;

            Microsoft.Office.Interop.Word.TablesOfContents tablesOfContents = null;
            Microsoft.Office.Interop.Word.TableOfContents tableOfContents = null;

            try
            {
                tablesOfContents = document.TablesOfContents;

                int index = _tocIndex;

                // Tables are not counted from the end. An index of 0 or below, or above Count,
                // leaves the range null.
                if (index > 0 && index <= tablesOfContents.Count)
                {
                    tableOfContents = tablesOfContents[index];
                    range = tableOfContents.Range;
                }
            }
            finally
            {
                // Both the item wrapper and the collection wrapper are released on every path,
                // after the range has been read.
                tableOfContents.TryReleaseComObject();
                tablesOfContents.TryReleaseComObject();
            }

            return range != null;
        }
    }
}
