// Stand-in for Microsoft Word's interop library (Microsoft.Office.Interop.Word): paragraphs, lists, tables, pictures, shapes and content controls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    public class ParagraphClass : Paragraph
    {
        private readonly Story _story;
        private readonly int _start;
        private readonly int _end;

        internal ParagraphClass(Story story, int start, int end)
        {
            _story = story;
            _start = start;
            _end = end;
        }

        public Range Range => new RangeClass(_story, _start, _end);

        public Paragraph Previous(ref object Count)
        {
            var range = new RangeClass(_story, _start, _start);
            object unit = WdUnits.wdParagraph;
            var previous = (RangeClass)range.Previous(ref unit, ref Count);
            return previous == null ? null : new ParagraphClass(_story, previous.Start, previous.End);
        }

        public Paragraph Previous()
        {
            object count = 1;
            return Previous(ref count);
        }
    }

    public class ParagraphsClass : Paragraphs, ListParagraphs
    {
        private readonly List<ParagraphClass> _paragraphs;

        internal ParagraphsClass(List<ParagraphClass> paragraphs)
        {
            _paragraphs = paragraphs;
        }

        public int Count => _paragraphs.Count;
        public Paragraph First => _paragraphs.FirstOrDefault();
        public Paragraph Last => _paragraphs.LastOrDefault();

        public IEnumerator GetEnumerator()
        {
            return _paragraphs.GetEnumerator();
        }
    }

    /// <summary>
    /// The characters of a range (of an insertion point: the one after it).
    /// </summary>
    public class CharactersClass : Characters
    {
        private readonly RangeClass _range;

        internal CharactersClass(RangeClass range)
        {
            _range = range;
        }

        public int Count => Math.Max(1, _range.End - _range.Start);
        public Range First => new RangeClass(_range.Story, _range.Start, _range.Start + 1);
        public Range Last => _range.End > _range.Start ? new RangeClass(_range.Story, _range.End - 1, _range.End) : First;
    }

    /// <summary>
    /// The list formatting of a range's first paragraph. A paragraph's number counts the
    /// paragraphs of its list before it, from the last one that restarts the list.
    /// </summary>
    public class ListFormatClass : ListFormat
    {
        private readonly RangeClass _range;

        internal ListFormatClass(RangeClass range)
        {
            _range = range;
        }

        public ListTemplate ListTemplate => Mark() is int mark ? _range.Story.PropsAt(mark).List : null;

        public int ListValue
        {
            get
            {
                var story = _range.Story;
                if (!(Mark() is int mark) || story.PropsAt(mark).List == null)
                {
                    return 0;
                }
                var list = story.PropsAt(mark).List;
                var value = 0;
                for (var i = 0; i <= mark; i++)
                {
                    var props = story.PropsAt(i);
                    if (story[i] == Story.ParagraphMark && props.List == list)
                    {
                        value = props.Restart ? 1 : value + 1;
                    }
                }
                return value;
            }
        }

        /// <summary>
        /// ApplyTo and DefaultListBehavior are ignored, and so is ListTemplate's own list-level
        /// layout: the template goes on every paragraph the range touches. Word can instead apply
        /// it to the whole list or from the range on, as ApplyTo says.
        /// </summary>
        public void ApplyListTemplate(ListTemplate ListTemplate, ref object ContinuePreviousList, ref object ApplyTo, ref object DefaultListBehavior)
        {
            var restart = RangeClass.IsGiven(ContinuePreviousList) && !Convert.ToBoolean(ContinuePreviousList);
            var first = true;
            foreach (var paragraph in _range.ParagraphSpans())
            {
                var restartThis = restart && first;
                _range.Story.SetProps(paragraph.Item1, paragraph.Item2, p => new ParaProps(p.Style, (ListTemplateClass)ListTemplate, restartThis));
                first = false;
            }
        }

        private int? Mark()
        {
            var paragraph = _range.ParagraphSpans().FirstOrDefault();
            return paragraph == null ? (int?)null : paragraph.Item2 - 1;
        }
    }

    /// <summary>
    /// A range's font is its paragraph style's; the stand-in keeps no character formatting to reset.
    /// </summary>
    public class FontClass : Font
    {
        private readonly StyleClass _style;

        internal FontClass(StyleClass style)
        {
            _style = style;
        }

        public int Position { get; set; }
        /// <summary>
        /// Size can only be read here and is always the paragraph style's size. In Word it can be
        /// set, and it reads 9999999 (wdUndefined) for a range whose text has mixed sizes.
        /// </summary>
        public float Size => _style.FontSize;

        public void Reset()
        {
            Position = 0;
        }
    }

    /// <summary>
    /// The stand-in keeps no paragraph formatting beside the style and list, so there is none to reset.
    /// </summary>
    public class ParagraphFormatClass : ParagraphFormat
    {
        public void Reset()
        {
        }
    }

    /// <summary>
    /// A table: rows of Columns cells, each cell's text ending in '\a' and each row in one more '\a'.
    /// </summary>
    public class TableClass : Table
    {
        private readonly DocumentClass _document;

        internal TableClass(DocumentClass document, int columns)
        {
            _document = document;
            Columns = columns;
        }

        internal Span Span { get; set; }
        internal int Columns { get; }
        internal Dictionary<Tuple<int, WdBorderType>, BorderClass> Borders { get; } = new Dictionary<Tuple<int, WdBorderType>, BorderClass>();

        public Range Range => new RangeClass(Span.Story, Span.Start, Span.End);
        public Rows Rows => new RowsClass(this, null);

        public void Delete()
        {
            Span.Story.Delete(Span.Start, Span.End);
        }

        /// <summary>
        /// The text of each cell (without its mark), row by row.
        /// </summary>
        internal IEnumerable<Tuple<int, int>> CellSpans()
        {
            return RowSpans().SelectMany(r => RowCells(r));
        }

        internal List<Tuple<int, int>> RowSpans()
        {
            var rows = new List<Tuple<int, int>>();
            var start = Span.Start;
            var marks = 0;
            for (var i = Span.Start; i < Span.End; i++)
            {
                if (Span.Story[i] == Story.CellMark && ++marks % (Columns + 1) == 0)
                {
                    rows.Add(Tuple.Create(start, i + 1));
                    start = i + 1;
                }
            }
            return rows;
        }

        internal IEnumerable<Tuple<int, int>> RowCells(Tuple<int, int> row)
        {
            var start = row.Item1;
            for (var i = row.Item1; i < row.Item2 - 1; i++)
            {
                if (Span.Story[i] == Story.CellMark)
                {
                    yield return Tuple.Create(start, i);
                    start = i + 1;
                }
            }
        }

        internal void AddRow()
        {
            var marks = new string(Story.CellMark, Columns + 1);
            var end = Span.End;
            var position = Span.Story.Insert(end, marks);
            Span.End = position + marks.Length;
        }

        internal CellClass Cell(Tuple<int, int> cell)
        {
            return new CellClass(this, CellSpans().ToList().IndexOf(cell));
        }
    }

    public class TablesClass : Tables
    {
        private readonly List<TableClass> _tables;

        internal TablesClass(List<TableClass> tables)
        {
            _tables = tables;
        }

        public int Count => _tables.Count;

        public Table this[int Index] => _tables.ElementAtOrDefault(Index - 1) ?? throw new COMException("The requested member of the collection does not exist.");

        public IEnumerator GetEnumerator()
        {
            return _tables.GetEnumerator();
        }
    }

    /// <summary>
    /// A row, by its place in the table; its cells likewise, so they follow edits.
    /// </summary>
    public class RowClass : Row
    {
        private readonly TableClass _table;

        internal RowClass(TableClass table, int index)
        {
            _table = table;
            Index = index;
        }

        public Cells Cells => new CellsClass(Enumerable.Range((Index - 1) * _table.Columns, _table.Columns).Select(i => new CellClass(_table, i)).ToList());
        public int Index { get; }
        public Range Range => new RangeClass(_table.Span.Story, Span().Item1, Span().Item2);

        public void Delete()
        {
            _table.Span.Story.Delete(Span().Item1, Span().Item2);
        }

        private Tuple<int, int> Span()
        {
            return _table.RowSpans()[Index - 1];
        }
    }

    /// <summary>
    /// A table's rows, or those of it a range touches.
    /// </summary>
    public class RowsClass : Rows
    {
        private readonly TableClass _table;
        private readonly RangeClass _range;

        internal RowsClass(TableClass table, RangeClass range)
        {
            _table = table;
            _range = range;
        }

        public int Count => Items().Count;
        public Row First => Items().FirstOrDefault();

        public Row this[int Index] => Items().ElementAtOrDefault(Index - 1) ?? throw new COMException("The requested member of the collection does not exist.");

        /// <summary>
        /// BeforeRow is ignored, so the new row always goes at the end of the table. Word inserts
        /// it before BeforeRow when that row is given.
        /// </summary>
        public Row Add(ref object BeforeRow)
        {
            _table.AddRow();
            return Items().Last();
        }

        public void Delete()
        {
            var rows = Items();
            rows.Reverse();
            rows.ForEach(r => r.Delete());
        }

        public IEnumerator GetEnumerator()
        {
            return Items().GetEnumerator();
        }

        private List<RowClass> Items()
        {
            if (_table == null)
            {
                return new List<RowClass>();
            }
            var rows = _table.RowSpans();
            return Enumerable.Range(1, rows.Count).Where(i => _range == null || _range.Touches(rows[i - 1])).Select(i => new RowClass(_table, i)).ToList();
        }
    }

    public class CellClass : Cell
    {
        internal CellClass(TableClass table, int index)
        {
            Table = table;
            Index = index;
        }

        internal TableClass Table { get; }
        internal int Index { get; }

        public Range Range
        {
            get
            {
                var cell = Table.CellSpans().ElementAt(Index);
                return new RangeClass(Table.Span.Story, cell.Item1, cell.Item2);
            }
        }
    }

    public class CellsClass : Cells, Borders
    {
        private readonly List<CellClass> _cells;

        internal CellsClass(List<CellClass> cells)
        {
            _cells = cells;
        }

        public Borders Borders => this;
        public int Count => _cells.Count;

        public Cell this[int Index] => _cells.ElementAtOrDefault(Index - 1) ?? throw new COMException("The requested member of the collection does not exist.");

        /// <summary>
        /// The border of the cells: set, it is set on each; read, it is the first cell's.
        /// </summary>
        Border Borders.this[WdBorderType Index] => new BorderClass(_cells.Select(c => Border(c, Index)).ToList());

        public IEnumerator GetEnumerator()
        {
            return _cells.GetEnumerator();
        }

        private static BorderClass Border(CellClass cell, WdBorderType type)
        {
            var key = Tuple.Create(cell.Index, type);
            if (!cell.Table.Borders.TryGetValue(key, out var border))
            {
                border = new BorderClass(null);
                cell.Table.Borders[key] = border;
            }
            return border;
        }
    }

    public class BorderClass : Border
    {
        private readonly List<BorderClass> _borders;
        private WdColor _color = WdColor.wdColorAutomatic;
        private WdLineStyle _lineStyle = WdLineStyle.wdLineStyleNone;
        private WdLineWidth _lineWidth;
        private bool _visible;

        internal BorderClass(List<BorderClass> borders)
        {
            _borders = borders;
        }

        public WdColor Color { get => Read(b => b._color); set => Write(b => b._color = value); }
        public WdLineStyle LineStyle { get => Read(b => b._lineStyle); set => Write(b => b._lineStyle = value); }
        public WdLineWidth LineWidth { get => Read(b => b._lineWidth); set => Write(b => b._lineWidth = value); }
        public bool Visible { get => Read(b => b._visible); set => Write(b => b._visible = value); }

        private T Read<T>(Func<BorderClass, T> read)
        {
            return read(_borders?.FirstOrDefault() ?? this);
        }

        private void Write(Action<BorderClass> write)
        {
            (_borders ?? new List<BorderClass> { this }).ForEach(write);
        }
    }

    /// <summary>
    /// A picture in the text, one '\u0001' character; it keeps the path it came from, not its bytes.
    /// </summary>
    public class InlineShapeClass : InlineShape
    {
        internal Span Span { get; set; }
        internal string Source { get; set; }

        public string AlternativeText { get; set; } = string.Empty;
        public float Height { get; set; }
        public MsoTriState LockAspectRatio { get; set; } = MsoTriState.msoTrue;
        public float Width { get; set; }
        public Range Range => new RangeClass(Span.Story, Span.Start, Span.End);

        public void Select()
        {
            Span.Story.Document.Window.SelectionObject.Show(Span.Story, Span.Start, Span.End, null);
        }

        internal InlineShapeClass CopyFor(DocumentClass document)
        {
            return new InlineShapeClass { Source = Source, AlternativeText = AlternativeText, Height = Height, LockAspectRatio = LockAspectRatio, Width = Width };
        }
    }

    public class InlineShapesClass : InlineShapes
    {
        private readonly RangeClass _range;

        internal InlineShapesClass(RangeClass range)
        {
            _range = range;
        }

        public int Count => Items().Count;

        /// <summary>
        /// Inserts the picture at the start of the collection's range, or in place of Range; its
        /// size is the image's own (in points), or one inch square when the image cannot be read.
        /// </summary>
        public InlineShape AddPicture(string FileName, ref object LinkToFile, ref object SaveWithDocument, ref object Range)
        {
            // LinkToFile and SaveWithDocument are ignored. Word links or embeds the picture as
            // they say, while this stub only records the file's path.
            if (!File.Exists(FileName))
            {
                throw new COMException("The file " + FileName + " cannot be found.");
            }
            var shape = new InlineShapeClass { Source = FileName, Width = 72, Height = 72 };
            try
            {
                using (var image = Image.FromFile(FileName))
                {
                    shape.Width = image.Width * 72f / image.HorizontalResolution;
                    shape.Height = image.Height * 72f / image.VerticalResolution;
                }
            }
            catch (Exception)
            {
            }
            var target = Range as RangeClass;
            var story = (target ?? _range).Story;
            int position;
            if (target != null)
            {
                story.Delete(target.Start, target.End);
                position = story.Insert(target.Start, Story.PictureMark.ToString());
            }
            else
            {
                position = story.Insert(_range.Start, Story.PictureMark.ToString());
            }
            shape.Span = new Span(SpanKind.Picture, shape, position, position + 1);
            story.Attach(shape.Span);
            return shape;
        }

        public IEnumerator GetEnumerator()
        {
            return Items().GetEnumerator();
        }

        private List<InlineShapeClass> Items()
        {
            return _range.Story.SpansOf(SpanKind.Picture).Where(s => _range.Touches(Tuple.Create(s.Start, s.End))).Select(s => (InlineShapeClass)s.Owner).ToList();
        }
    }

    /// <summary>
    /// A floating shape in a story (the main text or a header/footer), with its own text frame.
    /// </summary>
    public class ShapeClass : Shape, FillFormat, LineFormat
    {
        private readonly DocumentClass _document;
        private MsoTriState _visible = MsoTriState.msoTrue;

        internal ShapeClass(DocumentClass document, Story owner)
        {
            _document = document;
            Owner = owner;
            Frame = new TextFrameClass(new Story(document, WdStoryType.wdTextFrameStory));
        }

        internal Story Owner { get; set; }
        internal TextFrameClass Frame { get; }
        internal string PictureFile { get; set; }
        internal MsoTriState LineVisible { get; set; } = MsoTriState.msoTrue;

        public string AlternativeText { get; set; } = string.Empty;
        public MsoAutoShapeType AutoShapeType { get; set; } = MsoAutoShapeType.msoShapeRectangle;
        public FillFormat Fill => this;
        public float Height { get; set; } = 72;
        public LineFormat Line => this;
        public string Name { get; set; }
        public TextFrame TextFrame => Frame;
        public MsoShapeType Type { get; set; } = MsoShapeType.msoAutoShape;
        public float Width { get; set; } = 72;
        public float Weight { get; set; } = 0.75f;

        MsoTriState LineFormat.Visible
        {
            get { return LineVisible; }
            set { LineVisible = value; }
        }

        public MsoTriState Visible
        {
            get { return _visible; }
            set { _visible = value; _document.Changed(); }
        }

        public void Delete()
        {
            Owner.Shapes.Remove(this);
            _document.Changed();
        }

        /// <summary>
        /// Replace is ignored, so the selection becomes this shape alone. In Word, a false Replace
        /// adds the shape to those already selected.
        /// </summary>
        public void Select(ref object Replace)
        {
            var selection = _document.Window.SelectionObject;
            selection.Show(selection.Story, selection.Start, selection.End, new List<ShapeClass> { this });
        }

        public void Select()
        {
            object missing = System.Reflection.Missing.Value;
            Select(ref missing);
        }

        /// <summary>
        /// Fills the shape with the picture (its path is kept).
        /// </summary>
        public void UserPicture(string PictureFile)
        {
            if (!File.Exists(PictureFile))
            {
                throw new COMException("The file " + PictureFile + " cannot be found.");
            }
            this.PictureFile = PictureFile;
            _document.Changed();
        }

        internal ShapeClass CopyFor(DocumentClass document)
        {
            var copy = new ShapeClass(document, Owner)
            {
                AlternativeText = AlternativeText, AutoShapeType = AutoShapeType, Height = Height, Name = Name, Type = Type, Width = Width, Weight = Weight,
                PictureFile = PictureFile, LineVisible = LineVisible, _visible = _visible
            };
            var frame = copy.Frame;
            frame.MarginBottom = Frame.MarginBottom;
            frame.MarginLeft = Frame.MarginLeft;
            frame.MarginRight = Frame.MarginRight;
            frame.MarginTop = Frame.MarginTop;
            frame.Story.Insert(0, Frame.Story.Extract(0, Frame.Story.Length - 1));
            return copy;
        }
    }

    public class ShapesClass : Shapes, ShapeRange
    {
        private readonly List<ShapeClass> _shapes;

        internal ShapesClass(List<ShapeClass> shapes)
        {
            _shapes = shapes;
        }

        public int Count => _shapes.Count;

        public IEnumerator GetEnumerator()
        {
            return _shapes.ToList().GetEnumerator();
        }
    }

    public class TextFrameClass : TextFrame
    {
        internal TextFrameClass(Story story)
        {
            Story = story;
        }

        internal Story Story { get; }

        public float MarginBottom { get; set; } = 3.6f;
        public float MarginLeft { get; set; } = 7.2f;
        public float MarginRight { get; set; } = 7.2f;
        public float MarginTop { get; set; } = 3.6f;
        public Range TextRange => Story.WholeRange();
    }

    /// <summary>
    /// A content control: a span without marks of its own, so text typed at its end goes inside.
    /// </summary>
    public class ContentControlClass : ContentControl
    {
        internal ContentControlClass(string id)
        {
            ID = id;
        }

        internal Span Span { get; set; }

        public string ID { get; }
        public bool LockContentControl { get; set; }
        public bool LockContents { get; set; }
        public string Title { get; set; } = string.Empty;
        public Range Range => new RangeClass(Span.Story, Span.Start, Span.End);

        public ContentControl ParentContentControl => Span.Story.SpansOf(SpanKind.Control)
            .Where(s => s != Span && s.Start <= Span.Start && Span.End <= s.End && (s.Start < Span.Start || Span.End < s.End))
            .Select(s => (ContentControl)s.Owner).LastOrDefault();

        internal ContentControlClass CopyFor(DocumentClass document)
        {
            var taken = document.Stories().SelectMany(s => s.SpansOf(SpanKind.Control)).Any(s => ((ContentControlClass)s.Owner).ID == ID);
            return new ContentControlClass(taken || string.IsNullOrEmpty(ID) ? NewId() : ID) { LockContentControl = LockContentControl, LockContents = LockContents, Title = Title };
        }

        internal static string NewId()
        {
            return ((uint)Guid.NewGuid().GetHashCode()).ToString();
        }
    }

    public class ContentControlsClass : ContentControls
    {
        private readonly RangeClass _range;

        internal ContentControlsClass(RangeClass range)
        {
            _range = range;
        }

        public int Count => Items().Count;

        /// <summary>
        /// Wraps Range (by default the collection's range) in a new control.
        /// </summary>
        public ContentControl Add(WdContentControlType Type, ref object Range)
        {
            // Type is ignored. Every control made here is the same kind of span, whereas Word
            // creates a rich text, plain text, picture or other control as Type says.
            var range = Range as RangeClass ?? _range;
            var control = new ContentControlClass(ContentControlClass.NewId());
            control.Span = new Span(SpanKind.Control, control, range.Start, range.End);
            range.Story.Attach(control.Span);
            range.Doc.Changed();
            return control;
        }

        public IEnumerator GetEnumerator()
        {
            return Items().GetEnumerator();
        }

        private List<ContentControlClass> Items()
        {
            return _range.Story.SpansOf(SpanKind.Control).Where(s => s.Start >= _range.Start && s.End <= _range.End).Select(s => (ContentControlClass)s.Owner).ToList();
        }
    }
}
