// Stand-in for the Add-in Express framework (AddinExpress.MSO): Excel's application events.
using System.ComponentModel;

namespace AddinExpress.MSO
{
    /// <summary>
    /// Raises the events of the Excel application the current module is connected to.
    /// </summary>
    public class ADXExcelAppEvents : ADXAppEvents
    {
        public ADXExcelAppEvents(IContainer container) : base(container)
        {
        }

        public event ADXHostObject_EventHandler SheetActivate;
        public event ADXHostObjects_EventHandler WindowActivate;
        public event ADXHostObjects_EventHandler WindowDeactivate;
    }
}
