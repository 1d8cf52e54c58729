/*
 * Excel-specific task pane handler that pastes data or inserts picture files through the Excel
 * dispatcher's active window, reporting success as a boolean. Both operations return false without
 * touching any sheet when no window is active.
 */
using galvato.MicrosoftOfficeAddin.OfficeShared;
using AddinExpress.MSO;

namespace galvato.MicrosoftOfficeAddin.OfficeExcel
{
    public class ExcelTaskPaneHandler : OfficeTaskPaneHandler
    {
        public ExcelTaskPaneHandler(OfficeAddin officeAddin) : base(officeAddin)
        {
        }

        public override bool PasteData(string format)
        {
            if (OfficeAddin.ExcelDispatcher.ActiveWindow != null)
            {
                // Worksheet.Paste with no destination pastes at the sheet's current selection.
                OfficeAddin.ExcelDispatcher.ActiveWindow.ActiveSheet.Paste();
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Inserts the picture at the active cell of the work document's active sheet, keeping its
        /// aspect ratio.
        /// </summary>
        protected override bool InsertPicture(string fileName, float width, float height)
        {
            var window = OfficeAddin.ExcelDispatcher.ActiveWindow;
            if (window == null)
            {
                return false;
            }

            // The shape is anchored at the active cell's address, and the trailing true is the
            // keep-aspect-ratio flag described above. Success is judged only by InsertShape
            // returning a non-null shape.
            return OfficeAddin.ExcelDispatcher.InsertShape(window.ActiveCell.Address, fileName, width, height, true) != null;
        }
    }
}
