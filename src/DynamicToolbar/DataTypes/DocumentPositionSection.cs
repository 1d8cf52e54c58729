/*
 * Resolves a 1-based section index to that section's range. Zero or a negative index counts back
 * from the last section.
 */
using galvato.MicrosoftOfficeAddin.OfficeShared;
using galvato.MicrosoftOfficeAddin.OfficeShared.Records;
using Microsoft.Office.Interop.Word;
using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.DataTypes
{
    public class DocumentPositionSection : DocumentPosition
    {
        public readonly int _sectionIndex;

        public DocumentPositionSection(int sectionIndex)
        {
            _sectionIndex = sectionIndex;
        }

        /// <summary>
        /// Returns null for a non-numeric parameter, which makes Factory.TryCreate fail.
        /// </summary>
        public static DocumentPositionSection Create(string parameter)
        {
            int sectionIndex;

            if (int.TryParse(parameter, out sectionIndex))
            {
                return new DocumentPositionSection(sectionIndex);
            }

            return null;
        }

        public override bool TryGetRange(Document document, out Microsoft.Office.Interop.Word.Range range, out bool isSpecialRange)
        {
            range = null;
            isSpecialRange = false;

            Sections sections = null;
            Section section = null;

            try
            {
                sections = document.Sections;

                // Zero or a negative index counts back from the last section. With 5 sections, 0
                // gives 5 and -1 gives 4, while 2 stays 2. A result outside 1..Count leaves the
                // range null.
                int index = _sectionIndex <= 0 ? sections.Count - Math.Abs(_sectionIndex) : _sectionIndex;

                if (index > 0 && index <= sections.Count)
                {
                    section = document.Sections[index];
                    range = section.Range;
                }
            }
            finally
            {
                // Both COM wrappers are released here whether or not the lookup succeeded. The
                // returned range is its own object and is kept for the caller.
                section.TryReleaseComObject();
                sections.TryReleaseComObject();
            }

            return range != null;
        }
    }
}
