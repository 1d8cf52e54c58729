// Stand-in for Microsoft Word's interop library (Microsoft.Office.Interop.Word): bookmarks, variables, styles, sections, headers/footers and fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    public class BookmarkClass : Bookmark
    {
        private readonly Span _span;

        internal BookmarkClass(DocumentClass document, string name, Story story, int start, int end)
        {
            Name = name;
            _span = new Span(SpanKind.Bookmark, this, start, end);
            story.Attach(_span);
            document.Changed();
        }

        public string Name { get; }
        public bool Empty => _span.Start == _span.End;
        public Range Range => new RangeClass(_span.Story, _span.Start, _span.End);

        public int Start
        {
            get { return _span.Start; }
            set { _span.Start = Math.Max(0, Math.Min(value, _span.Story.Length)); _span.End = Math.Max(_span.Start, _span.End); }
        }

        public int End
        {
            get { return _span.End; }
            set { _span.End = Math.Max(0, Math.Min(value, _span.Story.Length)); _span.Start = Math.Min(_span.Start, _span.End); }
        }

        public void Delete()
        {
            _span.Removed = true;
            _span.Story.Detach(_span);
            _span.Story.Document.Changed();
        }
    }

    /// <summary>
    /// A document's bookmarks (by name) or those inside a range (in text order).
    /// </summary>
    public class BookmarksClass : Bookmarks
    {
        private readonly DocumentClass _document;
        private readonly RangeClass _range;

        internal BookmarksClass(DocumentClass document, RangeClass range)
        {
            _document = document;
            _range = range;
        }

        public int Count => Items().Count;

        /// <summary>
        /// Marks Range (by default the collection's range, or the selection); a bookmark of the
        /// same name moves there.
        /// </summary>
        public Bookmark Add(string Name, object Range)
        {
            var range = Range as RangeClass ?? _range ?? _document.Window.SelectionObject;
            _document.BookmarkNamed(Name)?.Delete();
            // Any string is accepted as a bookmark name here, unlike Word, which raises an error
            // for a name that does not start with a letter, contains spaces or other invalid
            // characters, or is longer than 40 characters.
            return new BookmarkClass(_document, Name, range.Story, range.Start, range.End);
        }

        /// <summary>
        /// Explicit, so that a late-bound caller, passing the range by value, finds the one above.
        /// </summary>
        Bookmark Bookmarks.Add(string Name, ref object Range)
        {
            return Add(Name, Range);
        }

        public bool Exists(string Name)
        {
            return _document.BookmarkNamed(Name) != null;
        }

        public Bookmark Item(ref object Index)
        {
            var items = Items();
            var found = Index is string name ? items.FirstOrDefault(b => string.Equals(b.Name, name, StringComparison.OrdinalIgnoreCase)) : items.ElementAtOrDefault(Convert.ToInt32(Index) - 1);
            return found ?? throw new COMException("The requested member of the collection does not exist.");
        }

        public Bookmark Item(object Index)
        {
            return Item(ref Index);
        }

        /// <summary>
        /// The default member, as late-bound callers index the collection.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("Default")]
        public Bookmark this[object Index] => Item(ref Index);

        public IEnumerator GetEnumerator()
        {
            return Items().GetEnumerator();
        }

        private List<BookmarkClass> Items()
        {
            if (_range == null)
            {
                return _document.Stories().SelectMany(s => s.SpansOf(SpanKind.Bookmark)).Select(s => (BookmarkClass)s.Owner).OrderBy(b => b.Name, StringComparer.OrdinalIgnoreCase).ToList();
            }
            return _range.Story.SpansOf(SpanKind.Bookmark).Where(s => s.Start >= _range.Start && s.End <= _range.End).Select(s => (BookmarkClass)s.Owner).ToList();
        }
    }

    public class VariableClass : Variable
    {
        private readonly DocumentClass _document;
        private string _value;

        internal VariableClass(DocumentClass document, string name, string value)
        {
            _document = document;
            Name = name;
            _value = value;
        }

        public string Name { get; }

        public string Value
        {
            get { return _value; }
            set { _value = value; _document.Changed(); }
        }

        public void Delete()
        {
            _document.VariableList.Remove(this);
            _document.Changed();
        }
    }

    public class VariablesClass : Variables
    {
        private readonly DocumentClass _document;

        internal VariablesClass(DocumentClass document)
        {
            _document = document;
        }

        public int Count => _document.VariableList.Count;

        public Variable this[object Index]
        {
            get
            {
                var list = _document.VariableList;
                var found = Index is string name ? list.FirstOrDefault(v => string.Equals(v.Name, name, StringComparison.OrdinalIgnoreCase)) : list.ElementAtOrDefault(Convert.ToInt32(Index) - 1);
                return found ?? throw new COMException("The requested member of the collection does not exist.");
            }
        }

        public Variable Add(string Name, ref object Value)
        {
            if (_document.VariableList.Any(v => string.Equals(v.Name, Name, StringComparison.OrdinalIgnoreCase)))
            {
                throw new COMException("A variable named " + Name + " already exists.");
            }
            var variable = new VariableClass(_document, Name, RangeClass.IsGiven(Value) ? Convert.ToString(Value, CultureInfo.InvariantCulture) : string.Empty);
            _document.VariableList.Add(variable);
            _document.Changed();
            return variable;
        }

        public IEnumerator GetEnumerator()
        {
            return _document.VariableList.ToList().GetEnumerator();
        }
    }

    public class StyleClass : Style
    {
        internal StyleClass(StylesClass owner, string name, WdStyleType type, int builtinId)
        {
            Owner = owner;
            NameLocal = name;
            Type = type;
            BuiltinId = builtinId;
            if (type == WdStyleType.wdStyleTypeList)
            {
                ListTemplate = new ListTemplateClass { Name = name };
            }
        }

        internal StylesClass Owner { get; }
        internal int BuiltinId { get; }
        internal bool Deleted { get; private set; }
        internal float FontSize { get; set; } = 11;

        public WdLanguageID LanguageID { get; set; } = (WdLanguageID)CultureInfo.CurrentCulture.LCID;
        public ListTemplate ListTemplate { get; internal set; }
        public string NameLocal { get; }
        public WdStyleType Type { get; }

        /// <summary>
        /// Removes a style the document defined; its paragraphs read as Normal.
        /// </summary>
        public void Delete()
        {
            if (BuiltinId != 0)
            {
                throw new COMException("A built-in style cannot be deleted.");
            }
            Deleted = true;
            Owner.List.Remove(this);
        }
    }

    /// <summary>
    /// A document's styles: the built-in ones the add-in refers to, and those its files define.
    /// </summary>
    public class StylesClass : Styles
    {
        private static readonly Dictionary<int, string> BuiltIn = BuiltInStyles();

        internal StylesClass(DocumentClass document)
        {
            Document = document;
            foreach (var style in BuiltIn.OrderByDescending(s => s.Key))
            {
                List.Add(new StyleClass(this, style.Value, style.Key == -66 ? WdStyleType.wdStyleTypeCharacter : WdStyleType.wdStyleTypeParagraph, style.Key));
            }
            Normal = List[0];
        }

        internal DocumentClass Document { get; }
        internal List<StyleClass> List { get; } = new List<StyleClass>();
        internal StyleClass Normal { get; }

        public int Count => List.Count;

        /// <summary>
        /// By name (any case), by WdBuiltinStyle id (negative), or by 1-based position.
        /// </summary>
        public Style this[object Index]
        {
            get
            {
                StyleClass found;
                if (Index is string name)
                {
                    found = Find(name);
                }
                else
                {
                    var number = Convert.ToInt32(Index, CultureInfo.InvariantCulture);
                    // Only the built-in styles listed in BuiltInStyles exist in this stub, so a
                    // negative WdBuiltinStyle id outside that list throws here, whereas Word
                    // returns any built-in style by its id.
                    found = number < 0 ? List.FirstOrDefault(s => s.BuiltinId == number) : List.ElementAtOrDefault(number - 1);
                }
                return found ?? throw new COMException("The requested member of the collection does not exist.");
            }
        }

        public IEnumerator GetEnumerator()
        {
            return List.ToList().GetEnumerator();
        }

        private static Dictionary<int, string> BuiltInStyles()
        {
            var styles = new Dictionary<int, string>
            {
                [-1] = "Normal",
                [-32] = "Header",
                [-33] = "Footer",
                [-35] = "Caption",
                [-63] = "Title",
                [-66] = "Default Paragraph Font",
                [-75] = "Subtitle",
                [-180] = "List Paragraph"
            };
            for (var level = 1; level <= 9; level++)
            {
                styles[-1 - level] = "Heading " + level;
                styles[-19 - level] = "TOC " + level;
            }
            return styles;
        }

        internal StyleClass Find(string name)
        {
            return List.FirstOrDefault(s => string.Equals(s.NameLocal, name, StringComparison.OrdinalIgnoreCase));
        }

        internal StyleClass Add(string name, WdStyleType type)
        {
            var style = new StyleClass(this, name, type, 0);
            List.Add(style);
            return style;
        }

        internal StyleClass Adopt(StyleClass other)
        {
            var style = Find(other.NameLocal);
            if (style == null)
            {
                style = Add(other.NameLocal, other.Type);
                style.FontSize = other.FontSize;
                style.ListTemplate = other.ListTemplate;
            }
            return style;
        }
    }

    public class ListTemplateClass : ListTemplate, ListLevels
    {
        internal string Name { get; set; }

        private readonly ListLevelClass[] _levels = Enumerable.Range(0, 9).Select(i => new ListLevelClass()).ToArray();

        public ListLevels ListLevels => this;

        /// <summary>
        /// An index outside 1 to 9 throws IndexOutOfRangeException from the array in this stub,
        /// unlike Word, which raises a COMException for a missing collection member.
        /// </summary>
        public ListLevel this[int Index] => _levels[Index - 1];
    }

    public class ListLevelClass : ListLevel
    {
        public string LinkedStyle { get; set; } = string.Empty;
    }

    /// <summary>
    /// A section of the main story: its page setup and its headers and footers.
    /// </summary>
    public class SectionClass : Section
    {
        private readonly DocumentClass _document;

        internal SectionClass(DocumentClass document)
        {
            _document = document;
            Headers = new HeadersFootersClass(this, true);
            Footers = new HeadersFootersClass(this, false);
        }

        internal PageSetupClass Setup { get; private set; } = new PageSetupClass();
        internal DocumentClass Document => _document;

        public HeadersFooters Footers { get; }
        public HeadersFooters Headers { get; }
        public PageSetup PageSetup => Setup;
        public bool ProtectedForForms { get; set; } = true;

        public Range Range
        {
            get
            {
                var index = _document.SectionList.IndexOf(this);
                var main = _document.Main;
                int start = 0, end = main.Length;
                var breaks = 0;
                for (var i = 0; i < main.Length; i++)
                {
                    if (main[i] == Story.SectionMark)
                    {
                        if (breaks == index - 1)
                        {
                            start = i + 1;
                        }
                        if (breaks == index)
                        {
                            end = i + 1;
                            break;
                        }
                        breaks++;
                    }
                }
                return new RangeClass(main, start, end);
            }
        }

        internal int Index => _document.SectionList.IndexOf(this);

        internal SectionClass Copy()
        {
            var copy = new SectionClass(_document) { Setup = Setup.Copy(), ProtectedForForms = ProtectedForForms };
            ((HeadersFootersClass)copy.Headers).CopyFrom((HeadersFootersClass)Headers);
            ((HeadersFootersClass)copy.Footers).CopyFrom((HeadersFootersClass)Footers);
            return copy;
        }

        internal void LinkAll()
        {
            ((HeadersFootersClass)Headers).LinkAll();
            ((HeadersFootersClass)Footers).LinkAll();
        }

        internal IEnumerable<Story> OwnStories()
        {
            return ((HeadersFootersClass)Headers).OwnStories().Concat(((HeadersFootersClass)Footers).OwnStories());
        }
    }

    public class SectionsClass : Sections
    {
        private readonly List<SectionClass> _sections;

        internal SectionsClass(DocumentClass document, List<SectionClass> sections)
        {
            _sections = sections;
        }

        public int Count => _sections.Count;
        public Section First => _sections.First();
        public Section Last => _sections.Last();

        public Section this[int Index] => Index >= 1 && Index <= _sections.Count ? _sections[Index - 1] : throw new COMException("The requested member of the collection does not exist.");

        public IEnumerator GetEnumerator()
        {
            return _sections.ToList().GetEnumerator();
        }
    }

    /// <summary>
    /// A section's page setup (sizes in points).
    /// </summary>
    public class PageSetupClass : PageSetup
    {
        public float BottomMargin { get; set; } = 72;
        public int DifferentFirstPageHeaderFooter { get; set; }
        public WdPaperTray FirstPageTray { get; set; }
        public float LeftMargin { get; set; } = 72;
        public int OddAndEvenPagesHeaderFooter { get; set; }
        public WdOrientation Orientation { get; set; } = WdOrientation.wdOrientPortrait;
        public WdPaperTray OtherPagesTray { get; set; }
        public float RightMargin { get; set; } = 72;
        public float TopMargin { get; set; } = 72;

        internal PageSetupClass Copy()
        {
            return (PageSetupClass)MemberwiseClone();
        }
    }

    /// <summary>
    /// The document's page setup: every section's; a value the sections differ in reads 9999999.
    /// </summary>
    public class DocumentPageSetup : PageSetup
    {
        private const int Undefined = 9999999;
        private readonly DocumentClass _document;

        internal DocumentPageSetup(DocumentClass document)
        {
            _document = document;
        }

        public float BottomMargin { get => Get(p => p.BottomMargin, Undefined); set => Set(p => p.BottomMargin = value); }
        public int DifferentFirstPageHeaderFooter { get => Get(p => p.DifferentFirstPageHeaderFooter, Undefined); set => Set(p => p.DifferentFirstPageHeaderFooter = value); }
        public WdPaperTray FirstPageTray { get => Get(p => p.FirstPageTray, (WdPaperTray)Undefined); set => Set(p => p.FirstPageTray = value); }
        public float LeftMargin { get => Get(p => p.LeftMargin, Undefined); set => Set(p => p.LeftMargin = value); }
        public int OddAndEvenPagesHeaderFooter { get => Get(p => p.OddAndEvenPagesHeaderFooter, Undefined); set => Set(p => p.OddAndEvenPagesHeaderFooter = value); }
        public WdOrientation Orientation { get => Get(p => p.Orientation, (WdOrientation)Undefined); set => Set(p => p.Orientation = value); }
        public WdPaperTray OtherPagesTray { get => Get(p => p.OtherPagesTray, (WdPaperTray)Undefined); set => Set(p => p.OtherPagesTray = value); }
        public float RightMargin { get => Get(p => p.RightMargin, Undefined); set => Set(p => p.RightMargin = value); }
        public float TopMargin { get => Get(p => p.TopMargin, Undefined); set => Set(p => p.TopMargin = value); }

        private T Get<T>(Func<PageSetupClass, T> read, T undefined)
        {
            var values = _document.SectionList.Select(s => read(s.Setup)).Distinct().ToList();
            return values.Count == 1 ? values[0] : undefined;
        }

        private void Set(Action<PageSetupClass> write)
        {
            _document.SectionList.ForEach(s => write(s.Setup));
            _document.Changed();
        }
    }

    /// <summary>
    /// A section's header or footer; linked to the previous section's, it shows (and edits) that one.
    /// </summary>
    public class HeaderFooterClass : HeaderFooter, PageNumbers
    {
        private readonly SectionClass _section;
        private readonly WdHeaderFooterIndex _index;
        private readonly bool _isHeader;
        private bool _linkToPrevious;

        internal HeaderFooterClass(SectionClass section, WdHeaderFooterIndex index, bool isHeader)
        {
            _section = section;
            _index = index;
            _isHeader = isHeader;
            OwnStory = NewStory();
        }

        internal Story OwnStory { get; private set; }

        public PageNumbers PageNumbers => this;
        public bool RestartNumberingAtSection { get; set; }
        public Range Range => Story().WholeRange();
        /// <summary>
        /// Only the shapes of the story this header or footer shows are returned in this stub,
        /// whereas Word's HeaderFooter.Shapes returns the shapes of all headers and footers in the
        /// document.
        /// </summary>
        public Shapes Shapes => new ShapesClass(Story().Shapes);

        /// <summary>
        /// Unlinking keeps what the header showed; linking drops its own text.
        /// </summary>
        public bool LinkToPrevious
        {
            get { return _linkToPrevious && _section.Index > 0; }
            set
            {
                if (value == LinkToPrevious || (value && _section.Index == 0))
                {
                    return;
                }
                var shown = Story();
                _linkToPrevious = value;
                OwnStory = NewStory();
                if (!value)
                {
                    OwnStory.Insert(0, shown.Extract(0, shown.Length - 1));
                }
                _section.Document.Changed();
            }
        }

        internal Story Story()
        {
            return LinkToPrevious ? ((HeadersFootersClass)(_isHeader ? _section.Document.SectionList[_section.Index - 1].Headers : _section.Document.SectionList[_section.Index - 1].Footers)).Get(_index).Story() : OwnStory;
        }

        internal void CopyFrom(HeaderFooterClass other)
        {
            _linkToPrevious = other._linkToPrevious;
            RestartNumberingAtSection = other.RestartNumberingAtSection;
            OwnStory.Insert(0, other.OwnStory.Extract(0, other.OwnStory.Length - 1));
        }

        internal void Load(bool linkToPrevious, bool restartNumbering)
        {
            _linkToPrevious = linkToPrevious;
            RestartNumberingAtSection = restartNumbering;
        }

        internal void Link()
        {
            _linkToPrevious = true;
            OwnStory = NewStory();
        }

        private Story NewStory()
        {
            WdStoryType type;
            switch (_index)
            {
                case WdHeaderFooterIndex.wdHeaderFooterFirstPage:
                    type = _isHeader ? WdStoryType.wdFirstPageHeaderStory : WdStoryType.wdFirstPageFooterStory;
                    break;
                case WdHeaderFooterIndex.wdHeaderFooterEvenPages:
                    type = _isHeader ? WdStoryType.wdEvenPagesHeaderStory : WdStoryType.wdEvenPagesFooterStory;
                    break;
                default:
                    type = _isHeader ? WdStoryType.wdPrimaryHeaderStory : WdStoryType.wdPrimaryFooterStory;
                    break;
            }
            return new Story(_section.Document, type);
        }
    }

    public class HeadersFootersClass : HeadersFooters
    {
        private readonly HeaderFooterClass[] _items;

        internal HeadersFootersClass(SectionClass section, bool isHeaders)
        {
            _items = new[] { WdHeaderFooterIndex.wdHeaderFooterPrimary, WdHeaderFooterIndex.wdHeaderFooterFirstPage, WdHeaderFooterIndex.wdHeaderFooterEvenPages }
                .Select(i => new HeaderFooterClass(section, i, isHeaders)).ToArray();
        }

        public HeaderFooter this[WdHeaderFooterIndex Index] => Get(Index);

        internal HeaderFooterClass Get(WdHeaderFooterIndex index)
        {
            return _items[(int)index - 1];
        }

        internal void CopyFrom(HeadersFootersClass other)
        {
            for (var i = 0; i < _items.Length; i++)
            {
                _items[i].CopyFrom(other._items[i]);
            }
        }

        internal void LinkAll()
        {
            foreach (var item in _items)
            {
                item.Link();
            }
        }

        internal IEnumerable<Story> OwnStories()
        {
            return _items.Where(i => !i.LinkToPrevious).Select(i => i.OwnStory);
        }
    }

    /// <summary>
    /// A field: the span from its begin mark to after its end mark. Its type is the keyword its
    /// code starts with.
    /// </summary>
    public class FieldClass : Field
    {
        private readonly DocumentClass _document;

        internal FieldClass(DocumentClass document)
        {
            _document = document;
        }

        internal Span Span { get; set; }

        public bool Locked { get; set; }
        public bool ShowCodes { get; set; }
        public Range Code => new RangeClass(Span.Story, Span.Start + 1, Separator());
        public Range Result => new RangeClass(Span.Story, Math.Min(Separator() + 1, Span.End - 1), Span.End - 1);

        public WdFieldType Type
        {
            get
            {
                var keyword = Keyword();
                return keyword.Length > 0 && Enum.TryParse("wdField" + keyword, true, out WdFieldType type) ? type : WdFieldType.wdFieldEmpty;
            }
        }

        /// <summary>
        /// Replaces the field by its result.
        /// </summary>
        public void Unlink()
        {
            var story = Span.Story;
            var result = (RangeClass)Result;
            var fragment = story.Extract(result.Start, result.End);
            var start = Span.Start;
            story.Delete(start, Span.End);
            story.Insert(start, fragment);
        }

        /// <summary>
        /// Recomputes the result of the fields the stand-in can compute (AUTHOR, TITLE, DATE,
        /// DOCVARIABLE, DOCPROPERTY, REF, TOC); a locked field keeps its result.
        /// </summary>
        public bool Update()
        {
            if (Locked)
            {
                return true;
            }
            var words = ((RangeClass)Code).Text.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            var argument = words.Length > 1 ? words[1].Trim('"') : string.Empty;
            string text;
            switch (Type)
            {
                case WdFieldType.wdFieldAuthor:
                case WdFieldType.wdFieldTitle:
                    text = Convert.ToString(_document.BuiltInProperties[Type == WdFieldType.wdFieldAuthor ? "Author" : "Title"].Value, CultureInfo.CurrentCulture);
                    break;
                case WdFieldType.wdFieldDate:
                    // The date always uses the culture's short date pattern here, and any \@
                    // picture switch in the field code is ignored, unlike Word, which formats the
                    // date by that switch.
                    text = DateTime.Now.ToString("d", CultureInfo.CurrentCulture);
                    break;
                case WdFieldType.wdFieldDocVariable:
                    text = _document.VariableList.FirstOrDefault(v => string.Equals(v.Name, argument, StringComparison.OrdinalIgnoreCase))?.Value ?? "Error! No document variable supplied.";
                    break;
                case WdFieldType.wdFieldDocProperty:
                    var property = _document.CustomProperties.Cast<DocumentProperty>().Concat(_document.BuiltInProperties.Cast<DocumentProperty>())
                        .FirstOrDefault(p => string.Equals(p.Name, argument, StringComparison.OrdinalIgnoreCase));
                    text = property != null ? Convert.ToString(property.Value, CultureInfo.CurrentCulture) : "Error! Unknown document property name.";
                    break;
                case WdFieldType.wdFieldRef:
                    var bookmark = _document.BookmarkNamed(argument);
                    text = bookmark != null ? bookmark.Range.Text : "Error! Reference source not found.";
                    break;
                case WdFieldType.wdFieldTOC:
                    ((RangeClass)Result).Replace(ContentsOf(words.Length > 2 && words[2].Contains("\\c")));
                    return true;
                default:
                    return true;
            }
            ((RangeClass)Result).Text = text;
            return true;
        }

        internal string Keyword()
        {
            var code = ((RangeClass)Code).Text.Trim();
            var end = code.IndexOf(' ');
            return end < 0 ? code : code.Substring(0, end);
        }

        private int Separator()
        {
            var separator = Span.Story.MatchingFieldEnd(Span.Start, Story.FieldSeparator);
            return separator < 0 || separator >= Span.End ? Span.End - 1 : separator;
        }

        /// <summary>
        /// A table of contents lists the main story's headings; a table of figures its captions.
        /// </summary>
        private Fragment ContentsOf(bool figures)
        {
            var fragment = new Fragment();
            var main = _document.Main;
            var start = 0;
            for (var i = 0; i < main.Length; i++)
            {
                if (main[i] != Story.ParagraphMark)
                {
                    continue;
                }
                var style = _document.StyleOf(main.PropsAt(i));
                var level = style.BuiltinId <= -2 && style.BuiltinId >= -10 ? -1 - style.BuiltinId : 0;
                // Heading levels 1 to 3 are always listed, and any \o switch in the code is
                // ignored, unlike Word, where \o sets the range of outline levels. With figures,
                // every Caption-style paragraph is listed whatever the \c identifier names,
                // whereas Word lists only the items numbered by SEQ fields with that identifier.
                if ((figures ? style.BuiltinId == -35 : level >= 1 && level <= 3) && i > start)
                {
                    var entry = figures ? _document.StyleList.Normal : _document.StyleList.Find("TOC " + level);
                    // Each entry is only the heading's text plus a paragraph mark. Word's entries
                    // also carry page numbers, which this stub leaves out, and hyperlinks when the
                    // \h switch is set.
                    fragment.Append(_document.DisplayText(main, start, i) + Story.ParagraphMark, new ParaProps(entry, null, false));
                }
                start = i + 1;
            }
            return fragment;
        }
    }

    /// <summary>
    /// The fields inside a range (the main story's for the document), in text order.
    /// </summary>
    public class FieldsClass : Fields
    {
        private readonly DocumentClass _document;
        private readonly RangeClass _range;

        internal FieldsClass(DocumentClass document, RangeClass range)
        {
            _document = document;
            _range = range;
        }

        public int Count => Items().Count;

        public Field this[int Index] => Items().ElementAtOrDefault(Index - 1) ?? throw new COMException("The requested member of the collection does not exist.");

        /// <summary>
        /// Replaces Range by a field of Type (wdFieldEmpty: Text is the whole code) and computes its result;
        /// Range is left collapsed in front of the field, so fields added there in turn go before it.
        /// </summary>
        public Field Add(Range Range, ref object Type, ref object Text, ref object PreserveFormatting)
        {
            var range = (RangeClass)Range;
            var type = RangeClass.IsGiven(Type) ? (WdFieldType)Convert.ToInt32(Type) : WdFieldType.wdFieldEmpty;
            var text = RangeClass.IsGiven(Text) ? Convert.ToString(Text, CultureInfo.InvariantCulture) : string.Empty;
            var code = type == WdFieldType.wdFieldEmpty ? text : (type.ToString().Substring("wdField".Length).ToUpperInvariant() + " " + text).Trim();
            var story = range.Story;
            story.Delete(range.Start, range.End);
            var field = new FieldClass(_document);
            var fieldText = Story.FieldBegin + " " + code + " " + Story.FieldSeparator + Story.FieldEnd;
            var start = story.Insert(range.Start, fieldText);
            field.Span = new Span(SpanKind.Field, field, start, start + fieldText.Length);
            story.Attach(field.Span);
            field.Update();
            range.SetRange(start, start);
            return field;
        }

        public IEnumerator GetEnumerator()
        {
            return Items().GetEnumerator();
        }

        private List<FieldClass> Items()
        {
            var fields = _range.Story.SpansOf(SpanKind.Field).Where(s => s.Start >= _range.Start && s.End <= _range.End).ToList();
            foreach (var span in fields)
            {
                ((FieldClass)span.Owner).Span = span;
            }
            return fields.Select(s => (FieldClass)s.Owner).ToList();
        }
    }

    /// <summary>
    /// The document's indexes, tables of authorities, contents or figures: its INDEX, TOA and TOC
    /// fields (a TOC field with a \c switch is a table of figures).
    /// </summary>
    public class FieldTablesClass : Indexes, TablesOfAuthorities, TablesOfContents, TablesOfFigures
    {
        private readonly List<FieldTableClass> _items;

        internal FieldTablesClass(DocumentClass document, WdFieldType type, bool? figures)
        {
            _items = ((FieldsClass)document.Fields).Cast<FieldClass>()
                .Where(f => f.Type == type && (figures == null || ((RangeClass)f.Code).Text.Contains("\\c") == figures.Value))
                .Select(f => new FieldTableClass(f)).ToList();
        }

        public int Count => _items.Count;

        Index Indexes.this[int Index] => Item(Index);
        TableOfAuthorities TablesOfAuthorities.this[int Index] => Item(Index);
        TableOfContents TablesOfContents.this[int Index] => Item(Index);
        TableOfFigures TablesOfFigures.this[int Index] => Item(Index);

        private FieldTableClass Item(int index)
        {
            return _items.ElementAtOrDefault(index - 1) ?? throw new COMException("The requested member of the collection does not exist.");
        }
    }

    public class FieldTableClass : Index, TableOfAuthorities, TableOfContents, TableOfFigures
    {
        private readonly FieldClass _field;

        internal FieldTableClass(FieldClass field)
        {
            _field = field;
        }

        public Range Range => new RangeClass(_field.Span.Story, _field.Span.Start, _field.Span.End);

        public void Update()
        {
            _field.Update();
        }
    }

    public class StoryRangesClass : StoryRanges
    {
        private readonly List<RangeClass> _ranges;

        internal StoryRangesClass(List<RangeClass> ranges)
        {
            _ranges = ranges;
        }

        public int Count => _ranges.Count;

        public IEnumerator GetEnumerator()
        {
            return _ranges.GetEnumerator();
        }
    }
}
