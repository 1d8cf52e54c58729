// Stand-in for the Add-in Express framework (AddinExpress.MSO): Outlook's application events.
using System;
using System.ComponentModel;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace AddinExpress.MSO
{
    /// <summary>
    /// Raises the events of the Outlook application the current module is connected to.
    /// </summary>
    public class ADXOutlookAppEvents : ADXAppEvents
    {
        /// <summary>
        /// Inspector events pass the inspector and the item it shows; CommandBarsUpdate is raised
        /// for the command bars of every explorer and inspector.
        /// </summary>
        public ADXOutlookAppEvents(IContainer container) : base(container)
        {
            if (HostApplication is Outlook.Application application)
            {
                application.Startup += () => Raise(Startup);
                application.MAPILogonComplete += () => Raise(MAPILogonComplete);
                application.ItemSend += (object item, ref bool cancel) => cancel = Raise(ItemSend, new ADXHostObjectEventArgs(item, cancel));
                application.NewExplorer += explorer =>
                {
                    explorer.CommandBars.OnUpdate += () => Raise(CommandBarsUpdate);
                    Raise(NewExplorer, explorer);
                };
                application.ExplorerActivate += explorer => Raise(ExplorerActivate, explorer);
                application.ExplorerDeactivate += explorer => Raise(ExplorerDeactivate, explorer);
                application.ExplorerClose += explorer => Raise(ExplorerClose, explorer);
                application.ExplorerFolderSwitch += explorer => Raise(ExplorerFolderSwitch, explorer);
                application.ExplorerSelectionChange += explorer => Raise(ExplorerSelectionChange, explorer);
                application.NewInspector += inspector =>
                {
                    inspector.CommandBars.OnUpdate += () => Raise(CommandBarsUpdate);
                    Raise(NewInspector, inspector, (object)inspector.CurrentItem);
                };
                application.InspectorActivate += inspector => Raise(InspectorActivate, inspector, (object)inspector.CurrentItem);
                application.InspectorDeactivate += inspector => Raise(InspectorDeactivate, inspector, (object)inspector.CurrentItem);
                application.InspectorClose += inspector => Raise(InspectorClose, inspector, (object)inspector.CurrentItem);
                foreach (Outlook.Explorer explorer in application.Explorers)
                {
                    explorer.CommandBars.OnUpdate += () => Raise(CommandBarsUpdate);
                }
            }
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
