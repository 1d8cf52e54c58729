// Stand-in for Microsoft Excel's interop library (Microsoft.Office.Interop.Excel): the application, its workbooks, add-ins and events.
using Microsoft.Office.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    public delegate void AppEvents_SheetActivateEventHandler(object Sh);

    public delegate void AppEvents_WindowActivateEventHandler(Workbook Wb, Window Wn);

    public delegate void AppEvents_WindowDeactivateEventHandler(Workbook Wb, Window Wn);

    public interface _Application
    {
        Window ActiveWindow { get; }

        Workbook ActiveWorkbook { get; }

        AddIns AddIns { get; }

        CommandBars CommandBars { get; }

        bool DisplayAlerts { get; set; }

        bool Interactive { get; set; }

        LanguageSettings LanguageSettings { get; }

        Workbooks Workbooks { get; }

        FileDialogs FileDialog { get; }

        void Quit();

        object Run(object Macro, params object[] Args);
    }

    public interface Application : _Application
    {
        event AppEvents_SheetActivateEventHandler SheetActivate;

        event AppEvents_WindowActivateEventHandler WindowActivate;

        event AppEvents_WindowDeactivateEventHandler WindowDeactivate;
    }

    public interface Workbooks : IEnumerable
    {
        /// <summary>
        /// Creates a workbook, blank or from a template file of the stand-in's format.
        /// </summary>
        Workbook Add(object Template = null);

        Workbook Open(string Filename);
    }

    public interface AddIn
    {
        bool Installed { get; set; }

        string Name { get; }

        string Path { get; }
    }

    public interface AddIns : IEnumerable
    {
        AddIn Add(string Filename, object CopyFile = null);
    }

    /// <summary>
    /// The Excel application: open workbooks (the last one activated is active), add-ins, and a
    /// record of the macros and dialogs it was asked for.
    /// </summary>
    [ProgId("Excel.Application")]
    public class ApplicationClass : Application
    {
        private readonly WorkbooksClass _workbooks;
        private readonly AddInsClass _addIns = new AddInsClass();
        private readonly CommandBars _commandBars;
        private readonly LanguageSettings _languageSettings = new LanguageSettingsClass();

        public ApplicationClass()
        {
            _workbooks = new WorkbooksClass(this);
            _commandBars = new CommandBarsClass(Recorded);
        }

        public event AppEvents_SheetActivateEventHandler SheetActivate;

        public event AppEvents_WindowActivateEventHandler WindowActivate;

        public event AppEvents_WindowDeactivateEventHandler WindowDeactivate;

        /// <summary>
        /// What the application was asked to do that needs a user or another program: macros run,
        /// dialogs shown, exports, quit.
        /// </summary>
        public List<string> Recorded { get; } = new List<string>();

        public Window ActiveWindow => _workbooks.Active?.Window;

        public Workbook ActiveWorkbook => _workbooks.Active;

        public AddIns AddIns => _addIns;

        public CommandBars CommandBars => _commandBars;

        public bool DisplayAlerts { get; set; } = true;

        public bool Interactive { get; set; } = true;

        public LanguageSettings LanguageSettings => _languageSettings;

        public Workbooks Workbooks => _workbooks;

        public FileDialogs FileDialog => new FileDialogsClass(Recorded);

        /// <summary>
        /// Excel ends its process and, with DisplayAlerts on, asks about unsaved changes; this stub
        /// records the call and closes each workbook without saving, the active one first, so every
        /// close raises the window events.
        /// </summary>
        public void Quit()
        {
            Recorded.Add("Quit");
            _workbooks.CloseAll();
        }

        /// <summary>
        /// Excel runs the named macro and returns its result; this stub only records the name and
        /// the arguments that were given, and it always returns null.
        /// </summary>
        public object Run(object Macro, params object[] Args)
        {
            Recorded.Add("Run " + Macro + "(" + string.Join(", ", Args.Where(a => a != null && a != Type.Missing)) + ")");
            return null;
        }

        internal void OnSheetActivate(WorksheetClass sheet)
        {
            SheetActivate?.Invoke(sheet);
        }

        internal void OnWindowActivate(WorkbookClass workbook)
        {
            WindowActivate?.Invoke(workbook, workbook.Window);
        }

        internal void OnWindowDeactivate(WorkbookClass workbook)
        {
            WindowDeactivate?.Invoke(workbook, workbook.Window);
        }
    }

    /// <summary>
    /// The open workbooks, in the order they were last activated: the last one is active.
    /// </summary>
    public class WorkbooksClass : Workbooks
    {
        private readonly List<WorkbookClass> _list = new List<WorkbookClass>();
        private readonly ApplicationClass _application;
        private int _newWorkbookCount;

        internal WorkbooksClass(ApplicationClass application)
        {
            _application = application;
        }

        public int Count => _list.Count;

        internal WorkbookClass Active => _list.LastOrDefault();

        public Workbook Add(object Template = null)
        {
            string template = Template as string;
            string name = template == null ? "Book" : Path.GetFileNameWithoutExtension(template);
            WorkbookClass workbook = new WorkbookClass(_application, name + (++_newWorkbookCount), null);

            workbook.Load(template);
            Activate(workbook);
            return workbook;
        }

        public Workbook Open(string Filename)
        {
            string path = Path.GetFullPath(Filename);
            WorkbookClass workbook = _list.FirstOrDefault(w => string.Equals(w.FullName, path, StringComparison.OrdinalIgnoreCase));

            if (workbook == null)
            {
                workbook = new WorkbookClass(_application, Path.GetFileName(path), path);
                workbook.Load(path);
            }

            Activate(workbook);
            return workbook;
        }

        public IEnumerator GetEnumerator()
        {
            return _list.ToList().GetEnumerator();
        }

        /// <summary>
        /// Makes the workbook the active one, raising the window events as Excel does.
        /// </summary>
        internal void Activate(WorkbookClass workbook)
        {
            WorkbookClass previous = Active;

            if (previous == workbook)
            {
                return;
            }

            if (previous != null)
            {
                _application.OnWindowDeactivate(previous);
            }

            _list.Remove(workbook);
            _list.Add(workbook);
            _application.OnWindowActivate(workbook);
        }

        internal void Remove(WorkbookClass workbook)
        {
            bool wasActive = workbook == Active;

            if (wasActive)
            {
                _application.OnWindowDeactivate(workbook);
            }

            _list.Remove(workbook);

            if (wasActive && _list.Count > 0)
            {
                _application.OnWindowActivate(Active);
            }
        }

        internal void CloseAll()
        {
            while (_list.Count > 0)
            {
                Active.Close(false);
            }
        }
    }

    /// <summary>
    /// The add-in files known to Excel.
    /// </summary>
    public class AddInsClass : AddIns
    {
        private readonly List<AddInClass> _list = new List<AddInClass>();

        /// <summary>
        /// This stub ignores CopyFile, and a missing file throws FileNotFoundException where Excel
        /// raises a COM error.
        /// </summary>
        public AddIn Add(string Filename, object CopyFile = null)
        {
            if (!File.Exists(Filename))
            {
                throw new FileNotFoundException("Add-in not found.", Filename);
            }

            AddInClass addIn = new AddInClass(Filename);
            _list.Add(addIn);

            return addIn;
        }

        public IEnumerator GetEnumerator()
        {
            return _list.ToList().GetEnumerator();
        }
    }

    /// <summary>
    /// An add-in file known to Excel; installing it loads it.
    /// </summary>
    public class AddInClass : AddIn
    {
        internal AddInClass(string fileName)
        {
            Name = System.IO.Path.GetFileName(fileName);
            Path = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(fileName));
        }

        /// <summary>
        /// In Excel, setting this loads or unloads the add-in; this stub only stores the value.
        /// </summary>
        public bool Installed { get; set; }

        public string Name { get; }

        public string Path { get; }
    }
}
