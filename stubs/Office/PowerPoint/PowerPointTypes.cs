// Stand-in for Microsoft PowerPoint's interop library (Microsoft.Office.Interop.PowerPoint): the interfaces, enums and event delegates the add-in names.
using System.Collections;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    #region Application

    /// <summary>
    /// Each interface in this file carries only a small part of the members of the PowerPoint
    /// interface of the same name.
    /// </summary>
    public interface _Application
    {
        Presentation ActivePresentation { get; }
        DocumentWindow ActiveWindow { get; }
        AddIns AddIns { get; }
        string Caption { get; set; }
        CommandBars CommandBars { get; }
        PpAlertLevel DisplayAlerts { get; set; }

        /// <summary>
        /// Office's indexed property FileDialog[type], as a collection indexed by dialog type.
        /// </summary>
        FileDialogs FileDialog { get; }

        LanguageSettings LanguageSettings { get; }
        Presentations Presentations { get; }
        SlideShowWindows SlideShowWindows { get; }
        DocumentWindows Windows { get; }

        void Quit();
        object Run(string MacroName, ref object[] safeArrayOfParams);
        void StartNewUndoEntry();
    }

    /// <summary>
    /// The application with its events.
    /// </summary>
    public interface Application : _Application
    {
        event EApplication_AfterNewPresentationEventHandler AfterNewPresentation;
        event EApplication_AfterPresentationOpenEventHandler AfterPresentationOpen;
        event EApplication_ColorSchemeChangedEventHandler ColorSchemeChanged;
        event EApplication_NewPresentationEventHandler NewPresentation;
        event EApplication_PresentationBeforeCloseEventHandler PresentationBeforeClose;
        event EApplication_PresentationBeforeSaveEventHandler PresentationBeforeSave;
        event EApplication_PresentationCloseEventHandler PresentationClose;
        event EApplication_PresentationCloseFinalEventHandler PresentationCloseFinal;
        event EApplication_PresentationNewSlideEventHandler PresentationNewSlide;
        event EApplication_PresentationOpenEventHandler PresentationOpen;
        event EApplication_PresentationPrintEventHandler PresentationPrint;
        event EApplication_PresentationSaveEventHandler PresentationSave;
        event EApplication_PresentationSyncEventHandler PresentationSync;
        event EApplication_ProtectedViewWindowActivateEventHandler ProtectedViewWindowActivate;
        event EApplication_ProtectedViewWindowBeforeCloseEventHandler ProtectedViewWindowBeforeClose;
        event EApplication_ProtectedViewWindowBeforeEditEventHandler ProtectedViewWindowBeforeEdit;
        event EApplication_ProtectedViewWindowDeactivateEventHandler ProtectedViewWindowDeactivate;
        event EApplication_ProtectedViewWindowOpenEventHandler ProtectedViewWindowOpen;
        event EApplication_SlideSelectionChangedEventHandler SlideSelectionChanged;
        event EApplication_SlideShowBeginEventHandler SlideShowBegin;
        event EApplication_SlideShowEndEventHandler SlideShowEnd;
        event EApplication_SlideShowNextBuildEventHandler SlideShowNextBuild;
        event EApplication_SlideShowNextClickEventHandler SlideShowNextClick;
        event EApplication_SlideShowNextSlideEventHandler SlideShowNextSlide;
        event EApplication_SlideShowOnNextEventHandler SlideShowOnNext;
        event EApplication_SlideShowOnPreviousEventHandler SlideShowOnPrevious;
        event EApplication_WindowActivateEventHandler WindowActivate;
        event EApplication_WindowBeforeDoubleClickEventHandler WindowBeforeDoubleClick;
        event EApplication_WindowBeforeRightClickEventHandler WindowBeforeRightClick;
        event EApplication_WindowDeactivateEventHandler WindowDeactivate;
        event EApplication_WindowSelectionChangeEventHandler WindowSelectionChange;
    }

    public delegate void EApplication_AfterNewPresentationEventHandler(Presentation Pres);
    public delegate void EApplication_AfterPresentationOpenEventHandler(Presentation Pres);
    public delegate void EApplication_ColorSchemeChangedEventHandler(SlideRange SldRange);
    public delegate void EApplication_NewPresentationEventHandler(Presentation Pres);
    public delegate void EApplication_PresentationBeforeCloseEventHandler(Presentation Pres, ref bool Cancel);
    public delegate void EApplication_PresentationBeforeSaveEventHandler(Presentation Pres, ref bool Cancel);
    public delegate void EApplication_PresentationCloseEventHandler(Presentation Pres);
    public delegate void EApplication_PresentationCloseFinalEventHandler(Presentation Pres);
    public delegate void EApplication_PresentationNewSlideEventHandler(Slide Sld);
    public delegate void EApplication_PresentationOpenEventHandler(Presentation Pres);
    public delegate void EApplication_PresentationPrintEventHandler(Presentation Pres);
    public delegate void EApplication_PresentationSaveEventHandler(Presentation Pres);
    public delegate void EApplication_PresentationSyncEventHandler(Presentation Pres, MsoSyncEventType SyncEventType);
    public delegate void EApplication_ProtectedViewWindowActivateEventHandler(ProtectedViewWindow ProtViewWindow);
    public delegate void EApplication_ProtectedViewWindowBeforeCloseEventHandler(ProtectedViewWindow ProtViewWindow, PpProtectedViewCloseReason ProtectedViewCloseReason, ref bool Cancel);
    public delegate void EApplication_ProtectedViewWindowBeforeEditEventHandler(ProtectedViewWindow ProtViewWindow, ref bool Cancel);
    public delegate void EApplication_ProtectedViewWindowDeactivateEventHandler(ProtectedViewWindow ProtViewWindow);
    public delegate void EApplication_ProtectedViewWindowOpenEventHandler(ProtectedViewWindow ProtViewWindow);
    public delegate void EApplication_SlideSelectionChangedEventHandler(SlideRange SldRange);
    public delegate void EApplication_SlideShowBeginEventHandler(SlideShowWindow Wn);
    public delegate void EApplication_SlideShowEndEventHandler(Presentation Pres);
    public delegate void EApplication_SlideShowNextBuildEventHandler(SlideShowWindow Wn);
    public delegate void EApplication_SlideShowNextClickEventHandler(SlideShowWindow Wn, Effect nEffect);
    public delegate void EApplication_SlideShowNextSlideEventHandler(SlideShowWindow Wn);
    public delegate void EApplication_SlideShowOnNextEventHandler(SlideShowWindow Wn);
    public delegate void EApplication_SlideShowOnPreviousEventHandler(SlideShowWindow Wn);
    public delegate void EApplication_WindowActivateEventHandler(Presentation Pres, DocumentWindow Wn);
    public delegate void EApplication_WindowBeforeDoubleClickEventHandler(Selection Sel, ref bool Cancel);
    public delegate void EApplication_WindowBeforeRightClickEventHandler(Selection Sel, ref bool Cancel);
    public delegate void EApplication_WindowDeactivateEventHandler(Presentation Pres, DocumentWindow Wn);
    public delegate void EApplication_WindowSelectionChangeEventHandler(Selection Sel);

    public interface AddIns : IEnumerable
    {
        AddIn Add(string FileName);
    }

    public interface AddIn
    {
        MsoTriState Loaded { get; set; }
        string Name { get; }
        string Path { get; }
    }

    public interface SlideShowWindows : IEnumerable
    {
        int Count { get; }
    }

    /// <summary>
    /// A slide show window (the stand-in runs no slide shows).
    /// </summary>
    public interface SlideShowWindow
    {
    }

    /// <summary>
    /// A protected view window (the stand-in opens none).
    /// </summary>
    public interface ProtectedViewWindow
    {
    }

    /// <summary>
    /// An animation effect (the stand-in has none).
    /// </summary>
    public interface Effect
    {
    }

    #endregion

    #region Windows

    public interface DocumentWindows : IEnumerable
    {
        int Count { get; }
        DocumentWindow this[int Index] { get; }
    }

    public interface DocumentWindow
    {
        Pane ActivePane { get; }
        int HWND { get; }
        Panes Panes { get; }
        Presentation Presentation { get; }
        Selection Selection { get; }
        View View { get; }
        PpViewType ViewType { get; set; }

        void Activate();
    }

    public interface Panes : IEnumerable
    {
    }

    public interface Pane
    {
        PpViewType ViewType { get; }

        void Activate();
    }

    public interface View
    {
        /// <summary>
        /// The slide shown; fails when there is none.
        /// </summary>
        object Slide { get; }

        MsoTriState ZoomToFit { get; set; }

        void GotoSlide(int Index);
        void Paste();
    }

    public interface Selection
    {
        ShapeRange ShapeRange { get; }
        SlideRange SlideRange { get; }
        TextRange TextRange { get; }
        PpSelectionType Type { get; }
    }

    #endregion

    #region Presentations

    public interface Presentations : IEnumerable
    {
        int Count { get; }

        Presentation Add(MsoTriState WithWindow = MsoTriState.msoTrue);
        Presentation Open(string FileName, MsoTriState ReadOnly = MsoTriState.msoFalse, MsoTriState Untitled = MsoTriState.msoFalse, MsoTriState WithWindow = MsoTriState.msoTrue);
    }

    public interface Presentation
    {
        /// <summary>
        /// A Microsoft.Office.Core.DocumentProperties.
        /// </summary>
        object BuiltInDocumentProperties { get; }

        MetaProperties ContentTypeProperties { get; }

        /// <summary>
        /// A Microsoft.Office.Core.DocumentProperties.
        /// </summary>
        object CustomDocumentProperties { get; }

        MsoLanguageID DefaultLanguageID { get; set; }
        Designs Designs { get; }
        string FullName { get; }
        Master HandoutMaster { get; }
        bool HasHandoutMaster { get; }
        bool HasNotesMaster { get; }
        MsoTriState HasTitleMaster { get; }
        MsoTriState InMergeMode { get; }
        string Name { get; }
        Master NotesMaster { get; }
        PageSetup PageSetup { get; }
        MsoTriState ReadOnly { get; }
        MsoTriState RemovePersonalInformation { get; set; }
        MsoTriState Saved { get; set; }
        Master SlideMaster { get; }
        Slides Slides { get; }
        Tags Tags { get; }
        Master TitleMaster { get; }
        DocumentWindows Windows { get; }

        void ExportAsFixedFormat(string Path, PpFixedFormatType FixedFormatType, PpFixedFormatIntent Intent, MsoTriState FrameSlides, PpPrintHandoutOrder HandoutOrder, PpPrintOutputType OutputType, MsoTriState PrintHiddenSlides, object PrintRange, PpPrintRangeType RangeType, string SlideShowName, bool IncludeDocProperties, bool KeepIRMSettings, bool DocStructureTags, bool BitmapMissingFonts, bool UseISO19005_1);
        void RemoveDocumentInformation(PpRemoveDocInfoType Type);
        void Save();
        void SaveAs(string FileName, PpSaveAsFileType FileFormat = PpSaveAsFileType.ppSaveAsDefault, MsoTriState EmbedTrueTypeFonts = MsoTriState.msoTriStateMixed);
        void SaveCopyAs(string FileName, PpSaveAsFileType FileFormat = PpSaveAsFileType.ppSaveAsDefault, MsoTriState EmbedTrueTypeFonts = MsoTriState.msoTriStateMixed);
    }

    public interface PageSetup
    {
        float SlideHeight { get; }
        float SlideWidth { get; }
    }

    public interface Tags
    {
        int Count { get; }

        /// <summary>
        /// The value of the tag with that name; a missing tag fails.
        /// </summary>
        string this[string Name] { get; }

        void Add(string Name, string Value);
        string Name(int Index);
    }

    #endregion

    #region Designs, masters and layouts

    public interface Designs : IEnumerable
    {
        int Count { get; }
        Design this[int Index] { get; }
    }

    public interface Design
    {
        MsoTriState HasTitleMaster { get; }
        string Name { get; }
        Master SlideMaster { get; }
        Master TitleMaster { get; }

        void Delete();
    }

    public interface Master
    {
        CustomLayouts CustomLayouts { get; }
        HeadersFooters HeadersFooters { get; }
        Shapes Shapes { get; }

        /// <summary>
        /// The master's theme.
        /// </summary>
        object Theme { get; }
    }

    public interface CustomLayouts : IEnumerable
    {
        int Count { get; }
        CustomLayout this[int Index] { get; }

        CustomLayout Paste();
    }

    public interface CustomLayout
    {
        HeadersFooters HeadersFooters { get; }
        string MatchingName { get; }
        Shapes Shapes { get; }

        void Copy();
    }

    public interface HeadersFooters
    {
        HeaderFooter DateAndTime { get; }
        HeaderFooter Footer { get; }
        HeaderFooter Header { get; }
        HeaderFooter SlideNumber { get; }
    }

    public interface HeaderFooter
    {
        string Text { get; set; }
        MsoTriState UseFormat { get; set; }
        MsoTriState Visible { get; set; }
    }

    #endregion

    #region Slides

    public interface Slides : IEnumerable
    {
        int Count { get; }
        Slide this[int Index] { get; }

        Slide Add(int Index, PpSlideLayout Layout);
        Slide AddSlide(int Index, CustomLayout pCustomLayout);
        int InsertFromFile(string FileName, int Index, int SlideStart = 1, int SlideEnd = -1);
        SlideRange Range();
    }

    public interface _Slide
    {
        CustomLayout CustomLayout { get; set; }
        Design Design { get; }
        HeadersFooters HeadersFooters { get; }
        PpSlideLayout Layout { get; }
        SlideRange NotesPage { get; }

        /// <summary>
        /// The presentation holding the slide.
        /// </summary>
        dynamic Parent { get; }

        Shapes Shapes { get; }
        int SlideIndex { get; }

        void Copy();
        void Delete();
        void Select();
    }

    public interface Slide : _Slide
    {
    }

    public interface SlideRange : IEnumerable
    {
        Shapes Shapes { get; }
    }

    #endregion

    #region Shapes and text

    public interface Shapes : IEnumerable
    {
        int Count { get; }
        MsoTriState HasTitle { get; }
        Shape Title { get; }

        /// <summary>
        /// The shape at that 1-based position, or with that name.
        /// </summary>
        Shape this[object Index] { get; }

        Shape AddPicture(string FileName, MsoTriState LinkToFile, MsoTriState SaveWithDocument, float Left, float Top, float Width = -1, float Height = -1);
    }

    public interface ShapeRange : IEnumerable
    {
    }

    public interface Shape
    {
        string AlternativeText { get; }
        FillFormat Fill { get; }
        MsoTriState HasTextFrame { get; }
        float Height { get; set; }
        float Left { get; set; }
        MsoTriState LockAspectRatio { get; set; }
        string Name { get; set; }
        PlaceholderFormat PlaceholderFormat { get; }
        TextFrame TextFrame { get; }
        TextFrame2 TextFrame2 { get; }
        float Top { get; set; }
        MsoShapeType Type { get; }
        MsoTriState Visible { get; set; }
        float Width { get; set; }

        void Delete();
        void Select(MsoTriState Replace = MsoTriState.msoTrue);
    }

    public interface PlaceholderFormat
    {
        MsoShapeType ContainedType { get; }
        PpPlaceholderType Type { get; }
    }

    public interface FillFormat
    {
        void UserPicture(string PictureFile);
    }

    public interface TextFrame
    {
        MsoTriState HasText { get; }
        TextRange TextRange { get; }
    }

    public interface TextRange
    {
        MsoLanguageID LanguageID { get; set; }
        string Text { get; set; }

        void Delete();
        TextRange InsertAfter(string NewText = "");
        TextRange InsertSlideNumber();
    }

    #endregion

    #region Enums

    public enum PpAlertLevel
    {
        ppAlertsNone = 1,
        ppAlertsAll = 2
    }

    public enum PpFixedFormatIntent
    {
        ppFixedFormatIntentScreen = 1
    }

    public enum PpFixedFormatType
    {
        ppFixedFormatTypePDF = 2
    }

    /// <summary>
    /// The values here run on from 1, so from ppPlaceholderVerticalObject on they differ from
    /// PowerPoint's: there ppPlaceholderObject is 7, ppPlaceholderBitmap 9 and ppPlaceholderPicture
    /// 18, against 6, 7 and 8 here.
    /// </summary>
    public enum PpPlaceholderType
    {
        ppPlaceholderTitle = 1,
        ppPlaceholderBody,
        ppPlaceholderCenterTitle,
        ppPlaceholderSubtitle,
        ppPlaceholderVerticalObject,
        ppPlaceholderObject,
        ppPlaceholderBitmap,
        ppPlaceholderPicture
    }

    public enum PpPrintHandoutOrder
    {
        ppPrintHandoutVerticalFirst = 1
    }

    public enum PpPrintOutputType
    {
        ppPrintOutputSlides = 1
    }

    public enum PpPrintRangeType
    {
        ppPrintAll = 1
    }

    public enum PpRemoveDocInfoType
    {
        ppRDIDocumentProperties = 8
    }

    /// <summary>
    /// The values here run from 1 to 15 in order, but PowerPoint spreads them out (ppSaveAsTemplate
    /// is 5, ppSaveAsDefault 11, ppSaveAsPDF 32). So apart from ppSaveAsPresentation the numbers
    /// differ from the real enum's.
    /// </summary>
    public enum PpSaveAsFileType
    {
        ppSaveAsPresentation = 1,
        ppSaveAsTemplate,
        ppSaveAsRTF,
        ppSaveAsGIF,
        ppSaveAsJPG,
        ppSaveAsPNG,
        ppSaveAsBMP,
        ppSaveAsDefault,
        ppSaveAsPDF,
        ppSaveAsXPS,
        ppSaveAsOpenXMLPresentation,
        ppSaveAsOpenXMLPresentationMacroEnabled,
        ppSaveAsOpenXMLTemplate,
        ppSaveAsOpenXMLTemplateMacroEnabled,
        ppSaveAsOpenDocumentPresentation
    }

    public enum PpSelectionType
    {
        ppSelectionNone = 0,
        ppSelectionSlides,
        ppSelectionShapes,
        ppSelectionText
    }

    /// <summary>
    /// ppLayoutCustom is 3 here but 32 in PowerPoint.
    /// </summary>
    public enum PpSlideLayout
    {
        ppLayoutTitle = 1,
        ppLayoutText,
        ppLayoutCustom
    }

    /// <summary>
    /// ppViewNormal is 2 here but 9 in PowerPoint, and ppViewThumbnails and ppViewSlideSorter also
    /// differ: they are 11 and 7 there.
    /// </summary>
    public enum PpViewType
    {
        ppViewSlide = 1,
        ppViewNormal,
        ppViewThumbnails,
        ppViewSlideSorter
    }

    /// <summary>
    /// This enum has no members here, unlike PowerPoint's, which names the reasons a protected view
    /// window closes.
    /// </summary>
    public enum PpProtectedViewCloseReason
    {
    }

    #endregion
}
