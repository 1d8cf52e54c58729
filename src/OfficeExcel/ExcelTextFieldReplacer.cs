/*
 * Replaces field placeholders with variable values throughout Excel worksheets. Execute dispatches
 * on the target: a workbook is walked sheet by sheet, a worksheet is handled directly, and any
 * other object is ignored. For each worksheet, every variable key is turned into its placeholder
 * form by FormatField and passed to a Replace over all cells. Each COM object fetched along the
 * way is released in a finally block, so it is freed even when a replace throws.
 */
using galvato.MicrosoftOfficeAddin.OfficeShared;
using Microsoft.Office.Interop.Excel;
using Serilog;
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;

namespace galvato.MicrosoftOfficeAddin.OfficeExcel
{
    public class ExcelTextFieldReplacer : TextFieldReplacer
    {

        public ExcelTextFieldReplacer(IReadOnlyDictionary<string, string> variables) : base(variables)
        {
        }

        public override void Execute(object target)
        {
            switch (target)
            {
                case Workbook workbook:
                    ReplaceWorkbook(workbook);
                    break;
                case Worksheet worksheet:
                    ReplaceWorksheet(worksheet);
                    break;
                default:
                    return;
            }
        }

        public void ReplaceWorkbook(Workbook workbook)
        {
            var sheets = workbook.Sheets;
            try
            {
                // Sheets is 1-based in Excel interop, so the loop runs from 1 to Count inclusive.
                for (var si = 1; si <= sheets.Count; si++)
                {
                    object sheet = sheets[si];
                    try
                    {
                        // Sheets can also contain chart sheets, which fail this test and are
                        // skipped.
                        if (sheet is Worksheet worksheet)
                            ReplaceWorksheet(worksheet);
                    }
                    finally
                    {
                        sheet.TryReleaseComObject();
                    }
                }
            }
            finally
            {
                sheets.TryReleaseComObject();
            }
        }

        /// <summary>
        /// The throwaway Find sets LookAt to xlPart and MatchCase to false. Excel carries these
        /// settings into later Replace calls that leave them missing, so each Replace matches
        /// placeholders inside longer cell text, case-insensitively.
        /// </summary>
        public void ReplaceWorksheet(Worksheet worksheet)
        {
            ((_Worksheet) worksheet).Range["A1"].Find("-=[Dummy]=-", Type.Missing, Type.Missing, XlLookAt.xlPart,
                Type.Missing, XlSearchDirection.xlNext, false, Type.Missing, Type.Missing);

            var cells = worksheet.Cells;
            try
            {
                foreach (var variable in _variables)
                {
                    // Each variable makes a separate pass over the sheet in dictionary order. A
                    // value that contains another placeholder can therefore be replaced again by a
                    // later pass.
                    cells.Replace(FormatField(variable.Key), variable.Value, Type.Missing,
                        Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                }
            }
            finally
            {
                cells.TryReleaseComObject();
            }
        }
    }
}
