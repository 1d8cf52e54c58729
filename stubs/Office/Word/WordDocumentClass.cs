// Stand-in for Microsoft Word's interop library (Microsoft.Office.Interop.Word): a document, its stories and what it keeps beside its text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    public class DocumentClass : Document
    {
        private readonly DocumentPropertiesClass _builtInProperties = new DocumentPropertiesClass();
        private readonly DocumentPropertiesClass _customProperties = new DocumentPropertiesClass();
        private string _attachedTemplate = string.Empty;
        private string _fullName;
        private string _password;
        private bool _loading;
        private int _lastId;

        internal DocumentClass(ApplicationClass application, string name, bool visible)
        {
            App = application;
            _fullName = name;
            Visible = visible;
            Main = new Story(this, WdStoryType.wdMainTextStory);
            StyleList = new StylesClass(this);
            SectionList.Add(new SectionClass(this));
            Window = new WindowClass(this);
            foreach (var property in new[] { "Title", "Subject", "Keywords", "Comments", "Category", "Company", "Manager" })
            {
                _builtInProperties.Add(property, false, MsoDocProperties.msoPropertyTypeString, string.Empty, Missing.Value);
            }
            _builtInProperties.Add("Author", false, MsoDocProperties.msoPropertyTypeString, Environment.UserName, Missing.Value);
            _builtInProperties.Add("Last Author", false, MsoDocProperties.msoPropertyTypeString, Environment.UserName, Missing.Value);
            _builtInProperties.Add("Creation Date", false, MsoDocProperties.msoPropertyTypeDate, DateTime.Now, Missing.Value);
            _builtInProperties.Add("Last Save Time", false, MsoDocProperties.msoPropertyTypeDate, DateTime.Now, Missing.Value);
            Saved = true;
        }

        internal ApplicationClass App { get; }
        internal Story Main { get; }
        internal StylesClass StyleList { get; }
        internal List<SectionClass> SectionList { get; } = new List<SectionClass>();
        internal List<VariableClass> VariableList { get; } = new List<VariableClass>();
        internal Dictionary<string, ListTemplateClass> ListTemplates { get; } = new Dictionary<string, ListTemplateClass>(StringComparer.OrdinalIgnoreCase);
        internal WindowClass Window { get; }
        internal bool Visible { get; }
        internal bool Closed { get; set; }
        internal DocumentPropertiesClass BuiltInProperties => _builtInProperties;
        internal DocumentPropertiesClass CustomProperties => _customProperties;
        internal CustomXMLPartsClass XmlParts { get; } = new CustomXMLPartsClass();
        internal MetaPropertiesClass ContentType { get; } = new MetaPropertiesClass();
        internal string Password => _password;

        public Window ActiveWindow => Window;
        public Application Application => App;
        public Bookmarks Bookmarks => new BookmarksClass(this, null);
        public DocumentProperties BuiltInDocumentProperties => _builtInProperties;
        public MetaProperties ContentTypeProperties => ContentType;
        public DocumentProperties CustomDocumentProperties => _customProperties;
        public CustomXMLParts CustomXMLParts => XmlParts;
        public Fields Fields => new FieldsClass(this, Main.WholeRange());
        /// <summary>
        /// Like Name, it throws once the document is closed.
        /// </summary>
        public string FullName
        {
            get { return Closed ? throw new COMException("The object has been deleted.") : _fullName; }
        }
        public Indexes Indexes => new FieldTablesClass(this, WdFieldType.wdFieldIndex, null);
        public string Name => System.IO.Path.GetFileName(FullName);
        public PageSetup PageSetup => new DocumentPageSetup(this);
        public string Path => System.IO.Path.GetDirectoryName(FullName) ?? string.Empty;
        public WdProtectionType ProtectionType { get; private set; } = WdProtectionType.wdNoProtection;
        public bool ReadOnly { get; internal set; }
        public bool Saved { get; set; }
        public Sections Sections => new SectionsClass(this, SectionList);
        public Shapes Shapes => new ShapesClass(Main.Shapes);
        public StoryRanges StoryRanges => new StoryRangesClass(Stories().GroupBy(s => s.Type).Select(g => g.First().WholeRange()).ToList());
        public Styles Styles => StyleList;
        public TablesOfAuthorities TablesOfAuthorities => new FieldTablesClass(this, WdFieldType.wdFieldTOA, null);
        public TablesOfContents TablesOfContents => new FieldTablesClass(this, WdFieldType.wdFieldTOC, false);
        public TablesOfFigures TablesOfFigures => new FieldTablesClass(this, WdFieldType.wdFieldTOC, true);
        public bool TrackRevisions { get; set; }
        public Variables Variables => new VariablesClass(this);
        public string WordOpenXML => WordDocumentFile.Write(this, null);

        /// <summary>
        /// Read late-bound by the add-in; the stand-in never saves on its own.
        /// </summary>
        public bool IsInAutosave => false;
        public int CompatibilityMode { get; private set; }

        /// <summary>
        /// Late-bound "doc.Range" (the method read as a property, as Office allows) is the whole main story.
        /// </summary>
        public Range Range => Main.WholeRange();

        /// <summary>
        /// The path of the attached template; setting null or "" attaches the normal template.
        /// </summary>
        public object AttachedTemplate
        {
            get { return App.TemplateFor(_attachedTemplate); }
            set { _attachedTemplate = value is Template template ? System.IO.Path.Combine(template.Path, template.Name) : Convert.ToString(value) ?? string.Empty; }
        }

        public void set_AttachedTemplate(ref object prop)
        {
            AttachedTemplate = prop;
        }

        public void SetCompatibilityMode(int Mode)
        {
            CompatibilityMode = Mode;
        }

        public void Activate()
        {
            App.Activate(this);
        }

        /// <summary>
        /// Closes after DocumentBeforeClose; unsaved changes are saved only when SaveChanges asks so
        /// (a prompt nobody answers saves nothing).
        /// </summary>
        public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
            if (!App.DocumentList.Contains(this))
            {
                throw new COMException("The document is closed.");
            }
            if (App.OnBeforeClose(this))
            {
                return;
            }
            // -1 saves, 0 does not, -2 (the default) asks the user.
            var saveChanges = RangeClass.IsGiven(SaveChanges) ? Convert.ToInt32(SaveChanges) : -2;
            if (saveChanges == -1 && !Saved)
            {
                Save();
            }
            else if (saveChanges == -2 && !Saved)
            {
                App.Recorded.Add("Prompt to save " + Name + ": not answered");
            }
            App.Remove(this);
        }

        public void Close()
        {
            object missing = Missing.Value;
            Close(ref missing, ref missing, ref missing);
        }

        public void ExportAsFixedFormat(string OutputFileName, WdExportFormat ExportFormat, bool OpenAfterExport, WdExportOptimizeFor OptimizeFor, WdExportRange Range, int From, int To, WdExportItem Item, bool IncludeDocProps, bool KeepIRM, WdExportCreateBookmarks CreateBookmarks, bool DocStructureTags, bool BitmapMissingFonts, bool UseISO19005_1)
        {
            // Every argument but the file name is ignored, ExportFormat included, so an XPS
            // request still writes a PDF here. Word honours the format and also the range, the
            // pages and OpenAfterExport.
            WordDocumentFile.WritePdf(this, OutputFileName);
        }

        public void PrintOut()
        {
            if (!App.OnBeforePrint(this))
            {
                // Word sends the document to the active printer. This stub only records the call.
                App.Recorded.Add("PrintOut " + Name + " on " + App.ActivePrinter);
            }
        }

        public void Protect(WdProtectionType Type, ref object NoReset, ref object Password, ref object UseIRM, ref object EnforceStyleLock)
        {
            if (ProtectionType != WdProtectionType.wdNoProtection)
            {
                throw new COMException("The document is already protected.");
            }
            ProtectionType = Type;
            _password = RangeClass.IsGiven(Password) ? Convert.ToString(Password) : string.Empty;
            Changed();
        }

        public void Unprotect(ref object Password)
        {
            var password = RangeClass.IsGiven(Password) ? Convert.ToString(Password) : string.Empty;
            if (ProtectionType != WdProtectionType.wdNoProtection && !string.IsNullOrEmpty(_password) && password != _password)
            {
                throw new COMException("The password is incorrect.");
            }
            ProtectionType = WdProtectionType.wdNoProtection;
            Changed();
        }

        Range _Document.Range(ref object Start, ref object End)
        {
            return new RangeClass(Main, RangeClass.IsGiven(Start) ? Convert.ToInt32(Start) : 0, RangeClass.IsGiven(End) ? Convert.ToInt32(End) : Main.Length);
        }

        /// <summary>
        /// Saves to its file after DocumentBeforeSave; a document never saved would need the Save As
        /// dialog, which nobody answers, so it stays unsaved.
        /// </summary>
        public void Save()
        {
            var neverSaved = Path.Length == 0;
            if (App.OnBeforeSave(this, neverSaved))
            {
                return;
            }
            if (neverSaved)
            {
                App.Recorded.Add("Save As dialog for " + Name + ": not answered");
                return;
            }
            Write(FullName, null);
        }

        public void SaveAs(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password, ref object AddToRecentFiles, ref object WritePassword, ref object ReadOnlyRecommended, ref object EmbedTrueTypeFonts, ref object SaveNativePictureFormat, ref object SaveFormsData, ref object SaveAsAOCELetter, ref object Encoding, ref object InsertLineBreaks, ref object AllowSubstitutions, ref object LineEnding, ref object AddBiDiMarks)
        {
            if (App.OnBeforeSave(this, false))
            {
                return;
            }
            var fileName = RangeClass.IsGiven(FileName) ? Convert.ToString(FileName) : FullName;
            // Only FileName and FileFormat are read here. Password, WritePassword, Encoding and
            // the other arguments, which Word applies, have no effect in this stub. A format other
            // than PDF or text gets the same output as WordOpenXML.
            Write(System.IO.Path.GetFullPath(fileName), RangeClass.IsGiven(FileFormat) ? (WdSaveFormat?)Convert.ToInt32(FileFormat) : null);
        }

        public void SaveAs2(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password, ref object AddToRecentFiles, ref object WritePassword, ref object ReadOnlyRecommended, ref object EmbedTrueTypeFonts, ref object SaveNativePictureFormat, ref object SaveFormsData, ref object SaveAsAOCELetter, ref object Encoding, ref object InsertLineBreaks, ref object AllowSubstitutions, ref object LineEnding, ref object AddBiDiMarks, ref object CompatibilityMode)
        {
            // CompatibilityMode is dropped in this stub, whereas Word's SaveAs2 saves the document
            // in the mode it names.
            SaveAs(ref FileName, ref FileFormat, ref LockComments, ref Password, ref AddToRecentFiles, ref WritePassword, ref ReadOnlyRecommended, ref EmbedTrueTypeFonts, ref SaveNativePictureFormat, ref SaveFormsData, ref SaveAsAOCELetter, ref Encoding, ref InsertLineBreaks, ref AllowSubstitutions, ref LineEnding, ref AddBiDiMarks);
        }

        #region Model

        internal void Changed()
        {
            if (!_loading)
            {
                Saved = false;
            }
        }

        internal void Loading(bool loading)
        {
            _loading = loading;
        }

        internal void Rename(string fullName)
        {
            _fullName = fullName;
            Window.Caption = Name;
        }

        internal string NextId()
        {
            return (++_lastId).ToString();
        }

        internal StyleClass StyleOf(ParaProps props)
        {
            return props.Style == null || props.Style.Deleted ? StyleList.Normal : props.Style;
        }

        /// <summary>
        /// Formatting that comes from another document takes this document's style of that name.
        /// </summary>
        internal ParaProps Adopt(ParaProps props)
        {
            if (props.Style == null || props.Style.Owner == StyleList)
            {
                return props;
            }
            return new ParaProps(StyleList.Adopt(props.Style), props.List, props.Restart);
        }

        /// <summary>
        /// Anchors an item of a fragment (inserted at offset) in a story of this document.
        /// </summary>
        internal void Anchor(Story story, Span item, int offset)
        {
            var start = item.Start + offset;
            var end = item.End + offset;
            switch (item.Kind)
            {
                case SpanKind.Bookmark:
                    var name = item.Owner as string ?? ((BookmarkClass)item.Owner).Name;
                    if (BookmarkNamed(name) == null)
                    {
                        new BookmarkClass(this, name, story, start, end);
                    }
                    break;
                case SpanKind.Field:
                    var field = new FieldClass(this) { Locked = item.Owner as bool? ?? ((FieldClass)item.Owner).Locked };
                    field.Span = new Span(SpanKind.Field, field, start, end);
                    story.Attach(field.Span);
                    break;
                case SpanKind.Picture:
                    var picture = ((InlineShapeClass)item.Owner).CopyFor(this);
                    picture.Span = new Span(SpanKind.Picture, picture, start, end);
                    story.Attach(picture.Span);
                    break;
                case SpanKind.Table:
                    var table = new TableClass(this, item.Owner as int? ?? ((TableClass)item.Owner).Columns);
                    table.Span = new Span(SpanKind.Table, table, start, end);
                    story.Attach(table.Span);
                    break;
                case SpanKind.Control:
                    var control = ((ContentControlClass)item.Owner).CopyFor(this);
                    control.Span = new Span(SpanKind.Control, control, start, end);
                    story.Attach(control.Span);
                    break;
            }
        }

        /// <summary>
        /// A section break inserted in the main story splits its section: the part before the break
        /// gets a copy of the section, the part after keeps it, its headers and footers linked.
        /// </summary>
        internal void BreaksInserted(Story story, int before, int count)
        {
            if (story != Main)
            {
                return;
            }
            for (var i = 0; i < count; i++)
            {
                var section = SectionList[before];
                SectionList.Insert(before, section.Copy());
                section.LinkAll();
            }
        }

        internal void BreaksRemoved(Story story, int before, int count)
        {
            if (story == Main)
            {
                SectionList.RemoveRange(before, count);
            }
        }

        internal SectionClass SectionOf(Story story)
        {
            return SectionList.FirstOrDefault(s => s.OwnStories().Contains(story)) ?? SectionList[0];
        }

        /// <summary>
        /// Every story: the main text, the headers and footers not linked to a previous section's,
        /// and the text frames of the shapes in those.
        /// </summary>
        internal IEnumerable<Story> Stories()
        {
            var stories = new List<Story> { Main };
            stories.AddRange(SectionList.SelectMany(s => s.OwnStories()));
            return stories.Concat(stories.SelectMany(s => s.Shapes).Select(s => s.Frame.Story)).ToList();
        }

        internal IEnumerable<Story> StoriesOfType(WdStoryType type)
        {
            return Stories().Where(s => s.Type == type);
        }

        internal BookmarkClass BookmarkNamed(string name)
        {
            return Stories().SelectMany(s => s.SpansOf(SpanKind.Bookmark)).Select(s => (BookmarkClass)s.Owner).FirstOrDefault(b => string.Equals(b.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The text as the window shows it: without field codes and marks unless it shows codes.
        /// </summary>
        internal string DisplayText(Story story, int start, int end)
        {
            var text = story.GetText(start, end);
            if (Window.ViewObject.ShowFieldCodes)
            {
                return text;
            }
            var result = new StringBuilder();
            var fields = new Stack<bool>();
            foreach (var c in text)
            {
                if (c == Story.FieldBegin)
                {
                    fields.Push(true);
                }
                else if (c == Story.FieldSeparator && fields.Count > 0)
                {
                    fields.Pop();
                    fields.Push(false);
                }
                else if (c == Story.FieldEnd && fields.Count > 0)
                {
                    fields.Pop();
                }
                else if (!fields.Contains(true))
                {
                    result.Append(c);
                }
            }
            return result.ToString();
        }

        internal void Write(string fileName, WdSaveFormat? format)
        {
            switch (format)
            {
                case WdSaveFormat.wdFormatPDF:
                    WordDocumentFile.WritePdf(this, fileName);
                    return;
                case WdSaveFormat.wdFormatText:
                    File.WriteAllText(fileName, DisplayText(Main, 0, Main.Length).Replace("\r", Environment.NewLine));
                    break;
                default:
                    File.WriteAllText(fileName, WordDocumentFile.Write(this, null));
                    break;
            }
            _builtInProperties["Last Save Time"].Value = DateTime.Now;
            Rename(fileName);
            Saved = true;
        }

        #endregion
    }
}
