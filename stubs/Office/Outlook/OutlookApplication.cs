// Stand-in for Microsoft Outlook's interop library (Microsoft.Office.Interop.Outlook): the application, its windows (explorers, inspectors), session and events.
using Microsoft.Office.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    public delegate void ApplicationEvents_11_StartupEventHandler();

    public delegate void ApplicationEvents_11_MAPILogonCompleteEventHandler();

    public delegate void ApplicationEvents_11_ItemSendEventHandler(object Item, ref bool Cancel);

    public delegate void ExplorersEvents_NewExplorerEventHandler(Explorer Explorer);

    public delegate void InspectorsEvents_NewInspectorEventHandler(Inspector Inspector);

    /// <summary>
    /// An explorer's Activate, Deactivate, Close, FolderSwitch or SelectionChange, with the explorer.
    /// </summary>
    public delegate void ExplorerEvents_10_EventHandler(Explorer Explorer);

    /// <summary>
    /// An inspector's Activate, Deactivate or Close, with the inspector.
    /// </summary>
    public delegate void InspectorEvents_10_EventHandler(Inspector Inspector);

    public interface _Application
    {
        Explorers Explorers { get; }

        Inspectors Inspectors { get; }

        LanguageSettings LanguageSettings { get; }

        NameSpace Session { get; }

        Explorer ActiveExplorer();

        Inspector ActiveInspector();

        /// <summary>
        /// The explorer or inspector activated last.
        /// </summary>
        dynamic ActiveWindow();

        /// <summary>
        /// A new, unsent item (a <see cref="MailItem"/>).
        /// </summary>
        dynamic CreateItem(OlItemType ItemType);

        NameSpace GetNamespace(string Type);

        void Quit();
    }

    /// <summary>
    /// Outlook's application events. Office raises the explorer and inspector events on each
    /// Explorer and Inspector; the stand-in raises them here, passing the window.
    /// </summary>
    public interface Application : _Application
    {
        event ApplicationEvents_11_StartupEventHandler Startup;

        event ApplicationEvents_11_MAPILogonCompleteEventHandler MAPILogonComplete;

        event ApplicationEvents_11_ItemSendEventHandler ItemSend;

        event ExplorersEvents_NewExplorerEventHandler NewExplorer;

        event ExplorerEvents_10_EventHandler ExplorerActivate;

        event ExplorerEvents_10_EventHandler ExplorerDeactivate;

        event ExplorerEvents_10_EventHandler ExplorerClose;

        event ExplorerEvents_10_EventHandler ExplorerFolderSwitch;

        event ExplorerEvents_10_EventHandler ExplorerSelectionChange;

        event InspectorsEvents_NewInspectorEventHandler NewInspector;

        event InspectorEvents_10_EventHandler InspectorActivate;

        event InspectorEvents_10_EventHandler InspectorDeactivate;

        event InspectorEvents_10_EventHandler InspectorClose;
    }

    public interface Explorers : IEnumerable
    {
        int Count { get; }
    }

    public interface Inspectors : IEnumerable
    {
        int Count { get; }
    }

    public interface Explorer
    {
        CommandBars CommandBars { get; }

        Selection Selection { get; }
    }

    public interface _Inspector
    {
        /// <summary>
        /// The item the inspector shows (a <see cref="MailItem"/>).
        /// </summary>
        dynamic CurrentItem { get; }
    }

    public interface Inspector : _Inspector
    {
        CommandBars CommandBars { get; }

        /// <summary>
        /// The Word document editing the item's body (a Microsoft.Office.Interop.Word.Document).
        /// </summary>
        dynamic WordEditor { get; }
    }

    public interface Selection : IEnumerable
    {
        int Count { get; }

        dynamic this[object Index] { get; }
    }

    /// <summary>
    /// Outlook: its open windows in the order they were activated (the last one is active), the
    /// session, and a record of what it was asked to show.
    /// </summary>
    [ProgId("Outlook.Application")]
    public class ApplicationClass : Application
    {
        private readonly List<object> _windows = new List<object>();
        private readonly LanguageSettings _languageSettings = new LanguageSettingsClass();
        private Word.Application _wordEditorHost;

        public ApplicationClass()
        {
            Session = new NameSpaceClass();
            OutlookProfile.Prepare(((NameSpaceClass)Session).DefaultAccount);
            Explorers = new OpenWindowsClass<ExplorerClass>(_windows);
            Inspectors = new OpenWindowsClass<InspectorClass>(_windows);
        }

        public event ApplicationEvents_11_StartupEventHandler Startup;

        public event ApplicationEvents_11_MAPILogonCompleteEventHandler MAPILogonComplete;

        public event ApplicationEvents_11_ItemSendEventHandler ItemSend;

        public event ExplorersEvents_NewExplorerEventHandler NewExplorer;

        public event ExplorerEvents_10_EventHandler ExplorerActivate;

        public event ExplorerEvents_10_EventHandler ExplorerDeactivate;

        public event ExplorerEvents_10_EventHandler ExplorerClose;

        public event ExplorerEvents_10_EventHandler ExplorerFolderSwitch;

        public event ExplorerEvents_10_EventHandler ExplorerSelectionChange;

        public event InspectorsEvents_NewInspectorEventHandler NewInspector;

        public event InspectorEvents_10_EventHandler InspectorActivate;

        public event InspectorEvents_10_EventHandler InspectorDeactivate;

        public event InspectorEvents_10_EventHandler InspectorClose;

        /// <summary>
        /// What Outlook was asked to show or do for a user: items displayed, quit.
        /// </summary>
        public List<string> Recorded { get; } = new List<string>();

        public Explorers Explorers { get; }

        public Inspectors Inspectors { get; }

        public LanguageSettings LanguageSettings => _languageSettings;

        public NameSpace Session { get; }

        /// <summary>
        /// The Word application that edits the bodies of the items in inspectors, created when
        /// first needed as COM would: by its ProgId.
        /// </summary>
        internal Word.Application WordEditorHost
        {
            get
            {
                if (_wordEditorHost == null)
                {
                    Type word = GetType().Assembly.GetTypes().First(t => t.GetCustomAttributes(typeof(ProgIdAttribute), false).OfType<ProgIdAttribute>().Any(p => p.Value == "Word.Application"));
                    _wordEditorHost = (Word.Application)Activator.CreateInstance(word);
                }

                return _wordEditorHost;
            }
        }

        public Explorer ActiveExplorer()
        {
            return _windows.OfType<ExplorerClass>().LastOrDefault();
        }

        public Inspector ActiveInspector()
        {
            return _windows.OfType<InspectorClass>().LastOrDefault();
        }

        public dynamic ActiveWindow()
        {
            return _windows.LastOrDefault();
        }

        /// <summary>
        /// A new mail, with the signature for new mails when one is set.
        /// </summary>
        public dynamic CreateItem(OlItemType ItemType)
        {
            MailItemClass mail = new MailItemClass(this);
            mail.InsertSignature(false);
            return mail;
        }

        public NameSpace GetNamespace(string Type)
        {
            return Session;
        }

        public void Quit()
        {
            Recorded.Add("Quit");

            while (_windows.Count > 0)
            {
                Close(_windows[_windows.Count - 1]);
            }
        }

        /// <summary>
        /// Finishes Outlook's start once the add-ins are loaded: opens the main explorer, then
        /// raises Startup and MAPILogonComplete. (Started without it, Outlook has no window, as when
        /// started by automation.)
        /// </summary>
        public void Start()
        {
            Show(new ExplorerClass(this));
            Startup?.Invoke();
            MAPILogonComplete?.Invoke();
        }

        /// <summary>
        /// Opens a window (raising NewExplorer or NewInspector) unless it is open, and activates it.
        /// </summary>
        internal void Show(object window)
        {
            if (!_windows.Contains(window))
            {
                _windows.Insert(0, window);

                if (window is ExplorerClass explorer)
                {
                    NewExplorer?.Invoke(explorer);
                }
                else
                {
                    NewInspector?.Invoke((Inspector)window);
                }
            }

            Activate(window);
        }

        internal void Activate(object window)
        {
            object previous = _windows.LastOrDefault();

            if (previous == window || !_windows.Contains(window))
            {
                return;
            }

            Raise(previous, ExplorerDeactivate, InspectorDeactivate);
            _windows.Remove(window);
            _windows.Add(window);
            (window as InspectorClass)?.Editor?.Activate();
            Raise(window, ExplorerActivate, InspectorActivate);
            UpdateCommandBars(window);
        }

        /// <summary>
        /// Closes an open window; the one activated before it becomes active.
        /// </summary>
        internal void Close(object window)
        {
            bool wasActive = window == _windows.LastOrDefault();

            if (!_windows.Remove(window))
            {
                return;
            }

            if (wasActive)
            {
                Raise(window, ExplorerDeactivate, InspectorDeactivate);
            }

            Raise(window, ExplorerClose, InspectorClose);

            if (wasActive && _windows.Count > 0)
            {
                Raise(_windows[_windows.Count - 1], ExplorerActivate, InspectorActivate);
            }
        }

        internal void OnFolderSwitch(ExplorerClass explorer)
        {
            ExplorerFolderSwitch?.Invoke(explorer);
            UpdateCommandBars(explorer);
        }

        internal void OnSelectionChange(ExplorerClass explorer)
        {
            ExplorerSelectionChange?.Invoke(explorer);
            UpdateCommandBars(explorer);
        }

        /// <summary>
        /// Raises ItemSend; true when no handler cancelled the send.
        /// </summary>
        internal bool OnItemSend(MailItemClass item)
        {
            bool cancel = false;
            ItemSend?.Invoke(item, ref cancel);
            return !cancel;
        }

        /// <summary>
        /// Tells the window's command bars that what they show may have changed.
        /// </summary>
        private static void UpdateCommandBars(object window)
        {
            ((CommandBarsClass)(window is ExplorerClass explorer ? explorer.CommandBars : ((InspectorClass)window).CommandBars)).RaiseUpdate();
        }

        private static void Raise(object window, ExplorerEvents_10_EventHandler explorerEvent, InspectorEvents_10_EventHandler inspectorEvent)
        {
            if (window is ExplorerClass explorer)
            {
                explorerEvent?.Invoke(explorer);
            }
            else if (window is InspectorClass inspector)
            {
                inspectorEvent?.Invoke(inspector);
            }
        }
    }

    /// <summary>
    /// The open explorers or inspectors (windows of type <typeparamref name="T"/>).
    /// </summary>
    public class OpenWindowsClass<T> : Explorers, Inspectors
    {
        private readonly List<object> _windows;

        internal OpenWindowsClass(List<object> windows)
        {
            _windows = windows;
        }

        public int Count => _windows.OfType<T>().Count();

        public IEnumerator GetEnumerator()
        {
            return _windows.OfType<T>().ToList().GetEnumerator();
        }
    }

    /// <summary>
    /// A window showing a folder's items, some of them selected.
    /// </summary>
    public class ExplorerClass : Explorer, Selection
    {
        private readonly ApplicationClass _application;
        private readonly List<object> _selection = new List<object>();
        private string _currentFolder = "Inbox";

        internal ExplorerClass(ApplicationClass application)
        {
            _application = application;
            CommandBars = new CommandBarsClass(application.Recorded);
        }

        public CommandBars CommandBars { get; }

        public Selection Selection => this;

        public int Count => _selection.Count;

        /// <summary>
        /// The name of the folder shown; changing it clears the selection and raises FolderSwitch.
        /// </summary>
        public string CurrentFolder
        {
            get
            {
                return _currentFolder;
            }

            set
            {
                _currentFolder = value;
                _selection.Clear();
                _application.OnFolderSwitch(this);
            }
        }

        public dynamic this[object Index] => _selection[Convert.ToInt32(Index) - 1];

        public void Activate()
        {
            _application.Activate(this);
        }

        public void AddToSelection(object Item)
        {
            _selection.Add(Item);
            _application.OnSelectionChange(this);
        }

        public void ClearSelection()
        {
            _selection.Clear();
            _application.OnSelectionChange(this);
        }

        public void Close()
        {
            _application.Close(this);
        }

        public IEnumerator GetEnumerator()
        {
            return _selection.ToList().GetEnumerator();
        }
    }

    /// <summary>
    /// The window of one item; its body is edited in a Word document, made when first asked for.
    /// </summary>
    public class InspectorClass : Inspector
    {
        private readonly ApplicationClass _application;
        private readonly MailItemClass _item;
        private Word.Document _wordEditor;

        internal InspectorClass(ApplicationClass application, MailItemClass item)
        {
            _application = application;
            _item = item;
            CommandBars = new CommandBarsClass(application.Recorded);
        }

        public CommandBars CommandBars { get; }

        public dynamic CurrentItem => _item;

        public dynamic WordEditor
        {
            get
            {
                if (_wordEditor == null)
                {
                    _wordEditor = _application.WordEditorHost.Documents.Add();
                    _item.WriteEditor();
                    _item.MarkSignature(_wordEditor);
                }

                return _wordEditor;
            }
        }

        /// <summary>
        /// The Word editor's document once it was made, else null.
        /// </summary>
        internal Word.Document Editor => _wordEditor;

        public void Activate()
        {
            _application.Activate(this);
        }

        public void Close()
        {
            _application.Close(this);
        }
    }

    public interface NameSpace
    {
        Accounts Accounts { get; }

        Recipient CurrentUser { get; }

        bool Offline { get; }

        Recipient CreateRecipient(string RecipientName);
    }

    public interface Accounts
    {
        int Count { get; }

        Account this[object Index] { get; }
    }

    public interface Account
    {
        string DisplayName { get; }

        string SmtpAddress { get; }
    }

    /// <summary>
    /// The MAPI session, online, with one mail account: the user's own (user name at this machine).
    /// </summary>
    public class NameSpaceClass : NameSpace, Accounts
    {
        private readonly List<AccountClass> _accounts = new List<AccountClass>();

        internal NameSpaceClass()
        {
            _accounts.Add(new AccountClass(Environment.UserName + "@localhost"));
        }

        public Accounts Accounts => this;

        public int Count => _accounts.Count;

        public Recipient CurrentUser => new RecipientClass(_accounts[0].SmtpAddress, OlMailRecipientType.olOriginator);

        public bool Offline => false;

        internal Account DefaultAccount => _accounts[0];

        public Account this[object Index]
        {
            get
            {
                return Index is string name ? _accounts.First(a => a.DisplayName == name) : _accounts[Convert.ToInt32(Index) - 1];
            }
        }

        public Recipient CreateRecipient(string RecipientName)
        {
            return new RecipientClass(RecipientName, OlMailRecipientType.olTo);
        }
    }

    public class AccountClass : Account
    {
        internal AccountClass(string smtpAddress)
        {
            SmtpAddress = smtpAddress;
        }

        public string DisplayName => SmtpAddress;

        public string SmtpAddress { get; }
    }
}
