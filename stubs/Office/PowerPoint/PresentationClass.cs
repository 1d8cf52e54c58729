// Stand-in for Microsoft PowerPoint's interop library (Microsoft.Office.Interop.PowerPoint): a presentation with its designs, layouts, slides, tags and headers/footers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    /// <summary>
    /// A presentation in memory. Any change marks it unsaved; Save and SaveAs write the file
    /// format described in PresentationFile.
    /// </summary>
    public class PresentationClass : Presentation
    {
        private MsoTriState _saved = MsoTriState.msoTrue;
        private MsoLanguageID _defaultLanguageID;
        private MsoTriState _removePersonalInformation = MsoTriState.msoFalse;

        internal PresentationClass(ApplicationClass application, string name)
        {
            Application = application;
            Name = name;
            FullName = name;
            Untitled = true;
            _defaultLanguageID = (MsoLanguageID)System.Globalization.CultureInfo.CurrentCulture.LCID;
            BuiltIn.Changed += Touch;
            Custom.Changed += Touch;
            Tags = new TagsClass(this);
            PageSetup = new PageSetupClass(this);
            NotesMasterPage = new MasterClass(this, null);
            HandoutMasterPage = new MasterClass(this, null);
            Designs = new DesignsClass(DesignList);
            Slides = new SlidesClass(this);
            Windows = new DocumentWindowsClass(() => WindowList);
        }

        internal ApplicationClass Application { get; }
        internal List<DesignClass> DesignList { get; } = new List<DesignClass>();
        internal List<SlideClass> SlideList { get; } = new List<SlideClass>();
        internal List<DocumentWindowClass> WindowList { get; } = new List<DocumentWindowClass>();
        internal DocumentPropertiesClass BuiltIn { get; } = new DocumentPropertiesClass();
        internal DocumentPropertiesClass Custom { get; } = new DocumentPropertiesClass();
        internal MetaPropertiesClass ContentType { get; } = new MetaPropertiesClass();
        internal MasterClass NotesMasterPage { get; }
        internal MasterClass HandoutMasterPage { get; }

        /// <summary>
        /// True until the presentation is saved under a name of its own.
        /// </summary>
        internal bool Untitled { get; set; }

        /// <summary>
        /// The window showing the presentation (selections happen there).
        /// </summary>
        internal DocumentWindowClass ShowingWindow => WindowList.FirstOrDefault() ?? throw new COMException("The presentation has no window.");

        public object BuiltInDocumentProperties => BuiltIn;
        public MetaProperties ContentTypeProperties => ContentType;
        public object CustomDocumentProperties => Custom;

        public MsoLanguageID DefaultLanguageID
        {
            get { return _defaultLanguageID; }
            set { _defaultLanguageID = value; Touch(); }
        }

        public Designs Designs { get; }
        public string FullName { get; private set; }
        public Master HandoutMaster => HandoutMasterPage;
        public bool HasHandoutMaster => true;
        public bool HasNotesMaster => true;
        public MsoTriState HasTitleMaster => MsoTriState.msoFalse;
        public MsoTriState InMergeMode => MsoTriState.msoFalse;
        public string Name { get; private set; }
        public Master NotesMaster => NotesMasterPage;
        public PageSetup PageSetup { get; }
        public MsoTriState ReadOnly { get; internal set; } = MsoTriState.msoFalse;

        public MsoTriState RemovePersonalInformation
        {
            get { return _removePersonalInformation; }
            set { _removePersonalInformation = value; Touch(); }
        }

        /// <summary>
        /// Takes a bool as well as an MsoTriState, as Office does when called late-bound.
        /// </summary>
        public object Saved
        {
            get { return _saved; }
            set { _saved = value is bool flag ? (flag ? MsoTriState.msoTrue : MsoTriState.msoFalse) : (MsoTriState)Convert.ToInt32(value); }
        }

        MsoTriState Presentation.Saved
        {
            get { return _saved; }
            set { _saved = value; }
        }

        public Master SlideMaster => DesignList.FirstOrDefault()?.Master ?? throw new COMException("The presentation has no design.");
        public Slides Slides { get; }
        public Tags Tags { get; }
        public Master TitleMaster => throw new COMException("The presentation has no title master.");
        public DocumentWindows Windows { get; }

        /// <summary>
        /// Every argument but Path is ignored: the same rendition is written whatever format type,
        /// intent, range, handout order or hidden-slide setting is asked for. PowerPoint honours
        /// these, for example writing PDF or XPS as chosen and only the slides in the range.
        /// </summary>
        public void ExportAsFixedFormat(string Path, PpFixedFormatType FixedFormatType, PpFixedFormatIntent Intent, MsoTriState FrameSlides, PpPrintHandoutOrder HandoutOrder, PpPrintOutputType OutputType, MsoTriState PrintHiddenSlides, object PrintRange, PpPrintRangeType RangeType, string SlideShowName, bool IncludeDocProperties, bool KeepIRMSettings, bool DocStructureTags, bool BitmapMissingFonts, bool UseISO19005_1)
        {
            PresentationFile.WriteRendition(this, Path);
        }

        /// <summary>
        /// Type is ignored here, and every built-in and custom property is deleted whatever kind of
        /// information is asked for. PowerPoint removes only the kind of information that Type
        /// names.
        /// </summary>
        public void RemoveDocumentInformation(PpRemoveDocInfoType Type)
        {
            foreach (var properties in new[] { BuiltIn, Custom })
            {
                foreach (DocumentProperty property in properties)
                {
                    property.Delete();
                }
            }
        }

        /// <summary>
        /// Saves to FullName; a presentation never saved goes to the documents folder under its name.
        /// </summary>
        public void Save()
        {
            if (ReadOnly == MsoTriState.msoTrue)
            {
                throw new COMException(Name + " is read-only; save it under another name.");
            }
            var fileName = Untitled ? System.IO.Path.Combine(DocumentsFolder, Name + ".pptx") : FullName;
            SaveAs(fileName, PpSaveAsFileType.ppSaveAsDefault);
        }

        /// <summary>
        /// In a presentation format the presentation takes the new name; other formats are exports.
        /// </summary>
        public void SaveAs(string FileName, PpSaveAsFileType FileFormat = PpSaveAsFileType.ppSaveAsDefault, MsoTriState EmbedTrueTypeFonts = MsoTriState.msoTriStateMixed)
        {
            var cancel = false;
            Application.OnPresentationBeforeSave(this, ref cancel);
            if (cancel)
            {
                return;
            }
            SaveCopyAs(FileName, FileFormat, EmbedTrueTypeFonts);
            if (PresentationFile.IsPresentationFormat(FileFormat))
            {
                FullName = System.IO.Path.GetFullPath(FileName);
                Name = System.IO.Path.GetFileName(FileName);
                Untitled = false;
                ReadOnly = MsoTriState.msoFalse;
                _saved = MsoTriState.msoTrue;
            }
            Application.OnPresentationSave(this);
        }

        public void SaveCopyAs(string FileName, PpSaveAsFileType FileFormat = PpSaveAsFileType.ppSaveAsDefault, MsoTriState EmbedTrueTypeFonts = MsoTriState.msoTriStateMixed)
        {
            if (PresentationFile.IsPresentationFormat(FileFormat))
            {
                PresentationFile.Write(this, FileName);
            }
            else
            {
                PresentationFile.WriteRendition(this, FileName);
            }
        }

        /// <summary>
        /// Closes the presentation and its window, raising the close events (not called by the add-in).
        /// </summary>
        public void Close()
        {
            Application.Close(this);
        }

        private static string DocumentsFolder
        {
            get
            {
                var folder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                return string.IsNullOrEmpty(folder) ? System.IO.Path.GetTempPath() : folder;
            }
        }

        internal void Touch()
        {
            _saved = MsoTriState.msoFalse;
        }

        internal void SetFile(string fileName, bool untitled)
        {
            Untitled = untitled;
            if (!untitled)
            {
                FullName = System.IO.Path.GetFullPath(fileName);
                Name = System.IO.Path.GetFileName(fileName);
            }
            _saved = MsoTriState.msoTrue;
        }

        #region Slides

        internal SlideClass InsertSlide(int index, CustomLayoutClass layout)
        {
            CheckInsertIndex(index);
            var slide = new SlideClass(this, layout);
            slide.ApplyLayout();
            return Insert(index, slide);
        }

        internal SlideClass Insert(int index, SlideClass slide)
        {
            SlideList.Insert(index - 1, slide);
            Touch();
            foreach (var window in WindowList.Where(w => w.CurrentSlide == null))
            {
                window.CurrentSlide = slide;
            }
            Application.OnPresentationNewSlide(slide);
            Application.OnUpdate();
            return slide;
        }

        internal void Remove(SlideClass slide)
        {
            var index = SlideList.IndexOf(slide);
            SlideList.Remove(slide);
            foreach (var window in WindowList.Where(w => w.CurrentSlide == slide))
            {
                window.CurrentSlide = SlideList.ElementAtOrDefault(Math.Min(index, SlideList.Count - 1));
            }
            Forget(slide);
            Touch();
            Application.OnUpdate();
        }

        /// <summary>
        /// Copies slides of another presentation to position index. Keeping the source formatting
        /// brings each slide's design along (a design whose name is taken becomes "1_Name", "2_Name", ...);
        /// otherwise the slide takes the layout of the same name in the design of the slide shown.
        /// </summary>
        internal List<SlideClass> Import(PresentationClass source, IEnumerable<SlideClass> slides, int index, bool keepSourceFormatting)
        {
            CheckInsertIndex(index);
            var designs = new Dictionary<DesignClass, DesignClass>();
            var inserted = new List<SlideClass>();
            foreach (var slide in slides.ToList())
            {
                CustomLayoutClass layout;
                if (keepSourceFormatting)
                {
                    if (!designs.TryGetValue(slide.DesignModel, out var design))
                    {
                        design = designs[slide.DesignModel] = PresentationFile.CopyDesign(slide.DesignModel, this, FreeDesignName(slide.DesignModel.Name));
                    }
                    layout = design.Master.Layouts.First(l => l.Name == slide.LayoutPage.Name);
                }
                else
                {
                    var design = WindowList.FirstOrDefault()?.CurrentSlide?.DesignModel ?? DesignList.First();
                    layout = design.Master.Layouts.FirstOrDefault(l => string.Equals(l.MatchingName, slide.LayoutPage.MatchingName, StringComparison.OrdinalIgnoreCase))
                        ?? design.Master.Layouts.FirstOrDefault(l => l.LayoutType == slide.LayoutPage.LayoutType)
                        ?? design.Master.Layouts.First();
                }
                inserted.Add(Insert(index++, PresentationFile.CopySlide(slide, this, layout)));
            }
            return inserted;
        }

        internal string FreeDesignName(string name)
        {
            var free = name;
            for (var number = 1; DesignList.Any(d => d.Name == free); number++)
            {
                free = number + "_" + name;
            }
            return free;
        }

        /// <summary>
        /// Drops a deleted slide or shape from the windows' selections.
        /// </summary>
        internal void Forget(object item)
        {
            foreach (var window in WindowList)
            {
                window.Forget(item);
            }
        }

        private void CheckInsertIndex(int index)
        {
            if (index < 1 || index > SlideList.Count + 1)
            {
                throw new COMException("Slide index " + index + " is out of range.");
            }
        }

        #endregion
    }

    /// <summary>
    /// A live, read-only view of a list, numbered from 1 like Office's collections.
    /// </summary>
    public class CollectionClass<T> : IEnumerable
    {
        private readonly Func<IList<T>> _items;

        internal CollectionClass(Func<IList<T>> items)
        {
            _items = items;
        }

        public int Count => _items().Count;

        public IEnumerator GetEnumerator()
        {
            return _items().ToList().GetEnumerator();
        }

        internal T ItemAt(int index)
        {
            return index >= 1 && index <= Count ? _items()[index - 1] : throw new COMException("Item " + index + " is out of range.");
        }
    }

    public class PageSetupClass : PageSetup
    {
        private readonly PresentationClass _presentation;
        private float _slideHeight = 540;
        private float _slideWidth = 960;

        internal PageSetupClass(PresentationClass presentation)
        {
            _presentation = presentation;
        }

        public float SlideHeight
        {
            get { return _slideHeight; }
            set { _slideHeight = value; _presentation.Touch(); }
        }

        public float SlideWidth
        {
            get { return _slideWidth; }
            set { _slideWidth = value; _presentation.Touch(); }
        }
    }

    /// <summary>
    /// Name/value tags in the order they were added; names match case-insensitively.
    /// </summary>
    public class TagsClass : Tags
    {
        /// <summary>
        /// PowerPoint's error code for a tag that can't be found.
        /// </summary>
        internal const int TagNotFound = unchecked((int)0x80048240);

        private readonly PresentationClass _presentation;

        internal TagsClass(PresentationClass presentation)
        {
            _presentation = presentation;
        }

        internal List<KeyValuePair<string, string>> List { get; } = new List<KeyValuePair<string, string>>();

        public int Count => List.Count;

        /// <summary>
        /// A missing tag fails here with TagNotFound. PowerPoint's Tags item instead returns an
        /// empty string for a name it doesn't hold.
        /// </summary>
        public string this[string Name]
        {
            get
            {
                var index = IndexOf(Name);
                return index >= 0 ? List[index].Value : throw new COMException("The tag " + Name + " could not be found.", TagNotFound);
            }
        }

        public void Add(string Name, string Value)
        {
            var index = IndexOf(Name);
            if (index >= 0)
            {
                List[index] = new KeyValuePair<string, string>(List[index].Key, Value);
            }
            else
            {
                // The name is stored as the caller spelled it. PowerPoint stores tag names in
                // upper case, so there Name(Index) gives them upper-cased, while this stub gives
                // back the caller's spelling.
                List.Add(new KeyValuePair<string, string>(Name, Value));
            }
            _presentation.Touch();
        }

        public string Name(int Index)
        {
            if (Index < 1 || Index > List.Count)
            {
                throw new COMException("The tag " + Index + " could not be found.", TagNotFound);
            }
            return List[Index - 1].Key;
        }

        private int IndexOf(string name)
        {
            return List.FindIndex(t => string.Equals(t.Key, name, StringComparison.OrdinalIgnoreCase));
        }
    }

    #region Designs, masters and layouts

    public class DesignsClass : CollectionClass<DesignClass>, Designs
    {
        internal DesignsClass(List<DesignClass> designs)
            : base(() => designs)
        {
        }

        public Design this[int Index] => ItemAt(Index);
    }

    public class DesignClass : Design
    {
        private readonly PresentationClass _presentation;

        internal DesignClass(PresentationClass presentation, string name)
        {
            _presentation = presentation;
            Name = name;
            Master = new MasterClass(presentation, this);
        }

        internal MasterClass Master { get; }

        public MsoTriState HasTitleMaster => MsoTriState.msoFalse;
        public string Name { get; }
        public Master SlideMaster => Master;
        public Master TitleMaster => throw new COMException("The design " + Name + " has no title master.");

        /// <summary>
        /// Fails while a slide uses the design or when it is the last one.
        /// </summary>
        public void Delete()
        {
            if (_presentation.SlideList.Any(s => s.DesignModel == this) || _presentation.DesignList.Count == 1)
            {
                throw new COMException("The design " + Name + " is in use.");
            }
            _presentation.DesignList.Remove(this);
            _presentation.Touch();
        }
    }

    /// <summary>
    /// A design's slide master (with its custom layouts), or the notes or handout master.
    /// </summary>
    public class MasterClass : PageClass, Master
    {
        internal MasterClass(PresentationClass presentation, DesignClass design)
            : base(presentation, design == null)
        {
            Design = design;
            CustomLayouts = new CustomLayoutsClass(this);
        }

        internal DesignClass Design { get; }
        internal List<CustomLayoutClass> Layouts { get; } = new List<CustomLayoutClass>();

        public CustomLayouts CustomLayouts { get; }

        /// <summary>
        /// The stand-in keeps no theme apart from the design.
        /// </summary>
        public object Theme => Design;
    }

    public class CustomLayoutsClass : CollectionClass<CustomLayoutClass>, CustomLayouts
    {
        private readonly MasterClass _master;

        internal CustomLayoutsClass(MasterClass master)
            : base(() => master.Layouts)
        {
            _master = master;
        }

        [System.Runtime.CompilerServices.IndexerName("Items")]
        public CustomLayout this[int Index] => ItemAt(Index);

        /// <summary>
        /// The layout at a 1-based position (what late-bound callers invoke).
        /// </summary>
        public CustomLayout Item(int Index)
        {
            return ItemAt(Index);
        }

        /// <summary>
        /// Adds the layouts on the clipboard to this master; a name that is taken becomes "1_Name", ...
        /// </summary>
        public CustomLayout Paste()
        {
            var source = PresentationFile.FromClipboard(_master.Presentation.Application, PresentationFile.SlidesFormat);
            CustomLayoutClass pasted = null;
            foreach (var layout in source.DesignList.SelectMany(d => d.Master.Layouts))
            {
                var name = layout.Name;
                for (var number = 1; _master.Layouts.Any(l => l.Name == name); number++)
                {
                    name = number + "_" + layout.Name;
                }
                pasted = PresentationFile.CopyLayout(layout, _master, name);
            }
            _master.Presentation.Touch();
            return pasted ?? throw new COMException("The clipboard holds no layout.");
        }
    }

    public class CustomLayoutClass : PageClass, CustomLayout
    {
        internal CustomLayoutClass(MasterClass master, string name, string matchingName, PpSlideLayout layoutType)
            : base(master.Presentation, false)
        {
            Master = master;
            Name = name;
            MatchingName = matchingName;
            LayoutType = layoutType;
        }

        internal MasterClass Master { get; }
        internal DesignClass Design => Master.Design;
        internal string Name { get; }
        internal PpSlideLayout LayoutType { get; }

        public string MatchingName { get; }

        /// <summary>
        /// Puts the layout (in a design of its own) on the clipboard.
        /// </summary>
        public void Copy()
        {
            PresentationFile.ToClipboard(PresentationFile.SlidesFormat, Presentation, new SlideClass[0], l => l == this);
        }
    }

    public class HeadersFootersClass : HeadersFooters
    {
        private readonly bool _hasHeader;
        private readonly HeaderFooter _header;

        internal HeadersFootersClass(PresentationClass presentation, bool hasHeader)
        {
            _hasHeader = hasHeader;
            _header = new HeaderFooterClass(presentation);
            DateAndTime = new HeaderFooterClass(presentation);
            Footer = new HeaderFooterClass(presentation);
            SlideNumber = new HeaderFooterClass(presentation);
        }

        public HeaderFooter DateAndTime { get; }
        public HeaderFooter Footer { get; }

        /// <summary>
        /// Only notes and handouts have a header.
        /// </summary>
        public HeaderFooter Header => _hasHeader ? _header : throw new COMException("Slides have no header.");

        public HeaderFooter SlideNumber { get; }

        internal IEnumerable<KeyValuePair<string, HeaderFooter>> All => new Dictionary<string, HeaderFooter>
        {
            ["DateAndTime"] = DateAndTime,
            ["Footer"] = Footer,
            ["Header"] = _header,
            ["SlideNumber"] = SlideNumber
        };
    }

    public class HeaderFooterClass : HeaderFooter
    {
        private readonly PresentationClass _presentation;
        private string _text = string.Empty;
        private MsoTriState _useFormat = MsoTriState.msoTrue;
        private MsoTriState _visible = MsoTriState.msoFalse;

        internal HeaderFooterClass(PresentationClass presentation)
        {
            _presentation = presentation;
        }

        public string Text
        {
            get { return _text; }
            set { _text = value ?? string.Empty; _presentation.Touch(); }
        }

        public MsoTriState UseFormat
        {
            get { return _useFormat; }
            set { _useFormat = value; _presentation.Touch(); }
        }

        public MsoTriState Visible
        {
            get { return _visible; }
            set { _visible = value; _presentation.Touch(); }
        }
    }

    #endregion

    #region Slides

    public class SlidesClass : CollectionClass<SlideClass>, Slides
    {
        private readonly PresentationClass _presentation;

        internal SlidesClass(PresentationClass presentation)
            : base(() => presentation.SlideList)
        {
            _presentation = presentation;
        }

        public Slide this[int Index] => ItemAt(Index);

        /// <summary>
        /// Uses the first layout of the first design made for that kind of slide (else the first layout).
        /// </summary>
        public Slide Add(int Index, PpSlideLayout Layout)
        {
            var layouts = _presentation.DesignList.First().Master.Layouts;
            return _presentation.InsertSlide(Index, layouts.FirstOrDefault(l => l.LayoutType == Layout) ?? layouts.First());
        }

        public Slide AddSlide(int Index, CustomLayout pCustomLayout)
        {
            if (!(pCustomLayout is CustomLayoutClass layout) || layout.Presentation != _presentation)
            {
                throw new COMException("The layout is not one of this presentation's.");
            }
            return _presentation.InsertSlide(Index, layout);
        }

        /// <summary>
        /// Inserts slides SlideStart..SlideEnd of a presentation file after slide Index, with their designs.
        /// </summary>
        public int InsertFromFile(string FileName, int Index, int SlideStart = 1, int SlideEnd = -1)
        {
            var source = PresentationFile.Read(_presentation.Application, FileName);
            var last = SlideEnd == -1 ? source.SlideList.Count : SlideEnd;
            var slides = source.SlideList.Skip(SlideStart - 1).Take(last - SlideStart + 1);
            return _presentation.Import(source, slides, Index + 1, true).Count;
        }

        public SlideRange Range()
        {
            return new SlideRangeClass(_presentation.SlideList.ToList<PageClass>());
        }
    }

    /// <summary>
    /// Some slides (or a slide's notes page).
    /// </summary>
    public class SlideRangeClass : CollectionClass<PageClass>, SlideRange
    {
        internal SlideRangeClass(IList<PageClass> pages)
            : base(() => pages)
        {
        }

        public Shapes Shapes => Count > 0 ? ItemAt(1).Shapes : throw new COMException("The range holds no slide.");
    }

    public class SlideClass : PageClass, Slide
    {
        private CustomLayoutClass _layout;

        internal SlideClass(PresentationClass presentation, CustomLayoutClass layout)
            : base(presentation, false)
        {
            _layout = layout;
            Notes = new NotesPageClass(this);
        }

        internal CustomLayoutClass LayoutPage => _layout;
        internal NotesPageClass Notes { get; }
        internal DesignClass DesignModel => _layout.Design;

        /// <summary>
        /// Setting a layout (even the same one) applies it again: the slide's placeholders take
        /// the layout's bounds and the layout's missing placeholders are added.
        /// </summary>
        public CustomLayout CustomLayout
        {
            get { return _layout; }
            set
            {
                if (!(value is CustomLayoutClass layout) || layout.Presentation != Presentation)
                {
                    throw new COMException("The layout is not one of this presentation's.");
                }
                _layout = layout;
                ApplyLayout();
                Presentation.Touch();
            }
        }

        public Design Design => _layout.Design;
        public PpSlideLayout Layout => _layout.LayoutType;

        public SlideRange NotesPage => new SlideRangeClass(new PageClass[] { Notes });
        public dynamic Parent => Presentation;
        public int SlideIndex => Presentation.SlideList.IndexOf(this) + 1;

        internal override string SlideNumberText => SlideIndex.ToString();

        /// <summary>
        /// Puts the slide (with its design) on the clipboard.
        /// </summary>
        public void Copy()
        {
            Presentation.Application.CopySlides(Presentation, new[] { this });
        }

        public void Delete()
        {
            Presentation.Remove(this);
        }

        public void Select()
        {
            Presentation.ShowingWindow.ShowSlide(this);
        }

        internal void ApplyLayout()
        {
            var applied = new List<ShapeClass>();
            foreach (var layoutShape in _layout.ShapeList.List.Where(s => s.PlaceholderType != null))
            {
                var shape = ShapeList.List.FirstOrDefault(s => s.PlaceholderType == layoutShape.PlaceholderType && !applied.Contains(s))
                    ?? AddPlaceholder(layoutShape.PlaceholderType.Value, NewShapeName(ShapeClass.PlaceholderKind(layoutShape.PlaceholderType.Value)));
                shape.SetBounds(layoutShape.Left, layoutShape.Top, layoutShape.Width, layoutShape.Height);
                applied.Add(shape);
            }
        }
    }

    /// <summary>
    /// A slide's notes page; it holds the notes in a body placeholder.
    /// </summary>
    public class NotesPageClass : PageClass
    {
        private readonly SlideClass _slide;

        internal NotesPageClass(SlideClass slide)
            : base(slide.Presentation, true)
        {
            _slide = slide;
            AddPlaceholder(PpPlaceholderType.ppPlaceholderBody, "Notes Placeholder 2").SetBounds(54, 342, 432, 324);
        }

        internal override string SlideNumberText => _slide.SlideNumberText;
    }

    #endregion
}
