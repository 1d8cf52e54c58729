// Stand-in for Microsoft Excel's interop library (Microsoft.Office.Interop.Excel): worksheets, their cells, ranges, pictures and page setup.
using Microsoft.Office.Core;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Models Excel worksheets in memory. Each sheet keeps its non-empty cells in a dictionary
    /// keyed by row and column, and ranges are rectangles with 1-based bounds over that dictionary.
    /// Pictures and page setup are kept alongside, so the workbook's XML file can write and read
    /// them back.
    /// </summary>
    public interface _Worksheet
    {
        Range Cells { get; }

        Range Columns { get; }

        int Index { get; }

        string Name { get; set; }

        PageSetup PageSetup { get; }

        /// <summary>
        /// The workbook holding the sheet.
        /// </summary>
        dynamic Parent { get; }

        bool ProtectContents { get; }

        /// <summary>
        /// The whole sheet, to be indexed by an address: <c>Range["A1"]</c>, <c>Range["A1:B2"]</c>.
        /// </summary>
        Range Range { get; }

        Range Rows { get; }

        Shapes Shapes { get; }

        void Activate();

        void Copy(object Before = null, object After = null);

        void Delete();

        void Paste(object Destination = null, object Link = null);
    }

    public interface Worksheet : _Worksheet
    {
    }

    public interface Range
    {
        /// <summary>
        /// A string indexes by address relative to the range; a number picks the n-th column of a
        /// Columns range, the n-th row of a Rows range, or the n-th cell (row by row) otherwise.
        /// </summary>
        Range this[object Index] { get; }

        /// <summary>
        /// The range's absolute address, e.g. "$B$2" or "$A$1:$C$3".
        /// </summary>
        string Address { get; }

        Range EntireColumn { get; }

        Range EntireRow { get; }

        double Left { get; }

        double Top { get; }

        /// <summary>
        /// The value of the first cell; setting it sets every cell of the range.
        /// </summary>
        object Value { get; set; }

        object Delete(object Shift = null);

        /// <summary>
        /// The first cell after the start of the range whose text contains <paramref name="What"/> (ignoring case), or null.
        /// </summary>
        Range Find(object What, object After = null, object LookIn = null, object LookAt = null, object SearchOrder = null, XlSearchDirection SearchDirection = XlSearchDirection.xlNext, object MatchCase = null, object MatchByte = null, object SearchFormat = null);

        object Insert(object Shift = null, object CopyOrigin = null);

        /// <summary>
        /// Replaces <paramref name="What"/> by <paramref name="Replacement"/> in the text of every cell, ignoring case.
        /// </summary>
        bool Replace(object What, object Replacement, object LookAt = null, object SearchOrder = null, object MatchCase = null, object MatchByte = null, object SearchFormat = null, object ReplaceFormat = null);
    }

    public interface Shapes
    {
        Shape AddPicture(string Filename, MsoTriState LinkToFile, MsoTriState SaveWithDocument, double Left, double Top, double Width, double Height);
    }

    public interface Shape
    {
        float Height { get; set; }

        MsoTriState LockAspectRatio { get; set; }

        float Width { get; set; }
    }

    public interface PageSetup
    {
        string CenterFooter { get; set; }

        string CenterHeader { get; set; }

        string LeftFooter { get; set; }

        string LeftHeader { get; set; }

        string RightFooter { get; set; }

        string RightHeader { get; set; }
    }

    /// <summary>
    /// A worksheet: cells by row and column, pictures and page setup.
    /// </summary>
    public class WorksheetClass : Worksheet, Shapes
    {
        internal const int MaxRows = 1048576;
        internal const int MaxColumns = 16384;

        private readonly WorkbookClass _workbook;
        private readonly List<ShapeClass> _shapes = new List<ShapeClass>();
        private Dictionary<(int Row, int Column), object> _cells = new Dictionary<(int Row, int Column), object>();
        private string _name;

        internal WorksheetClass(WorkbookClass workbook, string name)
        {
            _workbook = workbook;
            _name = name;
        }

        public Range Cells => new RangeClass(this, 1, 1, MaxRows, MaxColumns, RangeKind.Cells);

        public Range Columns => new RangeClass(this, 1, 1, MaxRows, MaxColumns, RangeKind.Columns);

        public int Index => ((SheetsClass)_workbook.Worksheets).IndexOf(this);

        public string Name
        {
            get
            {
                return _name;
            }

            // Only duplicate names are refused here, while Excel also refuses names longer than 31
            // characters or holding characters such as : \ / ? * [ ].
            set
            {
                if (_workbook.Worksheets.Cast<WorksheetClass>().Any(s => s != this && string.Equals(s.Name, value, StringComparison.OrdinalIgnoreCase)))
                {
                    throw new ArgumentException("That name is already taken.");
                }

                _name = value;
                _workbook.Changed();
            }
        }

        public PageSetup PageSetup { get; private set; } = new PageSetupClass();

        public dynamic Parent => _workbook;

        public bool ProtectContents { get; private set; }

        public Range Range => Cells;

        public Range Rows => new RangeClass(this, 1, 1, MaxRows, MaxColumns, RangeKind.Rows);

        public Shapes Shapes => this;

        internal WorkbookClass Workbook => _workbook;

        public void Activate()
        {
            _workbook.Activate();
            ((SheetsClass)_workbook.Worksheets).Activate(this, true);
        }

        /// <summary>
        /// LinkToFile and SaveWithDocument are ignored and the image is always embedded, whereas
        /// Excel keeps a link to the file when LinkToFile is true.
        /// </summary>
        public Shape AddPicture(string Filename, MsoTriState LinkToFile, MsoTriState SaveWithDocument, double Left, double Top, double Width, double Height)
        {
            ShapeClass shape = new ShapeClass(File.ReadAllBytes(Filename), (float)Left, (float)Top);

            if (Width >= 0)
            {
                shape.Width = (float)Width;
            }

            if (Height >= 0)
            {
                shape.Height = (float)Height;
            }

            _shapes.Add(shape);
            _workbook.Changed();

            return shape;
        }

        /// <summary>
        /// Without Before or After, the copy goes before the active sheet of this same workbook,
        /// whereas Excel puts it into a new workbook.
        /// </summary>
        public void Copy(object Before = null, object After = null)
        {
            SheetsClass sheets = (SheetsClass)_workbook.Worksheets;
            WorksheetClass copy = sheets.Create(null, sheets.IndexFor(Before, After));

            copy.Load(Save());

            for (int n = 2; ; n++)
            {
                string name = Name + " (" + n + ")";

                if (!sheets.Cast<WorksheetClass>().Any(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase)))
                {
                    copy._name = name;
                    break;
                }
            }

            sheets.Activate(copy, true);
            _workbook.Changed();
        }

        public void Delete()
        {
            ((SheetsClass)_workbook.Worksheets).Remove(this);
            _workbook.Changed();
        }

        /// <summary>
        /// Pastes the clipboard's text at the active cell, one cell per tab-separated field and line.
        /// </summary>
        public void Paste(object Destination = null, object Link = null)
        {
            // Only the clipboard's text is pasted, and every field stays a string, whereas Excel
            // pastes other formats too and reads numbers out of pasted text.
            RangeClass target = (RangeClass)(Destination as Range ?? _workbook.Window.ActiveCell);
            string[] lines = ClipboardContent.Text().Replace("\r\n", "\n").TrimEnd('\n').Split('\n');

            for (int row = 0; row < lines.Length; row++)
            {
                string[] fields = lines[row].Split('\t');

                for (int column = 0; column < fields.Length; column++)
                {
                    SetCell(target.Row1 + row, target.Column1 + column, fields[column]);
                }
            }
        }

        internal object GetCell(int row, int column)
        {
            _cells.TryGetValue((row, column), out object value);
            return value;
        }

        /// <summary>
        /// Writes go through even when ProtectContents is true, whereas Excel raises an error on
        /// writing to a protected sheet's locked cells.
        /// </summary>
        internal void SetCell(int row, int column, object value)
        {
            if (value == null || (value is string text && text.Length == 0))
            {
                _cells.Remove((row, column));
            }
            else
            {
                _cells[(row, column)] = value;
            }

            _workbook.Changed();
        }

        /// <summary>
        /// The non-empty cells within the given bounds, row by row.
        /// </summary>
        internal IEnumerable<KeyValuePair<(int Row, int Column), object>> CellsWithin(int row1, int column1, int row2, int column2)
        {
            return _cells.Where(c => c.Key.Row >= row1 && c.Key.Row <= row2 && c.Key.Column >= column1 && c.Key.Column <= column2)
                .OrderBy(c => c.Key.Row).ThenBy(c => c.Key.Column).ToList();
        }

        /// <summary>
        /// Moves the cells at or past <paramref name="at"/> on the row (or column) axis by
        /// <paramref name="by"/>, for cells whose other coordinate lies in [lo, hi]; a negative
        /// <paramref name="by"/> deletes the cells it moves over.
        /// </summary>
        internal void Shift(bool rows, int at, int by, int lo, int hi)
        {
            Dictionary<(int Row, int Column), object> moved = new Dictionary<(int Row, int Column), object>();

            foreach (KeyValuePair<(int Row, int Column), object> cell in _cells)
            {
                int index = rows ? cell.Key.Row : cell.Key.Column;
                int other = rows ? cell.Key.Column : cell.Key.Row;

                if (other < lo || other > hi || index < at)
                {
                    moved[cell.Key] = cell.Value;
                }
                else if (by > 0 || index >= at - by)
                {
                    moved[rows ? (index + by, other) : (other, index + by)] = cell.Value;
                }
            }

            _cells = moved;
            _workbook.Changed();
        }

        internal void Load(XElement sheet)
        {
            ProtectContents = (bool?)sheet.Attribute("protected") ?? false;
            ((PageSetupClass)PageSetup).Load(sheet.Element("pageSetup"));

            foreach (XElement cell in sheet.Elements("cell"))
            {
                RangeClass range = (RangeClass)Cells[(string)cell.Attribute("ref")];
                _cells[(range.Row1, range.Column1)] = WorkbookClass.ReadValue(cell);
            }

            foreach (XElement picture in sheet.Elements("picture"))
            {
                _shapes.Add(ShapeClass.Load(picture));
            }
        }

        internal XElement Save()
        {
            return new XElement("sheet",
                new XAttribute("name", Name),
                new XAttribute("protected", ProtectContents),
                ((PageSetupClass)PageSetup).Save(),
                CellsWithin(1, 1, MaxRows, MaxColumns).Select(c => WorkbookClass.WriteValue(new XElement("cell", new XAttribute("ref", RangeClass.CellAddress(c.Key.Row, c.Key.Column))), c.Value)),
                _shapes.Select(s => s.Save()));
        }
    }

    internal enum RangeKind
    {
        Cells,
        Rows,
        Columns
    }

    /// <summary>
    /// A rectangle of cells on a sheet (1-based, inclusive bounds).
    /// </summary>
    public class RangeClass : Range
    {
        private const double ColumnWidth = 48;
        private const double RowHeight = 15;

        private readonly WorksheetClass _sheet;
        private readonly RangeKind _kind;

        internal RangeClass(WorksheetClass sheet, int row1, int column1, int row2, int column2, RangeKind kind)
        {
            _sheet = sheet;
            Row1 = row1;
            Column1 = column1;
            Row2 = row2;
            Column2 = column2;
            _kind = kind;
        }

        public string Address
        {
            get
            {
                string first = CellAddress(Row1, Column1, "$");

                return Row1 == Row2 && Column1 == Column2 ? first : first + ":" + CellAddress(Row2, Column2, "$");
            }
        }

        public Range EntireColumn => new RangeClass(_sheet, 1, Column1, WorksheetClass.MaxRows, Column2, RangeKind.Columns);

        public Range EntireRow => new RangeClass(_sheet, Row1, 1, Row2, WorksheetClass.MaxColumns, RangeKind.Rows);

        /// <summary>
        /// Every column is taken as 48 points wide and every row as 15 points high, so positions
        /// match Excel only where the columns and rows before the cell have those sizes.
        /// </summary>
        public double Left => (Column1 - 1) * ColumnWidth;

        public double Top => (Row1 - 1) * RowHeight;

        /// <summary>
        /// A range of several cells reads only its top-left cell here, whereas Excel returns a
        /// two-dimensional array of all the cells.
        /// </summary>
        public object Value
        {
            get
            {
                return _sheet.GetCell(Row1, Column1);
            }

            set
            {
                for (int row = Row1; row <= Row2; row++)
                {
                    for (int column = Column1; column <= Column2; column++)
                    {
                        _sheet.SetCell(row, column, value);
                    }
                }
            }
        }

        internal int Column1 { get; }

        internal int Column2 { get; }

        internal int Row1 { get; }

        internal int Row2 { get; }

        public Range this[object Index]
        {
            get
            {
                if (Index is string address)
                {
                    Match match = Regex.Match(address, @"^\$?([A-Za-z]{1,3})\$?(\d+)(?::\$?([A-Za-z]{1,3})\$?(\d+))?$");

                    if (!match.Success)
                    {
                        throw new ArgumentException("Not a cell address: " + address);
                    }

                    int row1 = Row1 - 1 + int.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture);
                    int column1 = Column1 - 1 + ColumnNumber(match.Groups[1].Value);
                    int row2 = match.Groups[4].Success ? Row1 - 1 + int.Parse(match.Groups[4].Value, CultureInfo.InvariantCulture) : row1;
                    int column2 = match.Groups[3].Success ? Column1 - 1 + ColumnNumber(match.Groups[3].Value) : column1;

                    return new RangeClass(_sheet, row1, column1, row2, column2, RangeKind.Cells);
                }

                int n = Convert.ToInt32(Index) - 1;

                switch (_kind)
                {
                    case RangeKind.Columns:
                        return new RangeClass(_sheet, Row1, Column1 + n, Row2, Column1 + n, RangeKind.Columns);
                    case RangeKind.Rows:
                        return new RangeClass(_sheet, Row1 + n, Column1, Row1 + n, Column2, RangeKind.Rows);
                    default:
                        int width = Column2 - Column1 + 1;
                        return new RangeClass(_sheet, Row1 + n / width, Column1 + n % width, Row1 + n / width, Column1 + n % width, RangeKind.Cells);
                }
            }
        }

        /// <summary>
        /// Shift is ignored, here and in Insert: a Columns range moves cells sideways and any other
        /// range moves them vertically, whereas Excel takes the direction from Shift when it is
        /// given.
        /// </summary>
        public object Delete(object Shift = null)
        {
            Move(-1);
            return true;
        }

        /// <summary>
        /// After, LookIn, LookAt, MatchCase and the direction are ignored, so this always matches
        /// part of the text without regard to case. It scans from the range's first cell to the end
        /// of the sheet, whereas Excel searches only within the range and starts after the After
        /// cell, so by default Excel checks the first cell last.
        /// </summary>
        public Range Find(object What, object After = null, object LookIn = null, object LookAt = null, object SearchOrder = null, XlSearchDirection SearchDirection = XlSearchDirection.xlNext, object MatchCase = null, object MatchByte = null, object SearchFormat = null)
        {
            string what = Convert.ToString(What, CultureInfo.InvariantCulture);

            foreach (KeyValuePair<(int Row, int Column), object> cell in _sheet.CellsWithin(Row1, Column1, WorksheetClass.MaxRows, WorksheetClass.MaxColumns))
            {
                if (Convert.ToString(cell.Value, CultureInfo.InvariantCulture).IndexOf(what, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return new RangeClass(_sheet, cell.Key.Row, cell.Key.Column, cell.Key.Row, cell.Key.Column, RangeKind.Cells);
                }
            }

            return null;
        }

        public object Insert(object Shift = null, object CopyOrigin = null)
        {
            Move(1);
            return true;
        }

        /// <summary>
        /// LookAt and MatchCase are ignored, so this always replaces parts of the text without
        /// regard to case.
        /// </summary>
        public bool Replace(object What, object Replacement, object LookAt = null, object SearchOrder = null, object MatchCase = null, object MatchByte = null, object SearchFormat = null, object ReplaceFormat = null)
        {
            Regex what = new Regex(Regex.Escape(Convert.ToString(What, CultureInfo.InvariantCulture)), RegexOptions.IgnoreCase);
            string replacement = Convert.ToString(Replacement, CultureInfo.InvariantCulture);

            foreach (KeyValuePair<(int Row, int Column), object> cell in _sheet.CellsWithin(Row1, Column1, Row2, Column2))
            {
                if (cell.Value is string text && what.IsMatch(text))
                {
                    _sheet.SetCell(cell.Key.Row, cell.Key.Column, what.Replace(text, replacement.Replace("$", "$$")));
                }
            }

            return true;
        }

        /// <summary>
        /// A cell's address such as "B2", or "$B$2" with <paramref name="absolute"/> "$".
        /// </summary>
        internal static string CellAddress(int row, int column, string absolute = "")
        {
            string letters = string.Empty;

            for (int c = column; c > 0; c = (c - 1) / 26)
            {
                letters = (char)('A' + (c - 1) % 26) + letters;
            }

            return absolute + letters + absolute + row.ToString(CultureInfo.InvariantCulture);
        }

        private static int ColumnNumber(string letters)
        {
            return letters.ToUpperInvariant().Aggregate(0, (number, letter) => number * 26 + letter - 'A' + 1);
        }

        /// <summary>
        /// Inserts (1) or deletes (-1) the range's cells: whole columns shift left/right, anything
        /// else shifts up/down within the range's columns.
        /// </summary>
        private void Move(int direction)
        {
            if (_kind == RangeKind.Columns)
            {
                _sheet.Shift(false, Column1, direction * (Column2 - Column1 + 1), 1, WorksheetClass.MaxRows);
            }
            else
            {
                _sheet.Shift(true, Row1, direction * (Row2 - Row1 + 1), Column1, Column2);
            }
        }
    }

    /// <summary>
    /// A picture on a sheet; its image is kept with the workbook.
    /// </summary>
    public class ShapeClass : Shape
    {
        private readonly byte[] _image;
        private readonly float _left;
        private readonly float _top;
        private float _height;
        private float _width;

        /// <summary>
        /// A picture of the image's own size (in points) unless a size is given.
        /// </summary>
        internal ShapeClass(byte[] image, float left, float top, float? width = null, float? height = null)
        {
            _image = image;
            _left = left;
            _top = top;

            using (Image picture = Image.FromStream(new MemoryStream(image)))
            {
                _width = width ?? picture.Width * 72f / picture.HorizontalResolution;
                _height = height ?? picture.Height * 72f / picture.VerticalResolution;
            }
        }

        public float Height
        {
            get { return _height; }
            set { Resize(ref _height, ref _width, value); }
        }

        public MsoTriState LockAspectRatio { get; set; } = MsoTriState.msoTrue;

        public float Width
        {
            get { return _width; }
            set { Resize(ref _width, ref _height, value); }
        }

        internal static ShapeClass Load(XElement picture)
        {
            return new ShapeClass(Convert.FromBase64String(picture.Value), (float?)picture.Attribute("left") ?? 0, (float?)picture.Attribute("top") ?? 0, (float?)picture.Attribute("width"), (float?)picture.Attribute("height"));
        }

        /// <summary>
        /// Sets one side; with the aspect ratio locked the other side keeps the proportion.
        /// </summary>
        private void Resize(ref float side, ref float otherSide, float value)
        {
            if (LockAspectRatio == MsoTriState.msoTrue && side > 0)
            {
                otherSide *= value / side;
            }

            side = value;
        }

        internal XElement Save()
        {
            return new XElement("picture", new XAttribute("left", _left), new XAttribute("top", _top), new XAttribute("width", _width), new XAttribute("height", _height), Convert.ToBase64String(_image));
        }
    }

    /// <summary>
    /// The printed headers and footers of a sheet.
    /// </summary>
    public class PageSetupClass : PageSetup
    {
        public string CenterFooter { get; set; } = string.Empty;

        public string CenterHeader { get; set; } = string.Empty;

        public string LeftFooter { get; set; } = string.Empty;

        public string LeftHeader { get; set; } = string.Empty;

        public string RightFooter { get; set; } = string.Empty;

        public string RightHeader { get; set; } = string.Empty;

        internal void Load(XElement element)
        {
            foreach (XAttribute attribute in element?.Attributes() ?? Enumerable.Empty<XAttribute>())
            {
                GetType().GetProperty(char.ToUpperInvariant(attribute.Name.LocalName[0]) + attribute.Name.LocalName.Substring(1))?.SetValue(this, attribute.Value);
            }
        }

        internal XElement Save()
        {
            return new XElement("pageSetup", GetType().GetProperties().Where(p => (string)p.GetValue(this) != string.Empty).Select(p => new XAttribute(char.ToLowerInvariant(p.Name[0]) + p.Name.Substring(1), p.GetValue(this))));
        }
    }
}
