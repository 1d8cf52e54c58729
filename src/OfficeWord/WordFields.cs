/*
 * Locks, unlocks and updates Word fields by type across a document. Field types come from the full
 * WdFieldType list, from a default list that leaves out prompting and table-building types, or
 * from a semicolon-separated string. LockFields and LockIndexes return only the fields they newly
 * locked, so passing that list to UnlockFields restores the earlier state, and UpdateFields skips
 * every locked field. COM objects taken from Word collections are released after use, except the
 * returned locked fields, which UnlockFields releases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Word;

namespace galvato.MicrosoftOfficeAddin.OfficeWord
{
    public class WordFields
    {
        #region Public Methods

        public IEnumerable<WdFieldType> GetAllFieldsTypes()
        {
            return ((WdFieldType[])Enum.GetValues(typeof(WdFieldType))).Cast<WdFieldType>();
        }

        /// <summary>
        /// Leaves out Ask and FillIn, which prompt when updated, and the TOA, TOC and Index types,
        /// whose tables UpdateIndexes updates through their own collections.
        /// </summary>
        public IEnumerable<WdFieldType> GetDefaultUpdatableFieldTypes()
        {
            var removeFieldTypes = new[]
            {
                WdFieldType.wdFieldAsk,
                WdFieldType.wdFieldFillIn,
                WdFieldType.wdFieldTOA,
                WdFieldType.wdFieldTOC,
                WdFieldType.wdFieldIndex
            };
            return GetAllFieldsTypes().Except(removeFieldTypes);
        }

        /// <summary>
        /// A null range gives an empty result. Fields that are already locked are released at once
        /// and not returned, so a later UnlockFields leaves them locked. The returned fields stay
        /// unreleased until UnlockFields runs.
        /// </summary>
        public IEnumerable<Field> LockFields(Range range)
        {
            if (range == null)
            {
                return Array.Empty<Field>();
            }

            var fields = range.Fields;
            var lockedFields = new List<Field>();
            // Word collections start at 1, so the loop runs from 1 to Count inclusive.
            for (var i = 1; i <= fields.Count; i++)
            {
                var field = fields[i];
                if (field.Locked)
                {
                    field.TryReleaseComObject();
                    continue;
                }

                field.Locked = true;
                lockedFields.Add(field);
            }

            fields.TryReleaseComObject();

            return lockedFields;
        }

        /// <summary>
        /// Gathers the newly locked fields inside every index, table of authorities, table of
        /// contents and table of figures, for a later UnlockFields.
        /// </summary>
        public IEnumerable<Field> LockIndexes(_Document document)
        {
            var lockedFields = new List<Field>();
            ProcessIndexes(document, i => { lockedFields.AddRange(LockFields(i.Range)); });
            ProcessTableOfAuthorities(document, i => { lockedFields.AddRange(LockFields(i.Range)); });
            ProcessTableOfContents(document, i => { lockedFields.AddRange(LockFields(i.Range)); });
            ProcessTableOfFigures(document, i => { lockedFields.AddRange(LockFields(i.Range)); });
            return lockedFields;
        }

        /// <summary>
        /// This is a lazy iterator, so nothing runs, not even the blank check, until the result is
        /// enumerated. Entries that match none of the three forms are skipped. For
        /// "Date;wdFieldTime;31", "Date" matches with the added prefix, "wdFieldTime" fails as
        /// "wdFieldwdFieldTime" but matches bare, and "31" is cast directly; any integer is cast as
        /// is.
        /// </summary>
        public IEnumerable<WdFieldType> ParseFieldTypes(string input)
        {
            if (string.IsNullOrWhiteSpace(input))
            {
                yield break;
            }

            foreach (var value in input.Split(';'))
            {
                if (int.TryParse(value, out var paramValue))
                {
                    // First, try to parse it to the integer value.
                    yield return (WdFieldType)paramValue;
                }
                else if (Enum.TryParse("wdField" + value, true, out WdFieldType paramFieldTypeWithPrefix))
                {
                    // Second, try to parse to the enum value.
                    yield return paramFieldTypeWithPrefix;
                }
                else if (Enum.TryParse(value, true, out WdFieldType paramFieldType))
                {
                    // Third, try to parse to the enum value without prefix.
                    yield return paramFieldType;
                }
            }
        }

        public void UnlockFields(IEnumerable<Field> lockedFields)
        {
            foreach (var field in lockedFields)
            {
                field.Locked = false;
                field.TryReleaseComObject();
            }
        }

        /// <summary>
        /// Visits every story. NextStoryRange walks the further ranges of the same story kind, such
        /// as the headers of later sections.
        /// </summary>
        public void UpdateFields(_Document document, IEnumerable<WdFieldType> fieldsToUpdate)
        {
            var storyRanges = document.StoryRanges;
            foreach (Range range1 in storyRanges)
            {
                UpdateFields(range1, fieldsToUpdate);
                var range2 = range1;

                var previousStoryRanges = new List<Range>();
                while (range2 != null)
                {
                    previousStoryRanges.Add(range2);
                    range2 = range2.NextStoryRange;
                    // On the last step range2 is null, and the range overload returns at once.
                    UpdateFields(range2, fieldsToUpdate);
                }

                previousStoryRanges.ForEach(s => s.TryReleaseComObject());

                range1.TryReleaseComObject();
            }

            storyRanges.TryReleaseComObject();
        }

        /// <summary>
        /// Contains enumerates fieldsToUpdate once per field, so a lazy sequence such as
        /// ParseFieldTypes output is evaluated again each time.
        /// </summary>
        public void UpdateFields(Range range, IEnumerable<WdFieldType> fieldsToUpdate)
        {
            if (range == null)
            {
                return;
            }

            var fields = range.Fields;
            for (var i = 1; i <= fields.Count; i++)
            {
                var field = fields[i];
                if (fieldsToUpdate.Contains(field.Type) && !field.Locked)
                {
                    field.Update();
                }

                field.TryReleaseComObject();
            }

            fields.TryReleaseComObject();
        }

        public void UpdateIndexes(_Document document)
        {
            ProcessIndexes(document, i => { i.Update(); });
            ProcessTableOfAuthorities(document, i => { i.Update(); });
            ProcessTableOfContents(document, i => { i.Update(); });
            ProcessTableOfFigures(document, i => { i.Update(); });
        }

        /// <summary>
        /// Each helper below walks one collection from 1 to Count, runs the action on every item,
        /// releases that item, and then releases the collection.
        /// </summary>
        private void ProcessIndexes(_Document document, Action<Index> action)
        {
            var indexes = document.Indexes;
            for (var i = 1; i <= indexes.Count; i++)
            {
                var index = indexes[i];
                action(index);
                index.TryReleaseComObject();
            }

            indexes.TryReleaseComObject();
        }

        private void ProcessTableOfAuthorities(_Document document, Action<TableOfAuthorities> action)
        {
            var tableAuthorities = document.TablesOfAuthorities;
            for (var i = 1; i <= tableAuthorities.Count; i++)
            {
                var tableAuthority = tableAuthorities[i];
                action(tableAuthority);
                tableAuthority.TryReleaseComObject();
            }

            tableAuthorities.TryReleaseComObject();
        }

        private void ProcessTableOfContents(_Document document, Action<TableOfContents> action)
        {
            var tableMotents = document.TablesOfContents;
            for (var i = 1; i <= tableMotents.Count; i++)
            {
                var tableMontent = tableMotents[i];
                action(tableMontent);
                tableMontent.TryReleaseComObject();
            }

            tableMotents.TryReleaseComObject();
        }

        private void ProcessTableOfFigures(_Document document, Action<TableOfFigures> action)
        {
            var tableFigures = document.TablesOfFigures;
            for (var i = 1; i <= tableFigures.Count; i++)
            {
                var tableFigure = tableFigures[i];
                action(tableFigure);
                tableFigure.TryReleaseComObject();
            }

            tableFigures.TryReleaseComObject();
        }

        #endregion
    }
}
