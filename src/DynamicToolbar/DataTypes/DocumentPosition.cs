/*
 * Describes a place in a Word document that can be resolved to a Range: a bookmark, a section or a
 * table of contents. Factory parses text such as "section:2" or "toc" into a position object.
 * Callers then ask that object for a range, optionally collapsed to its start or end, or join two
 * positions into one span. The isSpecialRange flag marks a block to step over when building a
 * span, so the span starts after it or ends before it.
 */
using galvato.MicrosoftOfficeAddin.OfficeShared;
using galvato.MicrosoftOfficeAddin.OfficeShared.Records;
using Microsoft.Office.Interop.Word;
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.DataTypes
{
    public abstract class DocumentPosition
    {
        /// <summary>
        /// Each subclass resolves itself to a range and returns false when its target is missing.
        /// isSpecialRange is true when the range itself should be left out of spans.
        /// </summary>
        public abstract bool TryGetRange(Document document, out Microsoft.Office.Interop.Word.Range range, out bool isSpecialRange);

        public static bool TryGetRange(Document document, DocumentPosition startPosition, DocumentPosition endPosition, out Microsoft.Office.Interop.Word.Range range)
        {
            range = null;

            Microsoft.Office.Interop.Word.Range startRange, endRange;
            bool isStartSpecialRange, isEndSpecialRange;

            // Both positions must resolve. Because && short-circuits, the end position is resolved
            // only after the start succeeds.
            if (startPosition.TryGetRange(document, out startRange, out isStartSpecialRange) && endPosition.TryGetRange(document, out endRange, out isEndSpecialRange))
            {
                // A special start makes the span begin after it, and a special end makes it stop
                // before it. For example, a table of contents at 10–50 as the start and a section
                // ending at 200 as the end give the span 50 to 200.
                int start = isStartSpecialRange ? startRange.End : startRange.Start;
                int end = isEndSpecialRange ? endRange.Start : endRange.End;

                range = document.Range(start, end);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Resolves the position and collapses its range according to selectMode. All, and any mode
        /// not listed, keep the whole range.
        /// </summary>
        public bool TryGetRange(Document document, DocumentPositionSelectMode selectMode, out Microsoft.Office.Interop.Word.Range range)
        {
            bool isSpecialRange;

            if (this.TryGetRange(document, out range, out isSpecialRange))
            {
                switch (selectMode)
                {
                    case DocumentPositionSelectMode.Start:

                        range.Collapse(WdCollapseDirection.wdCollapseStart);

                        break;

                    case DocumentPositionSelectMode.End:

                        range.Collapse(WdCollapseDirection.wdCollapseEnd);

                        break;

                    case DocumentPositionSelectMode.All:
                    default:
                        break;
                }

                return true;
            }

            return false;
        }

        public static class Factory
        {
            /// <summary>
            /// Keys match case-insensitively, so "Bookmark" and "b" both reach the bookmark
            /// constructor.
            /// </summary>
            private static readonly Dictionary<string, Func<string, DocumentPosition>> _map = new Dictionary<string, Func<string, DocumentPosition>>(StringComparer.OrdinalIgnoreCase)
            {
                ["b"] = DocumentPositionBookmark.Create,
                ["bookmark"] = DocumentPositionBookmark.Create,

                ["s"] = DocumentPositionSection.Create,
                ["section"] = DocumentPositionSection.Create,

                ["toc"] = DocumentPositionTableOfContents.Create,
                ["tableofcontents"] = DocumentPositionTableOfContents.Create,
            };

            public static DocumentPosition Create(string input)
            {
                DocumentPosition value;

                if (TryCreate(input, out value))
                {
                    return value;
                }

                // Create is the throwing form of TryCreate and echoes the rejected input in the
                // message.
                throw new ArgumentException($"Could not create document position based on provided input '{input}'.", "input");
            }

            public static bool TryCreate(string input, out DocumentPosition position)
            {
                if (string.IsNullOrWhiteSpace(input))
                {
                    position = null;

                    return false;
                }

                int index;

                // A bare integer means a section index. "3" is the third section; "0" and "-1"
                // count back from the end, as DocumentPositionSection resolves them.
                if (int.TryParse(input, out index))
                {
                    position = new DocumentPositionSection(index);

                    return true;
                }

                // Splits on the first colon only, so "bookmark:a:b" gives the name "bookmark" and
                // the parameter "a:b". Without a colon the parameter is empty.
                string[] arr = input.Split(new[] { ':' }, 2);

                string name = arr[0];
                string parameters = arr.Length == 2 ? arr[1].Trim() : string.Empty;

                Func<string, DocumentPosition> constructor;

                // An unknown name gives null and false. A constructor that returns null, as the
                // section constructor does for a non-numeric parameter, also gives false.
                position = _map.TryGetValue(name, out constructor) ? constructor(parameters) : null;

                return position != null;
            }
        }
    }
}
