/*
 * Pairs a resolved Word range with its special-range flag, so DocumentPositionSelector can hand
 * both to a selector and return the chosen pair unchanged.
 */
using galvato.MicrosoftOfficeAddin.OfficeShared;
using galvato.MicrosoftOfficeAddin.OfficeShared.Records;
using Microsoft.Office.Interop.Word;
using System;
using System.Security.Cryptography.X509Certificates;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.DataTypes
{
    public class DocumentPositionSelectorItem
    {
        public DocumentPositionSelectorItem(Microsoft.Office.Interop.Word.Range range, bool isSpecialRange)
        {
            Range = range;
            IsSpecialRange = isSpecialRange;
        }

        public bool IsSpecialRange { get; }

        public Microsoft.Office.Interop.Word.Range Range { get; }
    }
}
