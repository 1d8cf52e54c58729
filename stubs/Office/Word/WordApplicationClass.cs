// Stand-in for Microsoft Word's interop library (Microsoft.Office.Interop.Word): the application, its documents, windows, dialogs, add-ins and templates.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>
    /// Word with no user: what would need one (printing, dialogs, prompts, macros) is added to
    /// Recorded and answered as nobody answering would.
    /// </summary>
    [ProgId("Word.Application")]
    public class ApplicationClass : Application
    {
        private readonly CommandBarsClass _commandBars;
        private string _activePrinter;
        private int _lastDocument;

        public ApplicationClass()
        {
            _commandBars = new CommandBarsClass(Recorded);
            Func<bool> hasDocument = () => ActiveDoc != null;
            Func<bool> canPaste = () => ActiveDoc != null && Clipboard.HasContent();
            _commandBars.Register("Copy", () => ActiveDoc.Window.SelectionObject.Copy(), hasDocument);
            _commandBars.Register("Paste", () => ActiveDoc.Window.SelectionObject.Paste(), canPaste);
            _commandBars.Register("PasteSourceFormatting", () => ActiveDoc.Window.SelectionObject.Paste(), canPaste);
            _commandBars.Register("FileSave", () => ActiveDoc.Save(), hasDocument);
            _commandBars.Register("FilePrint", () => new DialogClass(this, WdWordDialog.wdDialogFilePrint).Show(), hasDocument);
            _commandBars.Register("FilePrintQuick", () => ActiveDoc.PrintOut(), hasDocument);
            _commandBars.Register("SelectAll", () => ActiveDoc.Window.SelectionObject.SetRange(0, ActiveDoc.Range.End), hasDocument);
        }

        /// <summary>
        /// What was asked of the user or the printer, and the macros run, in order.
        /// </summary>
        public List<string> Recorded { get; } = new List<string>();

        internal List<DocumentClass> DocumentList { get; } = new List<DocumentClass>();
        internal List<AddInClass> AddInList { get; } = new List<AddInClass>();
        internal DocumentClass ActiveDoc { get; private set; }
        internal WordClipboard Clipboard { get; } = new WordClipboard();

        #region Events

        public event ApplicationEvents4_DocumentBeforeCloseEventHandler DocumentBeforeClose;
        public event ApplicationEvents4_DocumentBeforePrintEventHandler DocumentBeforePrint;
        public event ApplicationEvents4_DocumentBeforeSaveEventHandler DocumentBeforeSave;
        public event ApplicationEvents4_DocumentChangeEventHandler DocumentChange;
        public event ApplicationEvents4_DocumentOpenEventHandler DocumentOpen;
        /// <summary>
        /// This class never raises DocumentSync or any event declared below it, except NewDocument,
        /// Quit, WindowActivate, WindowDeactivate and WindowSelectionChange. Word itself raises
        /// these for mail merge, protected view, double and right clicks, resizing and XML events.
        /// </summary>
        public event ApplicationEvents4_DocumentSyncEventHandler DocumentSync;
        public event ApplicationEvents4_EPostageInsertEventHandler EPostageInsert;
        public event ApplicationEvents4_EPostageInsertExEventHandler EPostageInsertEx;
        public event ApplicationEvents4_EPostagePropertyDialogEventHandler EPostagePropertyDialog;
        public event ApplicationEvents4_MailMergeAfterMergeEventHandler MailMergeAfterMerge;
        public event ApplicationEvents4_MailMergeAfterRecordMergeEventHandler MailMergeAfterRecordMerge;
        public event ApplicationEvents4_MailMergeBeforeMergeEventHandler MailMergeBeforeMerge;
        public event ApplicationEvents4_MailMergeBeforeRecordMergeEventHandler MailMergeBeforeRecordMerge;
        public event ApplicationEvents4_MailMergeDataSourceLoadEventHandler MailMergeDataSourceLoad;
        public event ApplicationEvents4_MailMergeDataSourceValidateEventHandler MailMergeDataSourceValidate;
        public event ApplicationEvents4_MailMergeDataSourceValidate2EventHandler MailMergeDataSourceValidate2;
        public event ApplicationEvents4_MailMergeWizardSendToCustomEventHandler MailMergeWizardSendToCustom;
        public event ApplicationEvents4_MailMergeWizardStateChangeEventHandler MailMergeWizardStateChange;
        public event ApplicationEvents4_NewDocumentEventHandler NewDocument;
        public event ApplicationEvents4_ProtectedViewWindowActivateEventHandler ProtectedViewWindowActivate;
        public event ApplicationEvents4_ProtectedViewWindowBeforeCloseEventHandler ProtectedViewWindowBeforeClose;
        public event ApplicationEvents4_ProtectedViewWindowBeforeEditEventHandler ProtectedViewWindowBeforeEdit;
        public event ApplicationEvents4_ProtectedViewWindowDeactivateEventHandler ProtectedViewWindowDeactivate;
        public event ApplicationEvents4_ProtectedViewWindowOpenEventHandler ProtectedViewWindowOpen;
        public event ApplicationEvents4_ProtectedViewWindowSizeEventHandler ProtectedViewWindowSize;
        public event ApplicationEvents4_QuitEventHandler Quit;
        public event ApplicationEvents4_WindowActivateEventHandler WindowActivate;
        public event ApplicationEvents4_WindowBeforeDoubleClickEventHandler WindowBeforeDoubleClick;
        public event ApplicationEvents4_WindowBeforeRightClickEventHandler WindowBeforeRightClick;
        public event ApplicationEvents4_WindowDeactivateEventHandler WindowDeactivate;
        public event ApplicationEvents4_WindowSelectionChangeEventHandler WindowSelectionChange;
        public event ApplicationEvents4_WindowSizeEventHandler WindowSize;
        public event ApplicationEvents4_XMLSelectionChangeEventHandler XMLSelectionChange;
        public event ApplicationEvents4_XMLValidationErrorEventHandler XMLValidationError;

        #endregion

        public Application Application => this;
        public Document ActiveDocument => ActiveDoc ?? throw new COMException("This command is not available because no document is open.");
        public ProtectedViewWindow ActiveProtectedViewWindow => null;
        public Window ActiveWindow => ((DocumentClass)ActiveDocument).Window;
        public AddIns AddIns => new AddInsClass(this);
        public CommandBars CommandBars => _commandBars;
        public Dialogs Dialogs => new DialogsClass(this);
        public WdAlertLevel DisplayAlerts { get; set; } = (WdAlertLevel)(-1);
        public Documents Documents => new DocumentsClass(this);
        public FileDialogs FileDialog => new FileDialogsClass(Recorded);
        public LanguageSettings LanguageSettings { get; } = new LanguageSettingsClass();
        public Options Options { get; } = new OptionsClass();
        public bool ScreenUpdating { get; set; } = true;
        public Selection Selection => ((DocumentClass)ActiveDocument).Window.SelectionObject;
        public SystemInfo System { get; } = new SystemInfoClass();
        public Templates Templates => new TemplatesClass(this);
        public UndoRecord UndoRecord { get; } = new UndoRecordClass();
        public bool Visible { get; set; } = true;

        /// <summary>
        /// The default printer of this machine unless set.
        /// </summary>
        public string ActivePrinter
        {
            get
            {
                // The getter returns the bare printer name, or an empty string when none can be
                // read. Word's own value also names the port, as in "name on port". The setter
                // only stores the string and changes no printer.
                if (_activePrinter == null)
                {
                    try
                    {
                        _activePrinter = new PrinterSettings().PrinterName ?? string.Empty;
                    }
                    catch (Exception)
                    {
                        _activePrinter = string.Empty;
                    }
                }
                return _activePrinter;
            }
            set { _activePrinter = value; }
        }

        public void OnTime(ref object When, string Name, ref object Tolerance)
        {
            // Word would run the named macro at the given time. Here the request is only recorded,
            // and no macro ever runs.
            Recorded.Add("OnTime " + Name + " at " + When);
        }

        public float PointsToInches(float Points)
        {
            return Points / 72;
        }

        /// <summary>
        /// Closes the documents as asked (by default a prompt nobody answers, so without saving)
        /// and ends, unless a DocumentBeforeClose handler keeps a document open.
        /// </summary>
        void _Application.Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
            foreach (var document in DocumentList.ToList())
            {
                document.Close(ref SaveChanges, ref OriginalFormat, ref RouteDocument);
            }
            if (DocumentList.Count > 0)
            {
                return;
            }
            Recorded.Add("Quit");
            Quit?.Invoke();
            Visible = false;
        }

        /// <summary>
        /// The stand-in runs no macros: the call is recorded and returns nothing.
        /// </summary>
        public object Run(string MacroName, ref object varg1, ref object varg2, ref object varg3, ref object varg4, ref object varg5, ref object varg6, ref object varg7, ref object varg8, ref object varg9, ref object varg10, ref object varg11, ref object varg12, ref object varg13, ref object varg14, ref object varg15, ref object varg16, ref object varg17, ref object varg18, ref object varg19, ref object varg20, ref object varg21, ref object varg22, ref object varg23, ref object varg24, ref object varg25, ref object varg26, ref object varg27, ref object varg28, ref object varg29, ref object varg30)
        {
            var arguments = new[] { varg1, varg2, varg3, varg4, varg5, varg6, varg7, varg8, varg9, varg10, varg11, varg12, varg13, varg14, varg15, varg16, varg17, varg18, varg19, varg20, varg21, varg22, varg23, varg24, varg25, varg26, varg27, varg28, varg29, varg30 };
            Recorded.Add("Run " + MacroName + "(" + string.Join(", ", arguments.Where(RangeClass.IsGiven)) + ")");
            return null;
        }

        #region Model

        internal DocumentClass CreateDocument(bool visible)
        {
            return new DocumentClass(this, "Document" + ++_lastDocument, visible);
        }

        internal void Added(DocumentClass document, bool opened)
        {
            DocumentList.Add(document);
            if (opened)
            {
                DocumentOpen?.Invoke(document);
            }
            else
            {
                NewDocument?.Invoke(document);
            }
            if (document.Visible)
            {
                Activate(document);
            }
        }

        internal void Activate(DocumentClass document)
        {
            if (ActiveDoc == document)
            {
                return;
            }
            var previous = ActiveDoc;
            ActiveDoc = document;
            if (previous != null)
            {
                WindowDeactivate?.Invoke(previous, previous.Window);
            }
            WindowActivate?.Invoke(document, document.Window);
            DocumentChange?.Invoke();
        }

        internal void Remove(DocumentClass document)
        {
            DocumentList.Remove(document);
            document.Closed = true;
            if (ActiveDoc != document)
            {
                return;
            }
            ActiveDoc = DocumentList.LastOrDefault(d => d.Visible);
            if (ActiveDoc != null)
            {
                WindowActivate?.Invoke(ActiveDoc, ActiveDoc.Window);
            }
            DocumentChange?.Invoke();
        }

        internal bool OnBeforeClose(DocumentClass document)
        {
            var cancel = false;
            DocumentBeforeClose?.Invoke(document, ref cancel);
            return cancel;
        }

        internal bool OnBeforeSave(DocumentClass document, bool saveAsUI)
        {
            var cancel = false;
            DocumentBeforeSave?.Invoke(document, ref saveAsUI, ref cancel);
            return cancel;
        }

        internal bool OnBeforePrint(DocumentClass document)
        {
            var cancel = false;
            DocumentBeforePrint?.Invoke(document, ref cancel);
            return cancel;
        }

        internal void OnSelectionChange(SelectionClass selection)
        {
            WindowSelectionChange?.Invoke(selection);
        }

        internal TemplateClass TemplateFor(string fullName)
        {
            return new TemplateClass(this, string.IsNullOrEmpty(fullName) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Microsoft", "Templates", "Normal.dotm") : fullName);
        }

        #endregion
    }

    public class DocumentsClass : Documents
    {
        private readonly ApplicationClass _application;

        internal DocumentsClass(ApplicationClass application)
        {
            _application = application;
        }

        public int Count => _application.DocumentList.Count;

        /// <summary>
        /// A new document, a copy of Template's content when one is given.
        /// </summary>
        public Document Add(ref object Template, ref object NewTemplate, ref object DocumentType, ref object Visible)
        {
            // NewTemplate and DocumentType are ignored, so the result is always an ordinary
            // document; Word makes a template when NewTemplate is true.
            var document = _application.CreateDocument(!RangeClass.IsGiven(Visible) || Convert.ToBoolean(Visible));
            var template = RangeClass.IsGiven(Template) ? Convert.ToString(Template) : string.Empty;
            if (template.Length > 0)
            {
                WordDocumentFile.Load(document, Path.GetFullPath(template), true);
                document.AttachedTemplate = Path.GetFullPath(template);
            }
            _application.Added(document, false);
            return document;
        }

        /// <summary>
        /// Opens a file of the stand-in's format (any other file opens as plain text); a document
        /// already open is activated instead.
        /// </summary>
        public Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly, ref object AddToRecentFiles, ref object PasswordDocument, ref object PasswordTemplate, ref object Revert, ref object WritePasswordDocument, ref object WritePasswordTemplate, ref object Format, ref object Encoding, ref object Visible, ref object OpenAndRepair, ref object DocumentDirection, ref object NoEncodingDialog, ref object XMLTransform)
        {
            var fullName = Path.GetFullPath(Convert.ToString(FileName));
            var open = _application.DocumentList.FirstOrDefault(d => string.Equals(d.FullName, fullName, StringComparison.OrdinalIgnoreCase));
            // An open document is always activated and returned as it is. Revert and all other
            // arguments are ignored on this path, whereas in Word a true Revert discards unsaved
            // changes and reopens the file.
            if (open != null)
            {
                open.Activate();
                return open;
            }
            if (!File.Exists(fullName))
            {
                throw new COMException("Sorry, we couldn't find your file. " + fullName);
            }
            var document = new DocumentClass(_application, fullName, !RangeClass.IsGiven(Visible) || Convert.ToBoolean(Visible));
            WordDocumentFile.Load(document, fullName, false);
            document.ReadOnly = RangeClass.IsGiven(ReadOnly) && Convert.ToBoolean(ReadOnly);
            _application.Added(document, true);
            return document;
        }

        public IEnumerator GetEnumerator()
        {
            return _application.DocumentList.ToList().GetEnumerator();
        }
    }

    /// <summary>
    /// A document's one window, with its selection and view.
    /// </summary>
    public class WindowClass : Window, View, Zoom
    {
        private readonly DocumentClass _document;
        private WdSeekView _seekView;

        internal WindowClass(DocumentClass document)
        {
            _document = document;
            Caption = document.Name;
            SelectionObject = new SelectionClass(document.Main);
        }

        internal SelectionClass SelectionObject { get; }
        internal WindowClass ViewObject => this;

        public string Caption { get; set; }
        public Document Document => _document;
        public Selection Selection => SelectionObject;
        public View View => this;
        public bool ShowFieldCodes { get; set; }
        public WdViewType Type { get; set; } = WdViewType.wdPrintView;
        public Zoom Zoom => this;
        public int Percentage { get; set; } = 100;

        /// <summary>
        /// The window handle the host gives the document's window (0 while it has none).
        /// </summary>
        public int hWnd { get; set; }

        /// <summary>
        /// Seeking a header or footer (1-3 headers, 4-6 footers: primary, first page, even pages)
        /// moves the selection into it, seeking 0 back to the main text.
        /// </summary>
        public WdSeekView SeekView
        {
            get { return _seekView; }
            set
            {
                var seek = (int)value;
                var story = _document.Main;
                // Values above 6, such as footnotes, endnotes or the current page's header or
                // footer, put the selection in the main text here, although SeekView still reports
                // the value that was set.
                if (seek >= 1 && seek <= 6)
                {
                    var section = SelectionObject.SectionsIn().First();
                    var headersFooters = (HeadersFootersClass)(seek <= 3 ? section.Headers : section.Footers);
                    story = headersFooters.Get((WdHeaderFooterIndex)((seek - 1) % 3 + 1)).Story();
                }
                _seekView = value;
                SelectionObject.Show(story, 0, 0, null);
            }
        }

        /// <summary>
        /// Empty body: nothing is scrolled, unlike Word, which scrolls the window to show the given
        /// object.
        /// </summary>
        public void ScrollIntoView(object obj, ref object Start)
        {
        }
    }

    public class DialogsClass : Dialogs
    {
        private readonly ApplicationClass _application;

        internal DialogsClass(ApplicationClass application)
        {
            _application = application;
        }

        public Dialog this[WdWordDialog Index] => new DialogClass(_application, Index);
    }

    /// <summary>
    /// A built-in dialog nobody answers: Show and Display return 0 (cancelled); Execute applies
    /// its settings, which for the print dialog prints the active document.
    /// </summary>
    public class DialogClass : Dialog
    {
        private readonly ApplicationClass _application;
        private readonly WdWordDialog _type;

        internal DialogClass(ApplicationClass application, WdWordDialog type)
        {
            _application = application;
            _type = type;
        }

        public int Display(ref object TimeOut)
        {
            _application.Recorded.Add("Dialog.Display " + _type + ": not answered");
            return 0;
        }

        public int Show(ref object TimeOut)
        {
            _application.Recorded.Add("Dialog.Show " + _type + ": not answered");
            return 0;
        }

        public int Show()
        {
            object missing = System.Reflection.Missing.Value;
            // Passing Missing.Value gives the same answer as Show with a timeout: 0, recorded as
            // not answered.
            return Show(ref missing);
        }

        public void Execute()
        {
            _application.Recorded.Add("Dialog.Execute " + _type);
            if (_type == WdWordDialog.wdDialogFilePrint)
            {
                _application.ActiveDocument.PrintOut();
            }
        }
    }

    public class FileDialogsClass : FileDialogs
    {
        private readonly IList<string> _recorded;

        internal FileDialogsClass(IList<string> recorded)
        {
            _recorded = recorded;
        }

        public FileDialog this[MsoFileDialogType FileDialogType] => new FileDialogClass(FileDialogType, _recorded);
    }

    public class OptionsClass : Options
    {
        public bool SmartCutPaste { get; set; } = true;
    }

    public class SystemInfoClass : SystemInfo
    {
        public WdCursorType Cursor { get; set; } = WdCursorType.wdCursorNormal;
    }

    public class UndoRecordClass : UndoRecord
    {
        public string CustomRecordName { get; private set; } = string.Empty;
        public bool IsRecordingCustomRecord { get; private set; }

        public void StartCustomRecord(string Name)
        {
            CustomRecordName = Name ?? string.Empty;
            IsRecordingCustomRecord = true;
        }

        public void EndCustomRecord()
        {
            IsRecordingCustomRecord = false;
        }
    }

    public class AddInsClass : AddIns
    {
        private readonly ApplicationClass _application;

        internal AddInsClass(ApplicationClass application)
        {
            _application = application;
        }

        /// <summary>
        /// Adds (by default installs) a template add-in; one already in the list is installed again.
        /// </summary>
        public AddIn Add(string FileName, ref object Install)
        {
            var fullName = Path.GetFullPath(FileName);
            if (!File.Exists(fullName))
            {
                throw new COMException("The add-in " + fullName + " cannot be found.");
            }
            var addIn = _application.AddInList.FirstOrDefault(a => string.Equals(a.FullName, fullName, StringComparison.OrdinalIgnoreCase));
            if (addIn == null)
            {
                addIn = new AddInClass(_application, fullName);
                _application.AddInList.Add(addIn);
            }
            addIn.Installed = !RangeClass.IsGiven(Install) || Convert.ToBoolean(Install);
            return addIn;
        }

        public IEnumerator GetEnumerator()
        {
            return _application.AddInList.ToList().GetEnumerator();
        }
    }

    public class AddInClass : AddIn
    {
        private readonly ApplicationClass _application;

        internal AddInClass(ApplicationClass application, string fullName)
        {
            _application = application;
            FullName = fullName;
        }

        internal string FullName { get; }

        public bool Installed { get; set; }
        public string Name => System.IO.Path.GetFileName(FullName);
        public string Path => System.IO.Path.GetDirectoryName(FullName);

        public void Delete()
        {
            _application.AddInList.Remove(this);
        }
    }

    /// <summary>
    /// The normal template, the installed add-ins and the templates the open documents are attached to.
    /// </summary>
    public class TemplatesClass : Templates
    {
        private readonly List<TemplateClass> _templates;

        internal TemplatesClass(ApplicationClass application)
        {
            var names = new[] { string.Empty }
                .Concat(application.AddInList.Where(a => a.Installed).Select(a => a.FullName))
                .Concat(application.DocumentList.Select(d => ((TemplateClass)d.AttachedTemplate).FullName));
            _templates = names.Select(application.TemplateFor).GroupBy(t => t.FullName, StringComparer.OrdinalIgnoreCase).Select(g => g.First()).ToList();
        }

        public IEnumerator GetEnumerator()
        {
            return _templates.GetEnumerator();
        }
    }

    /// <summary>
    /// A template file; its custom properties are read from it when it is of the stand-in's format.
    /// </summary>
    public class TemplateClass : Template
    {
        private readonly ApplicationClass _application;
        private DocumentProperties _properties;

        internal TemplateClass(ApplicationClass application, string fullName)
        {
            _application = application;
            FullName = fullName;
        }

        internal string FullName { get; }

        public string Name => System.IO.Path.GetFileName(FullName);
        public string Path => System.IO.Path.GetDirectoryName(FullName);

        public DocumentProperties CustomDocumentProperties
        {
            get
            {
                if (_properties == null)
                {
                    var document = new DocumentClass(_application, string.Empty, false);
                    if (File.Exists(FullName))
                    {
                        WordDocumentFile.Load(document, FullName, true);
                    }
                    _properties = document.CustomDocumentProperties;
                }
                return _properties;
            }
        }
    }
}
