// Stand-in for Microsoft Excel's interop library (Microsoft.Office.Interop.Excel): the workbook, its window and its file.
//
// File format (Open, SaveAs, SaveCopyAs, Save, templates for Workbooks.Add): plain XML, UTF-8.
//
//   <workbook>
//     <builtinProperties>...</builtinProperties>                      built-in and custom document properties,
//     <customProperties>                                              as Office core's DocumentPropertiesClass.ToXml writes them
//       <property name="galvato.id" type="msoPropertyTypeString">42</property>
//     </customProperties>
//     <sheet name="Sheet1" protected="false">                        sheets in order; the first is active
//       <pageSetup leftHeader="" centerHeader="" rightHeader="" leftFooter="" centerFooter="" rightFooter="" />
//       <cell ref="B2" type="Double">12.5</cell>                       one per non-empty cell
//       <picture left="48" top="15" width="100" height="50">BASE64 of the image file</picture>
//     </sheet>
//   </workbook>
//
// A cell's "type" is a .NET TypeCode name (String, Double, Int32, Boolean, DateTime...), values are written
// with the invariant culture; a missing type means String. Every attribute but name/ref is optional.
using Microsoft.Office.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.Excel
{
    public interface _Workbook
    {
        /// <summary>
        /// The active sheet (a <see cref="Worksheet"/>).
        /// </summary>
        dynamic ActiveSheet { get; }

        DocumentProperties BuiltinDocumentProperties { get; }

        MetaProperties ContentTypeProperties { get; }

        DocumentProperties CustomDocumentProperties { get; }

        string FullName { get; }

        string Name { get; }

        bool ReadOnly { get; }

        bool Saved { get; set; }

        Sheets Sheets { get; }

        /// <summary>
        /// The document theme; the stand-in models none and answers null.
        /// </summary>
        dynamic Theme { get; }

        Sheets Worksheets { get; }

        Windows Windows { get; }

        void Activate();

        void Close(object SaveChanges = null);

        void ExportAsFixedFormat(XlFixedFormatType Type, object Filename, object Quality, object IncludeDocProperties, object IgnorePrintAreas, object From, object To, object OpenAfterPublish, object FixedFormatExtClassPtr);

        void Save();

        void SaveAs(string Filename, XlFileFormat FileFormat);

        void SaveCopyAs(string Filename);
    }

    public interface Workbook : _Workbook
    {
    }

    public interface Window
    {
        Range ActiveCell { get; }

        /// <summary>
        /// The active sheet of the window's workbook (a <see cref="Worksheet"/>).
        /// </summary>
        dynamic ActiveSheet { get; }

        string Caption { get; set; }

        int Hwnd { get; }
    }

    public interface Windows
    {
        Window this[object Index] { get; }
    }

    /// <summary>
    /// A workbook: its sheets, document properties and file, shown in one window.
    /// </summary>
    public class WorkbookClass : Workbook
    {
        private readonly ApplicationClass _application;
        private readonly DocumentPropertiesClass _builtinProperties = new DocumentPropertiesClass();
        private readonly MetaPropertiesClass _contentTypeProperties = new MetaPropertiesClass();
        private readonly DocumentPropertiesClass _customProperties = new DocumentPropertiesClass();

        internal WorkbookClass(ApplicationClass application, string name, string fullName)
        {
            _application = application;
            Name = name;
            FullName = fullName ?? name;
            Worksheets = new SheetsClass(this);
            Window = new WindowClass(this);
            _builtinProperties.Changed += Changed;
            _customProperties.Changed += Changed;
        }

        public dynamic ActiveSheet => ActiveWorksheet;

        internal WorksheetClass ActiveWorksheet => ((SheetsClass)Worksheets).Active;

        internal ApplicationClass Application => _application;

        public DocumentProperties BuiltinDocumentProperties => _builtinProperties;

        public MetaProperties ContentTypeProperties => _contentTypeProperties;

        public DocumentProperties CustomDocumentProperties => _customProperties;

        public string FullName { get; private set; }

        public string Name { get; private set; }

        public bool ReadOnly { get; private set; }

        public bool Saved { get; set; }

        public Sheets Sheets => Worksheets;

        public dynamic Theme => null;

        public Window Window { get; }

        public Sheets Worksheets { get; }

        public Windows Windows => new WindowsClass(Window);

        public void Activate()
        {
            ((WorkbooksClass)_application.Workbooks).Activate(this);
        }

        public void Close(object SaveChanges = null)
        {
            if (SaveChanges is bool save && save && !Saved)
            {
                Save();
            }

            ((WorkbooksClass)_application.Workbooks).Remove(this);
        }

        public void ExportAsFixedFormat(XlFixedFormatType Type, object Filename, object Quality, object IncludeDocProperties, object IgnorePrintAreas, object From, object To, object OpenAfterPublish, object FixedFormatExtClassPtr)
        {
            // No renderer here: the "PDF" holds the workbook in the stand-in's format.
            string path = Filename as string ?? Path.ChangeExtension(FullName, null);

            if (!path.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase))
            {
                path += ".pdf";
            }

            _application.Recorded.Add("ExportAsFixedFormat " + Type + " " + path);
            Write(path);
        }

        public void Save()
        {
            if (!Path.IsPathRooted(FullName))
            {
                FullName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), Name + ".xlsx");
                Name = Path.GetFileName(FullName);
            }

            Write(FullName);
            Saved = true;
        }

        public void SaveAs(string Filename, XlFileFormat FileFormat)
        {
            string path = Path.GetFullPath(Filename);

            Write(path);
            FullName = path;
            Name = Path.GetFileName(path);
            ReadOnly = false;
            Saved = true;
        }

        public void SaveCopyAs(string Filename)
        {
            Write(Filename);
        }

        /// <summary>
        /// Reads the workbook from a file of the stand-in's format (see the top of this file).
        /// </summary>
        internal void Load(string path)
        {
            XElement root = path == null ? new XElement("workbook") : XDocument.Load(path).Root;
            SheetsClass sheets = (SheetsClass)Worksheets;

            _builtinProperties.LoadXml(root.Element("builtinProperties"));
            _customProperties.LoadXml(root.Element("customProperties"));

            foreach (XElement element in root.Elements("sheet"))
            {
                WorksheetClass sheet = sheets.Create((string)element.Attribute("name"), null);
                sheet.Load(element);
            }

            if (sheets.Count == 0)
            {
                sheets.Create(null, null);
            }

            sheets.Activate((WorksheetClass)sheets[1], false);
            ReadOnly = FullName == path && new FileInfo(path).IsReadOnly;
            Saved = true;
        }

        internal void Changed()
        {
            Saved = false;
        }

        /// <summary>
        /// Reads the value of a cell element: its text converted to the TypeCode named in "type".
        /// </summary>
        internal static object ReadValue(XElement element)
        {
            TypeCode type = (TypeCode)Enum.Parse(typeof(TypeCode), (string)element.Attribute("type") ?? "String");
            return Convert.ChangeType(element.Value, type, CultureInfo.InvariantCulture);
        }

        internal static XElement WriteValue(XElement element, object value)
        {
            element.Add(new XAttribute("type", Convert.GetTypeCode(value)), Convert.ToString(value, CultureInfo.InvariantCulture));
            return element;
        }

        private void Write(string path)
        {
            XElement root = new XElement("workbook", _builtinProperties.ToXml("builtinProperties"), _customProperties.ToXml("customProperties"));

            foreach (WorksheetClass sheet in Worksheets)
            {
                root.Add(sheet.Save());
            }

            new XDocument(root).Save(path);
        }
    }

    /// <summary>
    /// The window showing a workbook.
    /// </summary>
    public class WindowClass : Window
    {
        private readonly WorkbookClass _workbook;
        private string _caption;

        internal WindowClass(WorkbookClass workbook)
        {
            _workbook = workbook;
        }

        public Range ActiveCell => _workbook.ActiveWorksheet?.Cells[1];

        public dynamic ActiveSheet => _workbook.ActiveSheet;

        public string Caption
        {
            get { return _caption ?? _workbook.Name; }
            set { _caption = value; }
        }

        /// <summary>
        /// The window handle the host gives the workbook's window (0 while it has none).
        /// </summary>
        public int hWnd { get; set; }

        /// <summary>
        /// The same handle: Office binds names case-blind, so code reads it by either name.
        /// </summary>
        public int Hwnd => hWnd;
    }

    /// <summary>
    /// The windows showing a workbook, counted from 1; the stand-in shows a workbook in one.
    /// </summary>
    public class WindowsClass : Windows
    {
        private readonly Window[] _windows;

        internal WindowsClass(params Window[] windows)
        {
            _windows = windows;
        }

        public Window this[object Index] => _windows[Convert.ToInt32(Index) - 1];
    }

    public interface Sheets : IEnumerable
    {
        int Count { get; }

        Worksheet this[object Index] { get; }

        /// <summary>
        /// Adds a worksheet before or after the given one (before the active one when both are missing) and activates it.
        /// </summary>
        Worksheet Add(object Before = null, object After = null, object Count = null, object Type = null);
    }

    /// <summary>
    /// The worksheets of a workbook, in tab order, and which one is active.
    /// </summary>
    public class SheetsClass : Sheets
    {
        private readonly List<WorksheetClass> _list = new List<WorksheetClass>();
        private readonly WorkbookClass _workbook;

        internal SheetsClass(WorkbookClass workbook)
        {
            _workbook = workbook;
        }

        public int Count => _list.Count;

        internal WorksheetClass Active { get; private set; }

        public Worksheet this[object Index]
        {
            get
            {
                if (Index is string name)
                {
                    return _list.FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase)) ?? throw new ArgumentException("No sheet named " + name + ".");
                }

                return _list[Convert.ToInt32(Index) - 1];
            }
        }

        public Worksheet Add(object Before = null, object After = null, object Count = null, object Type = null)
        {
            int count = Count is int n ? n : 1;
            WorksheetClass sheet = null;

            for (int i = 0; i < count; i++)
            {
                sheet = Create(null, IndexFor(Before, After));
            }

            Activate(sheet, true);
            _workbook.Changed();

            return sheet;
        }

        public IEnumerator GetEnumerator()
        {
            return _list.ToList().GetEnumerator();
        }

        internal int IndexOf(WorksheetClass sheet)
        {
            return _list.IndexOf(sheet) + 1;
        }

        /// <summary>
        /// Places a new sheet at the given 0-based position (the end when null); a missing name becomes the first free SheetN.
        /// </summary>
        internal WorksheetClass Create(string name, int? position)
        {
            for (int n = 1; name == null; n++)
            {
                name = _list.Any(s => string.Equals(s.Name, "Sheet" + n, StringComparison.OrdinalIgnoreCase)) ? null : "Sheet" + n;
            }

            WorksheetClass sheet = new WorksheetClass(_workbook, name);

            _list.Insert(position ?? _list.Count, sheet);

            return sheet;
        }

        /// <summary>
        /// The 0-based position for a sheet placed before or after another, or before the active one.
        /// </summary>
        internal int? IndexFor(object before, object after)
        {
            if (before is WorksheetClass b)
            {
                return _list.IndexOf(b);
            }

            if (after is WorksheetClass a)
            {
                return _list.IndexOf(a) + 1;
            }

            return Active == null ? (int?)null : _list.IndexOf(Active);
        }

        internal void Activate(WorksheetClass sheet, bool raiseEvent)
        {
            Active = sheet;

            if (raiseEvent)
            {
                _workbook.Application.OnSheetActivate(sheet);
            }
        }

        internal void Remove(WorksheetClass sheet)
        {
            if (_list.Count == 1)
            {
                throw new InvalidOperationException("A workbook must contain at least one visible worksheet.");
            }

            int index = _list.IndexOf(sheet);
            _list.Remove(sheet);

            if (Active == sheet)
            {
                Activate(_list[Math.Min(index, _list.Count - 1)], true);
            }
        }
    }
}
