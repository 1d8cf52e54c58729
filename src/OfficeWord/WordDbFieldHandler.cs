/*
 * Inserts the add-in's placeholder fields into a Word document: single tagged fields,
 * IF/ELSE/ENDIF blocks and SELECT/CASE/DEFAULT/ENDSELECT blocks. Each field is a locked Word field
 * whose code reads "REF DB:<type> <condition>" and whose visible result is an icon and a caption
 * in square brackets. The public overloads default to the current selection. Block inserts go
 * through InsertMultipleFields, which puts the opening fields at the start of the range and the
 * closing fields at its end, so selected text ends up inside the block. Each insert runs between
 * ActionStart and ActionEnd.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using galvato.MicrosoftOfficeAddin.Extensions;
using galvato.MicrosoftOfficeAddin.Properties;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;
using System.IO;
using System.Runtime.InteropServices;
using Range = Microsoft.Office.Interop.Word.Range;

namespace galvato.MicrosoftOfficeAddin.OfficeWord
{
    public class WordDbFieldHandler
    {
        /// <summary>
        /// Supplies the Word application, its selection and the dispatcher that opens and closes
        /// custom undo records.
        /// </summary>
        private readonly OfficeAddin _officeAddin;
        #region Constructors

        public WordDbFieldHandler(OfficeAddin officeAddin)
        {
            _officeAddin = officeAddin;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Inserts at the current selection; the range overload below decides how type is read.
        /// </summary>
        public void InsertField(string type, string condition, string displayText)
        {
            InsertField(GetSelection(), type, condition, displayText);
        }

        /// <summary>
        /// A blank type does nothing, as does a name that matches neither a WordDbFieldType member
        /// nor one of the two block names.
        /// </summary>
        public void InsertField(Range range, string type, string condition, string displayText)
        {
            if (string.IsNullOrWhiteSpace(type))
            {
                return;
            }

            // The match ignores case, so "if" yields WordDbFieldType.If. This call resolves to the
            // private overload taking the enum, which inserts one DB:IF field, not a block.
            if (Enum.TryParse(type, true, out WordDbFieldType result))
            {
                InsertField(range, result, condition, displayText);
            }
            else if (string.Compare(type, "IfEndIf", true) == 0)
            {
                InsertIf(range, condition, displayText, false);
            }
            else if (string.Compare(type, "IfElseEndIf", true) == 0)
            {
                InsertIf(range, condition, displayText, true);
            }
        }

        public void InsertIf(string condition, string displayText, bool addElse)
        {
            InsertIf(GetSelection(), condition, displayText, addElse);
        }

        /// <summary>
        /// The IF field goes before the range and the optional ELSE and the ENDIF go after it, so a
        /// selection becomes the IF branch.
        /// </summary>
        public void InsertIf(Range range, string condition, string displayText, bool addElse)
        {
            // Each field insert inside calls ActionStart again. Screen updating is already off by
            // then, so the inner ActionEnd restores off, and only this outer ActionEnd restores
            // the user's setting.
            var screenUpdatingState = ActionStart(WordDbFieldType.If);
            try
            {
                InsertMultipleFields(range,
                    new[]
                    {
                        new WordDbFieldInfo(condition, $"IF  {GetCaption(condition, displayText)}", WordDbFieldType.If)
                    },
                    new[]
                    {
                        new WordDbFieldInfo(condition, "ELSE", WordDbFieldType.Else) { Include = addElse },
                        new WordDbFieldInfo(condition, "ENDIF", WordDbFieldType.EndIf)
                    });
            }
            finally
            {
                ActionEnd(screenUpdatingState);
            }
        }

        /// <summary>
        /// Turns case statements of several shapes into WordDbSelectCondition pairs. It takes such
        /// an array as is, a COM array (as from script), a string array of bare conditions, or a
        /// two-column string matrix of condition and display name. Null or any other shape leaves
        /// conditions null, and nothing is inserted.
        /// </summary>
        public void InsertSelect(string condition, string displayText, object caseStatements, bool addDefault)
        {
            WordDbSelectCondition[] conditions = null;
            switch (caseStatements)
            {
                case WordDbSelectCondition[] _:
                    conditions = (WordDbSelectCondition[])caseStatements;
                    break;

                // A COM array is first read as rows of [condition, displayName]. If that
                // conversion or the row indexing throws, it is read again as a flat list of
                // conditions. If that also throws, conditions stays null.
                case object _ when Marshal.IsComObject(caseStatements):
                    try
                    {
                        var result = JsHelper.ConvertArray<string[]>(caseStatements,
                            dimension1 => JsHelper.ConvertArray<string>(dimension1, dimension2 => dimension2.ToString()));
                        conditions = result.Select(item => new WordDbSelectCondition(item[0], item[1])).ToArray();
                    }
                    catch
                    {
                        try
                        {
                            var result = JsHelper.ConvertArray(caseStatements, o => o.ToString());
                            conditions = result.Select(item => new WordDbSelectCondition(item, null)).ToArray();
                        }
                        catch
                        {
                            // ignored
                        }
                    }

                    break;

                case string[] _:
                    conditions = ((string[])caseStatements).Select(c => new WordDbSelectCondition(c, null)).ToArray();
                    break;

                // Only the first two columns are read: row i gives statements[i,0] as the
                // condition and statements[i,1] as the display name.
                case string[,] _:
                    {
                        var statements = caseStatements as string[,];
                        var list = new List<WordDbSelectCondition>();
                        for (var i = 0; i < statements.GetLength(0); i++)
                        {
                            list.Add(new WordDbSelectCondition(statements[i, 0], statements[i, 1]));
                        }

                        conditions = list.ToArray();
                        break;
                    }
            }

            if (conditions != null)
            {
                InsertSelect(condition, displayText, conditions, addDefault);
            }
        }

        public void InsertSelect(string condition, string displayText, WordDbSelectCondition[] caseStatements, bool addDefault)
        {
            InsertSelect(GetSelection(), condition, displayText, caseStatements, addDefault);
        }

        /// <summary>
        /// SELECT and the first CASE go before the range; the remaining CASEs, the optional DEFAULT
        /// and ENDSELECT go after it. With three cases the pre-fields are [SELECT, CASE1] and the
        /// post-fields are [CASE2, CASE3, DEFAULT, ENDSELECT], so selected text becomes the body of
        /// the first case.
        /// </summary>
        public void InsertSelect(Range range, string condition, string displayText, WordDbSelectCondition[] caseStatements, bool addDefault)
        {
            var screenUpdatingState = ActionStart(WordDbFieldType.Select);
            try
            {
                // This is a deferred query, so Take(1) and Skip(1) each enumerate it and build
                // their own WordDbFieldInfo objects. A line break goes before every CASE.
                var cases =
                    caseStatements.Select(c =>
                        new WordDbFieldInfo(c.Condition, $"CASE  {GetCaption(c.Condition, c.DisplayName)}", WordDbFieldType.Case)
                        { InsertBefore = Environment.NewLine });
                var preCases = new List<WordDbFieldInfo>();
                preCases.Add(new WordDbFieldInfo(condition, $"SELECT  {GetCaption(condition, displayText)}", WordDbFieldType.Select));
                preCases.AddRange(cases.Take(1));

                // With an empty caseStatements array, only SELECT is a pre-field, and the caret
                // later lands after it.
                var postCases = new List<WordDbFieldInfo>();
                postCases.AddRange(cases.Skip(1));
                postCases.Add(new WordDbFieldInfo(displayText, "DEFAULT", WordDbFieldType.Default)
                { Include = addDefault, InsertBefore = Environment.NewLine });
                postCases.Add(new WordDbFieldInfo(displayText, "ENDSELECT", WordDbFieldType.EndSelect)
                { InsertBefore = Environment.NewLine });
                InsertMultipleFields(range, preCases.ToArray(), postCases.ToArray());
            }
            finally
            {
                ActionEnd(screenUpdatingState);
            }
        }
        #endregion

        #region Private Methods

        private static string GetCaption(string condition, string displayText)
        {
            return string.IsNullOrWhiteSpace(displayText) ? condition : displayText;
        }

        /// <summary>
        /// Does nothing when no story range holding the field code is found.
        /// </summary>
        private static void InsertTextAfterField(Field field, string text)
        {
            if (OfficeAddin.Instance.WordDispatcher.TryGetContainingStoryRange(field.Code, out var textRange))
            {
                // One position past the end of the field result, so the text lands after the field
                // and not inside its result.
                textRange.SetRange(field.Result.End + 1, field.Result.End + 1);
                textRange.InsertBefore(text);
            }
        }

        private static void InsertTextBeforeField(Field field, string text)
        {
            if (OfficeAddin.Instance.WordDispatcher.TryGetContainingStoryRange(field.Code, out var textRange))
            {
                // One position before the start of the field code, so the text goes ahead of the
                // field and not into its code.
                textRange.SetRange(field.Code.Start - 1, field.Code.Start - 1);
                textRange.InsertAfter(text);
            }
        }

        private void ActionEnd(bool screenUpdatingState)
        {
            _officeAddin.WordDispatcher.EndCustomUndoRecord();
            _officeAddin.WordApplication.ScreenUpdating = screenUpdatingState;
        }

        /// <summary>
        /// Returns the screen-updating value to pass to ActionEnd, which callers run in a finally
        /// block. The undo record is named after the type, e.g. "galvato: Select".
        /// </summary>
        private bool ActionStart(WordDbFieldType fieldType)
        {
            var screenUpdatingState = _officeAddin.WordApplication.ScreenUpdating;
            _officeAddin.WordApplication.ScreenUpdating = false;
            _officeAddin.WordDispatcher.StartCustomUndoRecord($"galvato: {fieldType}");
            return screenUpdatingState;
        }

        /// <summary>
        /// Gives the tag that follows REF in the field code; an unmapped type throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private string GetFieldCode(WordDbFieldType fieldType)
        {
            switch (fieldType)
            {
                case WordDbFieldType.Attachment: return "DB:ATTACHMENT";
                case WordDbFieldType.Case: return "DB:CASE";
                case WordDbFieldType.DataSource: return "DB:DATASOURCE";
                case WordDbFieldType.Default: return "DB:DEFAULT";
                case WordDbFieldType.EndSelect: return "DB:ENDSELECT";
                case WordDbFieldType.Else: return "DB:ELSE";
                case WordDbFieldType.EndIf: return "DB:ENDIF";
                case WordDbFieldType.If: return "DB:IF";
                case WordDbFieldType.Select: return "DB:SELECT";
                case WordDbFieldType.Signature: return "DB:SIGNATURE";
                case WordDbFieldType.SmartPart: return "DB:SMARTPART";
                case WordDbFieldType.Text: return "DB:TEXT";
                case WordDbFieldType.Translation: return "DB:TRANSLATION";
            }

            throw new ArgumentOutOfRangeException(nameof(fieldType));
        }

        private byte[] GetIconData(WordDbFieldType fieldType)
        {
            switch (fieldType)
            {
                case WordDbFieldType.Attachment: return Resources.DbAttachment;
                case WordDbFieldType.Case: return Resources.DbCase;
                case WordDbFieldType.Default: return Resources.DbDefault;
                case WordDbFieldType.EndSelect: return Resources.DbEndSelect;
                case WordDbFieldType.DataSource: return Resources.DbDataSource;
                case WordDbFieldType.Else: return Resources.DbElse;
                case WordDbFieldType.EndIf: return Resources.DbEndIf;
                case WordDbFieldType.If: return Resources.DbIf;
                case WordDbFieldType.Select: return Resources.DbSelect;
                case WordDbFieldType.Signature: return Resources.DbSignature;
                case WordDbFieldType.SmartPart: return Resources.DbSmartPart;
                case WordDbFieldType.Text: return Resources.DbText;
                case WordDbFieldType.Translation: return Resources.DbTranslation;
            }

            throw new ArgumentOutOfRangeException(nameof(fieldType));
        }

        /// <summary>
        /// The icon file is written once and then reused, and an existing file is never
        /// overwritten. For example, a Select field uses DbSelect_v2.emf in the icons folder.
        /// </summary>
        private string GetIconFileName(WordDbFieldType fieldType)
        {
            var fileName = Path.Combine(OfficeAddinSettings.FolderIcons, $"Db{fieldType}_v2.emf");
            if (!File.Exists(fileName))
            {
                File.WriteAllBytes(fileName, GetIconData(fieldType));
            }

            return fileName;
        }

        private Range GetSelection()
        {
            return _officeAddin.WordApplication.Selection.Range;
        }

        /// <summary>
        /// Inserts one field at the end of range and returns it. For type If, condition "x &gt; 1"
        /// and empty display text, the code becomes " REF DB:IF x &gt; 1 " and the result shows the
        /// icon and "x &gt; 1" inside square brackets.
        /// </summary>
        private Field InsertField(Range range, WordDbFieldType fieldType, string condition, string displayText)
        {
            var screenUpdatingState = ActionStart(fieldType);
            try
            {
                var rangeLocal = range;
                // rangeLocal refers to the same Range object as the argument, so the caller's
                // range is collapsed too. InsertMultipleFields passes duplicates, which leaves its
                // own ranges unchanged.
                rangeLocal.Collapse(WdCollapseDirection.wdCollapseEnd);
                var fields = rangeLocal.Document.Fields;
                // An empty Author field serves only as a shell; its code is replaced just below.
                var field = fields.Add(rangeLocal, WdFieldType.wdFieldAuthor, string.Empty, false);
                // Locking stops Word from updating the field, which would replace the built result
                // with REF output.
                field.Locked = true;
                field.Code.Text = $" REF {GetFieldCode(fieldType)} {condition} ";
                field.Result.Text = string.IsNullOrWhiteSpace(displayText) ? condition : displayText;

                var shape = field.Result.InlineShapes.AddPicture(GetIconFileName(fieldType), 
                        Type.Missing, Type.Missing, Type.Missing);
                shape.LockAspectRatio = MsoTriState.msoTrue;
                // The icon is as tall as the font size at the insertion point, and Position -2
                // lowers it by two points.
                shape.Height = rangeLocal.Font.Size;
                shape.Range.Font.Position = -2;
                shape.SetDecorative(true);
                field.Result.InsertBefore("[");
                field.Result.InsertAfter("]");
                field.ShowCodes = false;
                return field;
            }
            finally
            {
                ActionEnd(screenUpdatingState);
            }
        }

        /// <summary>
        /// Fields with Include false are skipped. The rest are inserted last-first at the same
        /// range, and each WordDbFieldInfo keeps its new Field for the caret placement that
        /// follows.
        /// </summary>
        private void InsertMultipleFields(Range range, WordDbFieldInfo[] fields)
        {
            foreach (var field in fields.Where(f => f.Include).Reverse())
            {
                field.Field = InsertField(range, field.Type, field.Condition, field.DisplayText);
                if (!string.IsNullOrEmpty(field.InsertAfter))
                {
                    InsertTextAfterField(field.Field, field.InsertAfter);
                }

                if (!string.IsNullOrEmpty(field.InsertBefore))
                {
                    InsertTextBeforeField(field.Field, field.InsertBefore);
                }
            }
        }

        /// <summary>
        /// The original width is kept so the selection can be restored later, and both halves work
        /// on collapsed duplicates.
        /// </summary>
        private void InsertMultipleFields(Range range, WordDbFieldInfo[] preFields, WordDbFieldInfo[] postFields)
        {
            var savedWidth = range.End - range.Start;
            var postRange = range.Duplicate;
            postRange.Collapse(WdCollapseDirection.wdCollapseEnd);
            var preRange = range.Duplicate;
            preRange.Collapse(WdCollapseDirection.wdCollapseStart);

            // Post-fields go in first, at the end, so their text cannot shift the start point
            // where the pre-fields go.
            InsertMultipleFields(postRange.Duplicate, postFields);

            InsertMultipleFields(preRange.Duplicate, preFields);
            if (!OfficeAddin.Instance.WordDispatcher.TryGetContainingStoryRange(range, out var textRange))
            {
                return;
            }

            // When text was selected, savedWidth characters ending at the range's current end are
            // selected again, which is the text now wrapped by the block.
            if (savedWidth > 0)
            {
                textRange.SetRange(range.End - savedWidth, range.End);
                textRange.Select();
                return;
            }

            // With nothing selected, the caret goes just past the last pre-field (after IF, or
            // after the first CASE). Without pre-fields, the range itself is selected.
            var lastPreCaseField = preFields.LastOrDefault();
            if (lastPreCaseField == null)
            {
                range.Select();
                return;
            }

            textRange.SetRange(lastPreCaseField.Field.Result.End + 1, lastPreCaseField.Field.Result.End + 1);
            textRange.Select();
        }

        #endregion
    }
}
