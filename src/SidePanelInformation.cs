/*
 * A COM-visible set of public boolean flags for side-panel use, record sharing and email record
 * selection.
 */
using System.Windows.Forms;

namespace galvato.MicrosoftOfficeAddin
{
    [System.Runtime.InteropServices.ComVisible(true)]
    public class SidePanelInformation
    {
        public bool SidePanelAllowed;
        public bool SidePanelEnabled;
        public bool ShareRecordsAllowed;
        public bool SelectEmailRecordsAllowed;
    }
}
