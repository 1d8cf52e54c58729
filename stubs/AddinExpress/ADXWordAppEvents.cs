// Stand-in for the Add-in Express framework (AddinExpress.MSO): Word's application events.
using System;
using System.ComponentModel;

namespace AddinExpress.MSO
{
    public class ADXWordDocumentBeforeSaveEventArgs : ADXHostObjectEventArgs
    {
        public ADXWordDocumentBeforeSaveEventArgs(object hostObject, bool saveAsUI, bool cancel) : base(hostObject, cancel)
        {
            SaveAsUI = saveAsUI;
        }

        public bool SaveAsUI { get; set; }
    }

    public class ADXWordEPostageInsertExEventArgs : ADXCancelEventArgs
    {
        public object Document { get; set; }
        public object DeliveryAddrStart { get; set; }
        public object DeliveryAddrEnd { get; set; }
        public object ReturnAddrStart { get; set; }
        public object ReturnAddrEnd { get; set; }
        public object Width { get; set; }
        public object Height { get; set; }
        public object PrinterName { get; set; }
        public object PaperFeed { get; set; }
        public object Print { get; set; }
    }

    public class ADXWordMailMergeBeforeMergeEventArgs : ADXCancelEventArgs
    {
        public object Document { get; set; }
        public object StartRecord { get; set; }
        public object EndRecord { get; set; }
    }

    public class ADXWordMailMergeDataSourceValidateEventArgs : EventArgs
    {
        public object HostObject { get; set; }
        public bool Success { get; set; }
    }

    public class ADXWordMailMergeWizardStateChangeEventArgs : EventArgs
    {
        public object Document { get; set; }
        public int FromState { get; set; }
        public int ToState { get; set; }
        public bool Handled { get; set; }
    }

    public class ADXWordProtectedViewWindowBeforeCloseEventArgs : ADXProtectedViewWindowEventArgs
    {
        public ADXWordProtectedViewWindowBeforeCloseEventArgs(object protectedViewWindow, object closeReason, bool cancel) : base(protectedViewWindow, cancel)
        {
            CloseReason = closeReason;
        }

        public object CloseReason { get; }
    }

    public class ADXWordXMLSelectionChangeEventArgs : EventArgs
    {
        public object Selection { get; set; }
        public object OldXMLNode { get; set; }
        public object NewXMLNode { get; set; }
        public long Reason { get; set; }
    }

    /// <summary>
    /// Raises the events of the Word application the current module is connected to.
    /// </summary>
    public class ADXWordAppEvents : ADXAppEvents
    {
        public ADXWordAppEvents(IContainer container) : base(container)
        {
        }

        public event EventHandler<ADXHostObjectEventArgs> DocumentBeforeClose;
        public event EventHandler<ADXHostObjectEventArgs> DocumentBeforePrint;
        public event EventHandler<ADXWordDocumentBeforeSaveEventArgs> DocumentBeforeSave;
        public event EventHandler DocumentChange;
        public event ADXHostObject_EventHandler DocumentOpen;
        public event ADXHostObjects_EventHandler DocumentSync;
        public event ADXHostObject_EventHandler EPostageInsert;
        public event EventHandler<ADXWordEPostageInsertExEventArgs> EPostageInsertEx;
        public event ADXHostObject_EventHandler EPostagePropertyDialog;
        public event ADXHostObjects_EventHandler MailMergeAfterMerge;
        public event ADXHostObject_EventHandler MailMergeAfterRecordMerge;
        public event EventHandler<ADXWordMailMergeBeforeMergeEventArgs> MailMergeBeforeMerge;
        public event ADXHostObject_EventHandler MailMergeDataSourceLoad;
        public event EventHandler<ADXWordMailMergeDataSourceValidateEventArgs> MailMergeDataSourceValidate;
        public event EventHandler<ADXWordMailMergeDataSourceValidateEventArgs> MailMergeDataSourceValidate2;
        public event ADXHostObject_EventHandler MailMergeWizardSendToCustom;
        public event EventHandler<ADXWordMailMergeWizardStateChangeEventArgs> MailMergeWizardStateChange;
        public event ADXHostObject_EventHandler NewDocument;
        public event ADXHostObject_EventHandler ProtectedViewWindowActivate;
        public event EventHandler<ADXWordProtectedViewWindowBeforeCloseEventArgs> ProtectedViewWindowBeforeClose;
        public event EventHandler<ADXProtectedViewWindowEventArgs> ProtectedViewWindowBeforeEdit;
        public event ADXHostObject_EventHandler ProtectedViewWindowDeactivate;
        public event ADXHostObject_EventHandler ProtectedViewWindowOpen;
        public event ADXHostObject_EventHandler ProtectedViewWindowSize;
        public event EventHandler Quit;
        public event ADXHostObjects_EventHandler WindowActivate;
        public event EventHandler<ADXHostObjectEventArgs> WindowBeforeDoubleClick;
        public event EventHandler<ADXHostObjectEventArgs> WindowBeforeRightClick;
        public event ADXHostObjects_EventHandler WindowDeactivate;
        public event ADXHostObject_EventHandler WindowSelectionChange;
        public event ADXHostObjects_EventHandler WindowSize;
        public event EventHandler<ADXWordXMLSelectionChangeEventArgs> XMLSelectionChange;
        public event ADXHostObject_EventHandler XMLValidationError;
    }
}
