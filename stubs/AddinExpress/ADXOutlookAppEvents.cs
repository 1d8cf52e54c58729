// Stand-in for the Add-in Express framework (AddinExpress.MSO): Outlook's application events.
using System;
using System.ComponentModel;

namespace AddinExpress.MSO
{
    /// <summary>
    /// Raises the events of the Outlook application the current module is connected to.
    /// </summary>
    public class ADXOutlookAppEvents : ADXAppEvents
    {
        public ADXOutlookAppEvents(IContainer container) : base(container)
        {
        }

        public event EventHandler CommandBarsUpdate;
        public event ADXHostObject_EventHandler ExplorerActivate;
        public event ADXHostObject_EventHandler ExplorerClose;
        public event ADXHostObject_EventHandler ExplorerDeactivate;
        public event ADXHostObject_EventHandler ExplorerFolderSwitch;
        public event ADXHostObject_EventHandler ExplorerSelectionChange;
        public event ADXHostObjects_EventHandler InspectorActivate;
        public event ADXHostObjects_EventHandler InspectorClose;
        public event ADXHostObjects_EventHandler InspectorDeactivate;
        public event EventHandler<ADXHostObjectEventArgs> ItemSend;
        public event EventHandler MAPILogonComplete;
        public event ADXHostObject_EventHandler NewExplorer;
        public event ADXHostObjects_EventHandler NewInspector;
        public event EventHandler Startup;

        /// <summary>
        /// Which events of Outlook's items and folders are handled besides the application's.
        /// </summary>
        public HandledOutlookEvents HandleEvents { get; set; }

        public class HandledOutlookEvents
        {
            /// <summary>
            /// The stand-in raises the application's events only, so there is nothing more to switch on.
            /// </summary>
            public HandledOutlookEvents(bool itemEvents, bool folderEvents, bool itemsEvents)
            {
            }
        }
    }
}
