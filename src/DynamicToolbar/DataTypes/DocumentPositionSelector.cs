/*
 * Wraps several positions and lets a selector function choose one of the ranges that resolve. The
 * chosen range's special flag is passed through with it.
 */
using galvato.MicrosoftOfficeAddin.OfficeShared;
using galvato.MicrosoftOfficeAddin.OfficeShared.Records;
using Microsoft.Office.Interop.Word;
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.DataTypes
{
    public class DocumentPositionSelector : DocumentPosition
    {
        /// <summary>
        /// The selector receives only the items that resolved, in _items order, and may return null
        /// to mean no choice.
        /// </summary>
        private readonly Func<IEnumerable<DocumentPositionSelectorItem>, DocumentPositionSelectorItem> _selector;
        private readonly List<DocumentPosition> _items = new List<DocumentPosition>();

        public DocumentPositionSelector(Func<IEnumerable<DocumentPositionSelectorItem>, DocumentPositionSelectorItem> selector, params DocumentPosition[] items)
        {
            _items.AddRange(items);
            // A null selector throws at construction, not at the first resolution.
            _selector = selector ?? throw new ArgumentNullException("selector");
        }

        public override bool TryGetRange(Document document, out Microsoft.Office.Interop.Word.Range range, out bool isSpecialRange)
        {
            var ranges = new List<DocumentPositionSelectorItem>();

            foreach (DocumentPosition position in _items)
            {
                Microsoft.Office.Interop.Word.Range item;
                bool isSpecialItem;

                // Positions that fail to resolve are skipped, so the selector may receive an empty
                // list.
                if (position.TryGetRange(document, out item, out isSpecialItem))
                {
                    ranges.Add(new DocumentPositionSelectorItem(item, isSpecialItem));
                }
            }

            var selectedItem = _selector(ranges);

            // Every range that was not chosen is released. The comparison is by reference, so the
            // selector must return one of the items it was given, not a copy; otherwise every
            // range is released.
            foreach (var item in ranges)
            {
                if (!ReferenceEquals(item, selectedItem))
                {
                    item.Range.TryReleaseComObject();
                }
            }

            if (selectedItem == null)
            {
                range = null;
                isSpecialRange = false;
                return false;
            }
            else
            {
                range = selectedItem.Range;
                isSpecialRange = selectedItem.IsSpecialRange;
                return true;
            }
        }
    }
}
