// Stand-in for the Add-in Express framework (AddinExpress.MSO): Excel's application events.
using System.ComponentModel;
using Excel = Microsoft.Office.Interop.Excel;

namespace AddinExpress.MSO
{
    /// <summary>
    /// Raises the events of the Excel application the current module is connected to.
    /// </summary>
    public class ADXExcelAppEvents : ADXAppEvents
    {
        public ADXExcelAppEvents(IContainer container) : base(container)
        {
            if (HostApplication is Excel.Application application)
            {
                application.SheetActivate += sheet => Raise(SheetActivate, sheet);
                application.WindowActivate += (workbook, window) => Raise(WindowActivate, workbook, window);
                application.WindowDeactivate += (workbook, window) => Raise(WindowDeactivate, workbook, window);
            }
        }

        public event ADXHostObject_EventHandler SheetActivate;
        public event ADXHostObjects_EventHandler WindowActivate;
        public event ADXHostObjects_EventHandler WindowDeactivate;
    }
}
