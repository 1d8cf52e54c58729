using galvato.MicrosoftOfficeAddin.OfficeShared;
using AddinExpress.MSO;
using galvato.MicrosoftOfficeAddin.OfficeAutomation;

namespace galvato.MicrosoftOfficeAddin.OfficeExcel
{
    public class ExcelTaskPaneHandler : OfficeTaskPaneHandler
    {
        public ExcelTaskPaneHandler(OfficeAddin officeAddin) : base(officeAddin)
        {
        }

        public override bool PasteData(string format)
        {
            // The paste goes to the active sheet and uses whatever is on the clipboard. The format
            // argument is not used here, and false is returned when no window is open.
            if (OfficeAddin.ExcelDispatcher.ActiveWindow != null)
            {
                OfficeAddin.ExcelDispatcher.ActiveWindow.ActiveSheet.Paste();
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
