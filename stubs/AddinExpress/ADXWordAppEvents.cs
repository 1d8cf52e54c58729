// Stand-in for the Add-in Express framework (AddinExpress.MSO): Word's application events.
using System;
using System.ComponentModel;
using Word = Microsoft.Office.Interop.Word;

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
            if (HostApplication is Word.Application application)
            {
                application.DocumentBeforeClose += (Word.Document document, ref bool cancel) =>
                    cancel = Raise(DocumentBeforeClose, new ADXHostObjectEventArgs(document, cancel));
                application.DocumentBeforePrint += (Word.Document document, ref bool cancel) =>
                    cancel = Raise(DocumentBeforePrint, new ADXHostObjectEventArgs(document, cancel));
                application.DocumentBeforeSave += (Word.Document document, ref bool saveAsUI, ref bool cancel) =>
                {
                    var e = new ADXWordDocumentBeforeSaveEventArgs(document, saveAsUI, cancel);
                    cancel = Raise(DocumentBeforeSave, e);
                    saveAsUI = e.SaveAsUI;
                };
                application.DocumentChange += () => Raise(DocumentChange);
                application.DocumentOpen += document => Raise(DocumentOpen, document);
                application.DocumentSync += (document, syncEventType) => Raise(DocumentSync, document, syncEventType);
                application.EPostageInsert += document => Raise(EPostageInsert, document);
                application.EPostageInsertEx += (Word.Document document, int deliveryAddrStart, int deliveryAddrEnd, int returnAddrStart, int returnAddrEnd, int width, int height, string printerName, string paperFeed, bool print, ref bool cancel) =>
                    cancel = Raise(EPostageInsertEx, new ADXWordEPostageInsertExEventArgs
                    {
                        Document = document,
                        DeliveryAddrStart = deliveryAddrStart,
                        DeliveryAddrEnd = deliveryAddrEnd,
                        ReturnAddrStart = returnAddrStart,
                        ReturnAddrEnd = returnAddrEnd,
                        Width = width,
                        Height = height,
                        PrinterName = printerName,
                        PaperFeed = paperFeed,
                        Print = print,
                        Cancel = cancel
                    });
                application.EPostagePropertyDialog += document => Raise(EPostagePropertyDialog, document);
                application.MailMergeAfterMerge += (document, result) => Raise(MailMergeAfterMerge, document, result);
                application.MailMergeAfterRecordMerge += document => Raise(MailMergeAfterRecordMerge, document);
                application.MailMergeBeforeMerge += (Word.Document document, int startRecord, int endRecord, ref bool cancel) =>
                    cancel = Raise(MailMergeBeforeMerge, new ADXWordMailMergeBeforeMergeEventArgs { Document = document, StartRecord = startRecord, EndRecord = endRecord, Cancel = cancel });
                application.MailMergeBeforeRecordMerge += (Word.Document document, ref bool cancel) => Raise(MailMergeBeforeRecordMerge, document);
                application.MailMergeDataSourceLoad += document => Raise(MailMergeDataSourceLoad, document);
                application.MailMergeDataSourceValidate += (Word.Document document, ref bool handled) =>
                    handled = Raise(MailMergeDataSourceValidate, document, handled);
                application.MailMergeDataSourceValidate2 += (Word.Document document, ref bool handled) =>
                    handled = Raise(MailMergeDataSourceValidate2, document, handled);
                application.MailMergeWizardSendToCustom += document => Raise(MailMergeWizardSendToCustom, document);
                application.MailMergeWizardStateChange += (Word.Document document, ref int fromState, ref int toState, ref bool handled) =>
                {
                    var e = new ADXWordMailMergeWizardStateChangeEventArgs { Document = document, FromState = fromState, ToState = toState, Handled = handled };
                    ADXAddinModule.Run(() => MailMergeWizardStateChange?.Invoke(this, e));
                    fromState = e.FromState;
                    toState = e.ToState;
                    handled = e.Handled;
                };
                application.NewDocument += document => Raise(NewDocument, document);
                application.ProtectedViewWindowActivate += window => Raise(ProtectedViewWindowActivate, window);
                application.ProtectedViewWindowBeforeClose += (Word.ProtectedViewWindow window, int closeReason, ref bool cancel) =>
                    cancel = Raise(ProtectedViewWindowBeforeClose, new ADXWordProtectedViewWindowBeforeCloseEventArgs(window, closeReason, cancel));
                application.ProtectedViewWindowBeforeEdit += (Word.ProtectedViewWindow window, ref bool cancel) =>
                    cancel = Raise(ProtectedViewWindowBeforeEdit, new ADXProtectedViewWindowEventArgs(window, cancel));
                application.ProtectedViewWindowDeactivate += window => Raise(ProtectedViewWindowDeactivate, window);
                application.ProtectedViewWindowOpen += window => Raise(ProtectedViewWindowOpen, window);
                application.ProtectedViewWindowSize += window => Raise(ProtectedViewWindowSize, window);
                application.Quit += () => Raise(Quit);
                application.WindowActivate += (document, window) => Raise(WindowActivate, document, window);
                application.WindowBeforeDoubleClick += (Word.Selection selection, ref bool cancel) =>
                    cancel = Raise(WindowBeforeDoubleClick, new ADXHostObjectEventArgs(selection, cancel));
                application.WindowBeforeRightClick += (Word.Selection selection, ref bool cancel) =>
                    cancel = Raise(WindowBeforeRightClick, new ADXHostObjectEventArgs(selection, cancel));
                application.WindowDeactivate += (document, window) => Raise(WindowDeactivate, document, window);
                application.WindowSelectionChange += selection => Raise(WindowSelectionChange, selection);
                application.WindowSize += (document, window) => Raise(WindowSize, document, window);
                application.XMLSelectionChange += (Word.Selection selection, Word.XMLNode oldNode, Word.XMLNode newNode, ref int reason) =>
                {
                    var e = new ADXWordXMLSelectionChangeEventArgs { Selection = selection, OldXMLNode = oldNode, NewXMLNode = newNode, Reason = reason };
                    ADXAddinModule.Run(() => XMLSelectionChange?.Invoke(this, e));
                    reason = (int)e.Reason;
                };
                application.XMLValidationError += node => Raise(XMLValidationError, node);
            }
        }

        private bool Raise(EventHandler<ADXWordMailMergeDataSourceValidateEventArgs> handler, object document, bool success)
        {
            var e = new ADXWordMailMergeDataSourceValidateEventArgs { HostObject = document, Success = success };
            ADXAddinModule.Run(() => handler?.Invoke(this, e));
            return e.Success;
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
        public event ADXHostObject_EventHandler MailMergeBeforeRecordMerge;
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
