// Stand-in for Microsoft PowerPoint's interop library (Microsoft.Office.Interop.PowerPoint): pages, shapes, placeholders and their text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    /// <summary>
    /// What slides, layouts, masters and notes pages have in common: shapes and headers/footers.
    /// </summary>
    public abstract class PageClass
    {
        protected PageClass(PresentationClass presentation, bool hasHeader)
        {
            Presentation = presentation;
            ShapeList = new ShapesClass(this);
            HeadersFooters = new HeadersFootersClass(presentation, hasHeader);
        }

        public Shapes Shapes => ShapeList;
        public HeadersFooters HeadersFooters { get; }

        internal PresentationClass Presentation { get; }
        internal ShapesClass ShapeList { get; }

        /// <summary>
        /// What a slide number field shows on this page.
        /// </summary>
        internal virtual string SlideNumberText => "<#>";

        /// <summary>
        /// Adds an empty placeholder of that type (bounds still to be set).
        /// </summary>
        internal ShapeClass AddPlaceholder(PpPlaceholderType type, string name)
        {
            var shape = new ShapeClass(ShapeList, name, MsoShapeType.msoAutoShape, type);
            shape.Text = new TextFrameClass(Presentation.DefaultLanguageID) { Shape = shape };
            ShapeList.List.Add(shape);
            return shape;
        }

        /// <summary>
        /// A name like PowerPoint gives a new shape: the kind and the first free number.
        /// </summary>
        internal string NewShapeName(string kind)
        {
            var number = ShapeList.Count + 1;
            while (ShapeList.List.Any(s => s.Name == kind + " " + number))
            {
                number++;
            }
            return kind + " " + number;
        }
    }

    public class ShapesClass : CollectionClass<ShapeClass>, Shapes
    {
        internal readonly List<ShapeClass> List;

        internal ShapesClass(PageClass page)
            : this(page, new List<ShapeClass>())
        {
        }

        private ShapesClass(PageClass page, List<ShapeClass> list)
            : base(() => list)
        {
            Page = page;
            List = list;
        }

        internal PageClass Page { get; }

        public MsoTriState HasTitle => TitleShape != null ? MsoTriState.msoTrue : MsoTriState.msoFalse;

        public Shape Title => TitleShape ?? throw new COMException("This page has no title.");

        public Shape this[object Index]
        {
            get
            {
                var shape = Index is string name
                    ? List.FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase))
                    : List.ElementAtOrDefault(Convert.ToInt32(Index) - 1);
                return shape ?? throw new COMException("No shape " + Index + " on this page.");
            }
        }

        private ShapeClass TitleShape => List.FirstOrDefault(s => s.PlaceholderType == PpPlaceholderType.ppPlaceholderTitle || s.PlaceholderType == PpPlaceholderType.ppPlaceholderCenterTitle);

        /// <summary>
        /// Puts the picture into the first empty placeholder that takes pictures; without one it
        /// becomes a picture shape, in its own size where Width/Height are -1 and centred where
        /// Left/Top are -1.
        /// </summary>
        public Shape AddPicture(string FileName, MsoTriState LinkToFile, MsoTriState SaveWithDocument, float Left, float Top, float Width = -1, float Height = -1)
        {
            if (!File.Exists(FileName))
            {
                throw new COMException("The picture file " + FileName + " was not found.");
            }
            // LinkToFile and SaveWithDocument are never read, so the file's bytes are always
            // stored in the shape; PowerPoint instead links the shape to the file when LinkToFile
            // is msoTrue.
            var picture = File.ReadAllBytes(FileName);
            var size = PictureSize(picture);
            var placeholder = List.FirstOrDefault(s => s.TakesPicture);
            ShapeClass shape;
            if (placeholder != null)
            {
                shape = placeholder.CopyPlaceholder(Page.NewShapeName("Picture"));
                shape.Picture = picture;
                List[List.IndexOf(placeholder)] = shape;
            }
            else
            {
                // With both sides at -1 the picture keeps its own size in points. For example, a
                // 960 by 480 pixel image at 96 dpi becomes 720 by 360. With one side given, the
                // other side follows the picture's proportions.
                if (Width < 0 && Height < 0)
                {
                    Width = size.Width;
                    Height = size.Height;
                }
                else if (Width < 0)
                {
                    Width = Height * size.Width / size.Height;
                }
                else if (Height < 0)
                {
                    Height = Width * size.Height / size.Width;
                }
                var pageSetup = Page.Presentation.PageSetup;
                shape = new ShapeClass(this, Page.NewShapeName("Picture"), MsoShapeType.msoPicture, null)
                {
                    Picture = picture,
                    LockAspectRatio = MsoTriState.msoTrue
                };
                shape.SetBounds(Left == -1 ? (pageSetup.SlideWidth - Width) / 2 : Left, Top == -1 ? (pageSetup.SlideHeight - Height) / 2 : Top, Width, Height);
                List.Add(shape);
            }
            Page.Presentation.Touch();
            return shape;
        }

        internal void Delete(ShapeClass shape)
        {
            var index = List.IndexOf(shape);
            if (index < 0)
            {
                throw new COMException("The shape was already deleted.");
            }
            if (shape.PlaceholderType != null && shape.Picture != null)
            {
                // A placeholder holding a picture turns back into the empty placeholder.
                List[index] = shape.CopyPlaceholder(Page.NewShapeName(ShapeClass.PlaceholderKind(shape.PlaceholderType.Value)));
            }
            else
            {
                List.RemoveAt(index);
            }
            Page.Presentation.Forget(shape);
            Page.Presentation.Touch();
        }

        private static SizeF PictureSize(byte[] picture)
        {
            try
            {
                using (var image = Image.FromStream(new MemoryStream(picture)))
                {
                    var dpiX = image.HorizontalResolution > 0 ? image.HorizontalResolution : 96f;
                    var dpiY = image.VerticalResolution > 0 ? image.VerticalResolution : 96f;
                    return new SizeF(image.Width * 72f / dpiX, image.Height * 72f / dpiY);
                }
            }
            catch (Exception e)
            {
                throw new COMException("The picture can't be read: " + e.Message);
            }
        }
    }

    /// <summary>
    /// A shape on a page: a placeholder (PlaceholderType set), a picture, a text box or an auto shape.
    /// </summary>
    public class ShapeClass : Shape
    {
        private readonly ShapesClass _owner;
        private readonly MsoShapeType _type;
        private string _name;
        private string _alternativeText = string.Empty;
        private float _left;
        private float _top;
        private float _width;
        private float _height;
        private MsoTriState _lockAspectRatio = MsoTriState.msoFalse;
        private MsoTriState _visible = MsoTriState.msoTrue;

        internal ShapeClass(ShapesClass owner, string name, MsoShapeType type, PpPlaceholderType? placeholderType)
        {
            _owner = owner;
            _name = name;
            _type = type;
            PlaceholderType = placeholderType;
        }

        internal PpPlaceholderType? PlaceholderType { get; }

        /// <summary>
        /// The picture the shape shows (a picture, or a placeholder filled with one).
        /// </summary>
        internal byte[] Picture { get; set; }

        internal byte[] FillPicture { get; set; }

        /// <summary>
        /// The text the shape holds; null for shapes without a text frame.
        /// </summary>
        internal TextFrameClass Text { get; set; }

        internal PageClass Page => _owner.Page;

        internal bool TakesPicture => Picture == null && _visible == MsoTriState.msoTrue && Text?.Render().Length == 0
            && (PlaceholderType == PpPlaceholderType.ppPlaceholderObject || PlaceholderType == PpPlaceholderType.ppPlaceholderVerticalObject
                || PlaceholderType == PpPlaceholderType.ppPlaceholderPicture || PlaceholderType == PpPlaceholderType.ppPlaceholderBitmap);

        public string AlternativeText
        {
            get { return _alternativeText; }
            set { _alternativeText = value; Touch(); }
        }

        public FillFormat Fill => new FillFormatClass(this);

        public MsoTriState HasTextFrame => Text != null && Picture == null ? MsoTriState.msoTrue : MsoTriState.msoFalse;

        public float Left
        {
            get { return _left; }
            set { _left = value; Touch(); }
        }

        public float Top
        {
            get { return _top; }
            set { _top = value; Touch(); }
        }

        /// <summary>
        /// With LockAspectRatio on, setting one side scales the other.
        /// </summary>
        public float Width
        {
            get { return _width; }
            set { Resize(value, Scaled(_height, value, _width)); }
        }

        public float Height
        {
            get { return _height; }
            set { Resize(Scaled(_width, value, _height), value); }
        }

        public MsoTriState LockAspectRatio
        {
            get { return _lockAspectRatio; }
            set { _lockAspectRatio = value; Touch(); }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; Touch(); }
        }

        public PlaceholderFormat PlaceholderFormat => PlaceholderType != null ? new PlaceholderFormatClass(this) : throw new COMException("This shape is not a placeholder.");

        public TextFrame TextFrame => HasTextFrame == MsoTriState.msoTrue ? Text : throw new COMException("This shape has no text frame.");

        public TextFrame2 TextFrame2 => HasTextFrame == MsoTriState.msoTrue ? Text : throw new COMException("This shape has no text frame.");

        public MsoShapeType Type => PlaceholderType != null ? MsoShapeType.msoPlaceholder : _type;

        public MsoTriState Visible
        {
            get { return _visible; }
            set { _visible = value; Touch(); }
        }

        public void Delete()
        {
            _owner.Delete(this);
        }

        public void Select(MsoTriState Replace = MsoTriState.msoTrue)
        {
            Page.Presentation.ShowingWindow.SelectShape(this, Replace != MsoTriState.msoFalse);
        }

        internal static string PlaceholderKind(PpPlaceholderType type)
        {
            switch (type)
            {
                case PpPlaceholderType.ppPlaceholderTitle:
                case PpPlaceholderType.ppPlaceholderCenterTitle: return "Title";
                case PpPlaceholderType.ppPlaceholderSubtitle: return "Subtitle";
                case PpPlaceholderType.ppPlaceholderBody: return "Text Placeholder";
                case PpPlaceholderType.ppPlaceholderPicture:
                case PpPlaceholderType.ppPlaceholderBitmap: return "Picture Placeholder";
                default: return "Content Placeholder";
            }
        }

        /// <summary>
        /// An empty placeholder of the same kind and bounds (not yet on any page).
        /// </summary>
        internal ShapeClass CopyPlaceholder(string name)
        {
            var copy = new ShapeClass(_owner, name, MsoShapeType.msoAutoShape, PlaceholderType);
            copy.Text = new TextFrameClass(Page.Presentation.DefaultLanguageID) { Shape = copy };
            copy.SetBounds(_left, _top, _width, _height);
            return copy;
        }

        /// <summary>
        /// The other side after one side went from oldSide to newSide, as LockAspectRatio asks.
        /// </summary>
        private float Scaled(float otherSide, float newSide, float oldSide)
        {
            return _lockAspectRatio == MsoTriState.msoTrue && oldSide > 0 ? otherSide * newSide / oldSide : otherSide;
        }

        private void Resize(float width, float height)
        {
            _width = width;
            _height = height;
            Touch();
        }

        internal void SetBounds(float left, float top, float width, float height)
        {
            _left = left;
            _top = top;
            _width = width;
            _height = height;
        }

        private void Touch()
        {
            Page.Presentation.Touch();
        }
    }

    public class PlaceholderFormatClass : PlaceholderFormat
    {
        private readonly ShapeClass _shape;

        internal PlaceholderFormatClass(ShapeClass shape)
        {
            _shape = shape;
        }

        public MsoShapeType ContainedType => _shape.Picture != null ? MsoShapeType.msoPicture : MsoShapeType.msoAutoShape;
        public PpPlaceholderType Type => _shape.PlaceholderType.Value;
    }

    public class FillFormatClass : FillFormat
    {
        private readonly ShapeClass _shape;

        internal FillFormatClass(ShapeClass shape)
        {
            _shape = shape;
        }

        public void UserPicture(string PictureFile)
        {
            // A missing or unreadable file surfaces here as the exception File.ReadAllBytes
            // throws, not as the COMException that PowerPoint's interop raises.
            _shape.FillPicture = File.ReadAllBytes(PictureFile);
            _shape.Page.Presentation.Touch();
        }
    }

    /// <summary>
    /// A shape's text: pieces of plain text and slide number fields, each field showing the
    /// number of the slide it is on.
    /// </summary>
    public class TextFrameClass : TextFrame, TextFrame2
    {
        internal static readonly object SlideNumberField = new object();

        internal readonly List<object> Pieces = new List<object>();

        internal TextFrameClass(MsoLanguageID language)
        {
            Language = language;
        }

        internal ShapeClass Shape { get; set; }
        internal MsoLanguageID Language { get; set; }

        public MsoTriState HasText => Render().Length > 0 ? MsoTriState.msoTrue : MsoTriState.msoFalse;

        public TextRange TextRange => new TextRangeClass(this);

        TextRange2 TextFrame2.TextRange => new TextRangeClass(this);

        internal string Render()
        {
            var text = new StringBuilder();
            foreach (var piece in Pieces)
            {
                text.Append(piece as string ?? Shape.Page.SlideNumberText);
            }
            return text.ToString();
        }

        internal void Changed()
        {
            Shape.Page.Presentation.Touch();
        }
    }

    /// <summary>
    /// The whole text of a text frame, for both text models.
    /// </summary>
    public class TextRangeClass : TextRange, TextRange2
    {
        internal TextRangeClass(TextFrameClass frame)
        {
            Frame = frame;
        }

        internal TextFrameClass Frame { get; }

        public MsoLanguageID LanguageID
        {
            get { return Frame.Language; }
            set { Frame.Language = value; Frame.Changed(); }
        }

        public string Text
        {
            get { return Frame.Render(); }
            set
            {
                Frame.Pieces.Clear();
                Frame.Pieces.Add(value ?? string.Empty);
                Frame.Changed();
            }
        }

        public void Delete()
        {
            Frame.Pieces.Clear();
            Frame.Changed();
        }

        public TextRange InsertAfter(string NewText = "")
        {
            // Returns this range, which spans the whole text. PowerPoint's InsertAfter instead
            // returns a range covering only the appended text.
            Frame.Pieces.Add(NewText ?? string.Empty);
            Frame.Changed();
            return this;
        }

        public TextRange InsertSlideNumber()
        {
            // As with InsertAfter, the whole text's range is returned here rather than a range for
            // the new field alone.
            Frame.Pieces.Add(TextFrameClass.SlideNumberField);
            Frame.Changed();
            return this;
        }

        /// <summary>
        /// Replaces every occurrence starting at or after position After; fields are left as they are.
        /// </summary>
        public TextRange2 Replace(string FindWhat, string ReplaceWhat, int After = 0, MsoTriState MatchCase = MsoTriState.msoFalse, MsoTriState WholeWords = MsoTriState.msoFalse)
        {
            // PowerPoint's TextRange.Replace changes only the first match and returns the range of
            // that match. This stub changes every match at or after After and returns the whole
            // text. Both give null when nothing matches.
            var pattern = Regex.Escape(FindWhat);
            if (WholeWords == MsoTriState.msoTrue)
            {
                pattern = @"\b" + pattern + @"\b";
            }
            var regex = new Regex(pattern, MatchCase == MsoTriState.msoTrue ? RegexOptions.None : RegexOptions.IgnoreCase);
            var replaced = false;
            var offset = 0;
            for (var i = 0; i < Frame.Pieces.Count; i++)
            {
                if (!(Frame.Pieces[i] is string piece))
                {
                    // A slide number field counts towards After with the length of the text it
                    // shows. On a slide numbered 12 that is 2 characters, so a match at index 0 of
                    // the next piece sits at position 2.
                    offset += Frame.Shape.Page.SlideNumberText.Length;
                    continue;
                }
                var start = offset;
                Frame.Pieces[i] = regex.Replace(piece, m =>
                {
                    if (start + m.Index < After)
                    {
                        return m.Value;
                    }
                    replaced = true;
                    return ReplaceWhat;
                });
                offset += piece.Length;
            }
            if (!replaced)
            {
                return null;
            }
            Frame.Changed();
            return this;
        }

        /// <summary>
        /// Puts the caret in this text, as a user clicking into the shape would (not called by the add-in).
        /// </summary>
        public void Select()
        {
            Frame.Shape.Page.Presentation.ShowingWindow.SelectText(this);
        }
    }
}
