// Stand-in for Microsoft Word's interop library (Microsoft.Office.Interop.Word): the interfaces of ranges, the selection and what text holds.
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("8362c37b-9929-4ff6-afde-649b2a7db049")]
    public interface Range
    {
        Bookmarks Bookmarks { get; }
        Cells Cells { get; }
        Characters Characters { get; }
        Document Document { get; }
        Range Duplicate { get; }
        int End { get; set; }
        Fields Fields { get; }
        Find Find { get; }
        Font Font { get; }
        Range FormattedText { get; set; }
        RangeInformation Information { get; }
        InlineShapes InlineShapes { get; }
        ListFormat ListFormat { get; }
        ListParagraphs ListParagraphs { get; }
        Range NextStoryRange { get; }
        PageSetup PageSetup { get; }
        ParagraphFormat ParagraphFormat { get; }
        Paragraphs Paragraphs { get; }
        ContentControl ParentContentControl { get; }
        Rows Rows { get; }
        Sections Sections { get; }
        int Start { get; set; }
        WdStoryType StoryType { get; }
        Tables Tables { get; }
        string Text { get; set; }
        string WordOpenXML { get; }

        void Collapse([Optional] ref object Direction);
        void Copy();
        int Delete([Optional] ref object Unit, [Optional] ref object Count);
        object get_Style();
        bool InRange(Range Range);
        void InsertAfter(string Text);
        void InsertBefore(string Text);
        void InsertBreak([Optional] ref object Type);
        void InsertFile(string FileName, [Optional] ref object Range, [Optional] ref object ConfirmConversions, [Optional] ref object Link, [Optional] ref object Attachment);
        void InsertXML(string XML, [Optional] ref object Transform);
        int MoveEnd([Optional] ref object Unit, [Optional] ref object Count);
        int MoveEndWhile(ref object Cset, [Optional] ref object Count);
        int MoveStart([Optional] ref object Unit, [Optional] ref object Count);
        int MoveStartWhile(ref object Cset, [Optional] ref object Count);
        Range Next([Optional] ref object Unit, [Optional] ref object Count);
        void Paste();
        Range Previous([Optional] ref object Unit, [Optional] ref object Count);
        void Select();
        void set_Style([In] ref object prop);
        void SetRange(int Start, int End);
        void WholeStory();
    }

    [ComImport, Guid("79e435bd-daae-4806-a18b-7c107c11d102")]
    public interface Selection
    {
        Bookmarks Bookmarks { get; }
        Cells Cells { get; }
        Characters Characters { get; }
        ContentControls ContentControls { get; }
        Document Document { get; }
        int End { get; set; }
        Fields Fields { get; }
        Font Font { get; }
        RangeInformation Information { get; }
        InlineShapes InlineShapes { get; }
        ParagraphFormat ParagraphFormat { get; }
        Paragraphs Paragraphs { get; }
        Range Range { get; }
        Sections Sections { get; }
        ShapeRange ShapeRange { get; }
        int Start { get; set; }
        WdStoryType StoryType { get; }
        string Text { get; set; }
        WdSelectionType Type { get; }
        string WordOpenXML { get; }

        void Collapse([Optional] ref object Direction);
        int Delete([Optional] ref object Unit, [Optional] ref object Count);
        object get_Style();
        void InsertFile(string FileName, [Optional] ref object Range, [Optional] ref object ConfirmConversions, [Optional] ref object Link, [Optional] ref object Attachment);
        void InsertSymbol(int CharacterNumber, [Optional] ref object Font, [Optional] ref object Unicode, [Optional] ref object Bias);
        void InsertXML(string XML, [Optional] ref object Transform);
        int MoveDown([Optional] ref object Unit, [Optional] ref object Count, [Optional] ref object Extend);
        int MoveLeft([Optional] ref object Unit, [Optional] ref object Count, [Optional] ref object Extend);
        int MoveRight([Optional] ref object Unit, [Optional] ref object Count, [Optional] ref object Extend);
        int MoveUp([Optional] ref object Unit, [Optional] ref object Count, [Optional] ref object Extend);
        Range Next([Optional] ref object Unit, [Optional] ref object Count);
        void Paste();
        void PasteAndFormat(WdRecoveryType Type);
        Range Previous([Optional] ref object Unit, [Optional] ref object Count);
        void set_Style([In] ref object prop);
        void TypeParagraph();
        void TypeText(string Text);
    }

    /// <summary>
    /// The Information property of a range or the selection, indexed by what is asked.
    /// </summary>
    [ComImport, Guid("fd359842-6b8e-4aa4-a231-89dff31d0093")]
    public interface RangeInformation
    {
        /// <summary>
        /// Word itself has no RangeInformation interface. There, Information is a read-only
        /// property of Range and Selection that takes the WdInformation value as a parameter and
        /// returns an object. Here it is a separate object whose indexer takes that value and
        /// returns dynamic.
        /// </summary>
        dynamic this[WdInformation Type] { get; }
    }

    [ComImport, Guid("52ec247c-5a1a-4623-ba8f-ffd4ed8d8ea2")]
    public interface Bookmark
    {
        bool Empty { get; }
        int End { get; set; }
        string Name { get; }
        Range Range { get; }
        int Start { get; set; }

        void Delete();
    }

    [ComImport, Guid("d2417402-1efe-4c0f-9581-45e1026431a0")]
    public interface Bookmarks : IEnumerable
    {
        int Count { get; }

        Bookmark Add(string Name, [Optional] ref object Range);
        bool Exists(string Name);
        Bookmark Item([In] ref object Index);
    }

    [ComImport, Guid("1f3fc09d-cbcc-4f29-b86e-fa24f75b7877")]
    public interface Characters
    {
        int Count { get; }
        Range First { get; }
        Range Last { get; }
    }

    [ComImport, Guid("85431822-2490-48b7-a928-6b79e13dc52b")]
    public interface Paragraph
    {
        Range Range { get; }

        Paragraph Previous([Optional] ref object Count);
    }

    [ComImport, Guid("f657b10a-d3e6-4669-8ad0-2bba59aafdd1")]
    public interface Paragraphs : IEnumerable
    {
        int Count { get; }
        Paragraph First { get; }
        Paragraph Last { get; }
    }

    [ComImport, Guid("9e127968-82cb-4bea-a00a-1a767d28e474")]
    public interface ListParagraphs
    {
        int Count { get; }
    }

    [ComImport, Guid("6adbbade-db11-4053-9f22-f14d1d5c5c10")]
    public interface ListFormat
    {
        ListTemplate ListTemplate { get; }
        int ListValue { get; }

        void ApplyListTemplate(ListTemplate ListTemplate, [Optional] ref object ContinuePreviousList, [Optional] ref object ApplyTo, [Optional] ref object DefaultListBehavior);
    }

    [ComImport, Guid("87064ec6-2770-4f90-b4fc-cb65a0a89bf1")]
    public interface Font
    {
        int Position { get; set; }
        /// <summary>
        /// In this stub Size can only be read. Word's Font.Size can also be set.
        /// </summary>
        float Size { get; }

        void Reset();
    }

    [ComImport, Guid("12a134fe-f6eb-41e7-b115-4f446242324a")]
    public interface ParagraphFormat
    {
        void Reset();
    }

    [ComImport, Guid("e3816aff-966a-4366-bd16-31957bc04955")]
    public interface Find
    {
        bool Execute2007([Optional] ref object FindText, [Optional] ref object MatchCase, [Optional] ref object MatchWholeWord, [Optional] ref object MatchWildcards, [Optional] ref object MatchSoundsLike, [Optional] ref object MatchAllWordForms, [Optional] ref object Forward, [Optional] ref object Wrap, [Optional] ref object Format, [Optional] ref object ReplaceWith, [Optional] ref object Replace, [Optional] ref object MatchKashida, [Optional] ref object MatchDiacritics, [Optional] ref object MatchAlefHamza, [Optional] ref object MatchControl, [Optional] ref object MatchPrefix, [Optional] ref object MatchSuffix, [Optional] ref object MatchPhrase, [Optional] ref object IgnoreSpace, [Optional] ref object IgnorePunct);
    }

    [ComImport, Guid("d0bf4203-5d93-4e88-9469-8f2a1c9c13f2")]
    public interface Field
    {
        Range Code { get; }
        bool Locked { get; set; }
        Range Result { get; }
        bool ShowCodes { get; set; }
        WdFieldType Type { get; }

        void Unlink();
        bool Update();
    }

    [ComImport, Guid("51a73e32-a046-4b81-998d-8199ee4f7723")]
    public interface Fields : IEnumerable
    {
        int Count { get; }
        Field this[int Index] { get; }

        Field Add(Range Range, [Optional] ref object Type, [Optional] ref object Text, [Optional] ref object PreserveFormatting);
    }

    [ComImport, Guid("713cae52-ccd5-4eb3-9cd8-094a688b60eb")]
    public interface ContentControl
    {
        string ID { get; }
        bool LockContentControl { get; set; }
        bool LockContents { get; set; }
        ContentControl ParentContentControl { get; }
        Range Range { get; }
        string Title { get; set; }
    }

    [ComImport, Guid("7573ea98-42a3-4c0c-975b-4b1a3af7fbad")]
    public interface ContentControls : IEnumerable
    {
        int Count { get; }

        ContentControl Add(WdContentControlType Type, [Optional] ref object Range);
    }

    [ComImport, Guid("ced1fd76-1269-499c-998e-0243d2848444")]
    public interface Table
    {
        Range Range { get; }
        Rows Rows { get; }

        void Delete();
    }

    [ComImport, Guid("c10d2663-f981-414e-b47d-83f5e5c124f8")]
    public interface Tables : IEnumerable
    {
        int Count { get; }
        Table this[int Index] { get; }
    }

    [ComImport, Guid("5adf104b-ac70-484d-a0f7-57373cbb288e")]
    public interface Row
    {
        Cells Cells { get; }
        int Index { get; }
        Range Range { get; }

        void Delete();
    }

    [ComImport, Guid("25337ad8-2ab8-4661-873d-dede153470e9")]
    public interface Rows : IEnumerable
    {
        int Count { get; }
        Row First { get; }
        Row this[int Index] { get; }

        Row Add([Optional] ref object BeforeRow);
        void Delete();
    }

    [ComImport, Guid("a0e16390-b865-4cc6-8954-e21709ea2485")]
    public interface Cell
    {
        Range Range { get; }
    }

    [ComImport, Guid("0263098f-df16-4398-8ae0-86b23dd0fe65")]
    public interface Cells : IEnumerable
    {
        Borders Borders { get; }
        int Count { get; }
        Cell this[int Index] { get; }
    }

    [ComImport, Guid("594bed5d-9f9e-4be2-b0e3-e925c7e6c224")]
    public interface Borders
    {
        Border this[WdBorderType Index] { get; }
    }

    [ComImport, Guid("468d11d4-1dee-4392-a474-299992c60707")]
    public interface Border
    {
        WdColor Color { get; set; }
        WdLineStyle LineStyle { get; set; }
        WdLineWidth LineWidth { get; set; }
        bool Visible { get; set; }
    }

    [ComImport, Guid("5c5cfbd3-d9ee-46d1-93ce-f80067fcfec2")]
    public interface InlineShape
    {
        string AlternativeText { get; set; }
        float Height { get; set; }
        MsoTriState LockAspectRatio { get; set; }
        Range Range { get; }
        float Width { get; set; }

        void Select();
    }

    [ComImport, Guid("a5c5d405-5ee2-4758-9e74-cb8637ab7904")]
    public interface InlineShapes : IEnumerable
    {
        int Count { get; }

        InlineShape AddPicture(string FileName, [Optional] ref object LinkToFile, [Optional] ref object SaveWithDocument, [Optional] ref object Range);
    }

    [ComImport, Guid("b3d62aca-14ee-4eb0-bcc4-774d20fc0de5")]
    public interface Shape
    {
        string AlternativeText { get; set; }
        MsoAutoShapeType AutoShapeType { get; }
        FillFormat Fill { get; }
        float Height { get; set; }
        LineFormat Line { get; }
        string Name { get; set; }
        TextFrame TextFrame { get; }
        MsoShapeType Type { get; }
        MsoTriState Visible { get; set; }
        float Width { get; set; }

        void Delete();
        void Select([Optional] ref object Replace);
    }

    [ComImport, Guid("6965135c-6318-4f63-8d80-35a4edb9ac8a")]
    public interface Shapes : IEnumerable
    {
        int Count { get; }
    }

    [ComImport, Guid("3fc9dbb4-8905-4a0a-80cf-a474dc883fa5")]
    public interface ShapeRange : IEnumerable
    {
        int Count { get; }
    }

    [ComImport, Guid("d7580f40-f042-4e24-a229-073b05e23a05")]
    public interface FillFormat
    {
        void UserPicture(string PictureFile);
    }

    [ComImport, Guid("98234504-e0d8-4965-9c93-b8ba9b30e06b")]
    public interface LineFormat
    {
        MsoTriState Visible { get; set; }
        float Weight { get; set; }
    }

    [ComImport, Guid("168f3430-f99d-4b7b-aece-c983800f997d")]
    public interface TextFrame
    {
        float MarginBottom { get; set; }
        float MarginLeft { get; set; }
        float MarginRight { get; set; }
        float MarginTop { get; set; }
        Range TextRange { get; }
    }

    [ComImport, Guid("d128f210-d0e9-40a1-9540-db70b5a5196b")]
    public interface StoryRanges : IEnumerable
    {
        int Count { get; }
    }
}
