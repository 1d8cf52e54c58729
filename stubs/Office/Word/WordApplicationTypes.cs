// Stand-in for Microsoft Word's interop library (Microsoft.Office.Interop.Word): the application, window and document interfaces.
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    // The interfaces are COM imports, as in Office's library, so that callers may leave out the
    // optional "ref object" arguments or pass them without "ref".

    [ComImport, Guid("1b76ceb3-876e-4481-b51a-aa0c39955533")]
    public interface _Application
    {
        Application Application { get; }
        Document ActiveDocument { get; }
        string ActivePrinter { get; }
        ProtectedViewWindow ActiveProtectedViewWindow { get; }
        Window ActiveWindow { get; }
        AddIns AddIns { get; }
        CommandBars CommandBars { get; }
        Dialogs Dialogs { get; }
        WdAlertLevel DisplayAlerts { get; set; }
        Documents Documents { get; }
        FileDialogs FileDialog { get; }
        LanguageSettings LanguageSettings { get; }
        Options Options { get; }
        bool ScreenUpdating { get; set; }
        Selection Selection { get; }
        /// <summary>
        /// Word's library names this type System, not SystemInfo, so code that names the type must
        /// change when built against the real library.
        /// </summary>
        SystemInfo System { get; }
        Templates Templates { get; }
        UndoRecord UndoRecord { get; }
        bool Visible { get; set; }

        void OnTime([In] ref object When, string Name, [Optional] ref object Tolerance);

        float PointsToInches(float Points);

        void Quit([Optional] ref object SaveChanges, [Optional] ref object OriginalFormat, [Optional] ref object RouteDocument);

        object Run(string MacroName, [Optional] ref object varg1, [Optional] ref object varg2, [Optional] ref object varg3, [Optional] ref object varg4, [Optional] ref object varg5, [Optional] ref object varg6, [Optional] ref object varg7, [Optional] ref object varg8, [Optional] ref object varg9, [Optional] ref object varg10, [Optional] ref object varg11, [Optional] ref object varg12, [Optional] ref object varg13, [Optional] ref object varg14, [Optional] ref object varg15, [Optional] ref object varg16, [Optional] ref object varg17, [Optional] ref object varg18, [Optional] ref object varg19, [Optional] ref object varg20, [Optional] ref object varg21, [Optional] ref object varg22, [Optional] ref object varg23, [Optional] ref object varg24, [Optional] ref object varg25, [Optional] ref object varg26, [Optional] ref object varg27, [Optional] ref object varg28, [Optional] ref object varg29, [Optional] ref object varg30);
    }

    /// <summary>
    /// The application with its events.
    /// </summary>
    [ComImport, Guid("78e80ccc-f195-4ed2-938f-d482682508b2")]
    public interface Application : _Application
    {
        /// <summary>
        /// Unlike Word's interop library, where Application carries a CoClass attribute so that
        /// "new Application()" starts Word, this stub has no CoClass, so the interface cannot be
        /// created with new. The events are also declared here directly, where the library inherits
        /// them from ApplicationEvents4_Event.
        /// </summary>
        event ApplicationEvents4_DocumentBeforeCloseEventHandler DocumentBeforeClose;
        event ApplicationEvents4_DocumentBeforePrintEventHandler DocumentBeforePrint;
        event ApplicationEvents4_DocumentBeforeSaveEventHandler DocumentBeforeSave;
        event ApplicationEvents4_DocumentChangeEventHandler DocumentChange;
        event ApplicationEvents4_DocumentOpenEventHandler DocumentOpen;
        event ApplicationEvents4_DocumentSyncEventHandler DocumentSync;
        event ApplicationEvents4_EPostageInsertEventHandler EPostageInsert;
        event ApplicationEvents4_EPostageInsertExEventHandler EPostageInsertEx;
        event ApplicationEvents4_EPostagePropertyDialogEventHandler EPostagePropertyDialog;
        event ApplicationEvents4_MailMergeAfterMergeEventHandler MailMergeAfterMerge;
        event ApplicationEvents4_MailMergeAfterRecordMergeEventHandler MailMergeAfterRecordMerge;
        event ApplicationEvents4_MailMergeBeforeMergeEventHandler MailMergeBeforeMerge;
        event ApplicationEvents4_MailMergeBeforeRecordMergeEventHandler MailMergeBeforeRecordMerge;
        event ApplicationEvents4_MailMergeDataSourceLoadEventHandler MailMergeDataSourceLoad;
        event ApplicationEvents4_MailMergeDataSourceValidateEventHandler MailMergeDataSourceValidate;
        event ApplicationEvents4_MailMergeDataSourceValidate2EventHandler MailMergeDataSourceValidate2;
        event ApplicationEvents4_MailMergeWizardSendToCustomEventHandler MailMergeWizardSendToCustom;
        event ApplicationEvents4_MailMergeWizardStateChangeEventHandler MailMergeWizardStateChange;
        event ApplicationEvents4_NewDocumentEventHandler NewDocument;
        event ApplicationEvents4_ProtectedViewWindowActivateEventHandler ProtectedViewWindowActivate;
        event ApplicationEvents4_ProtectedViewWindowBeforeCloseEventHandler ProtectedViewWindowBeforeClose;
        event ApplicationEvents4_ProtectedViewWindowBeforeEditEventHandler ProtectedViewWindowBeforeEdit;
        event ApplicationEvents4_ProtectedViewWindowDeactivateEventHandler ProtectedViewWindowDeactivate;
        event ApplicationEvents4_ProtectedViewWindowOpenEventHandler ProtectedViewWindowOpen;
        event ApplicationEvents4_ProtectedViewWindowSizeEventHandler ProtectedViewWindowSize;
        event ApplicationEvents4_QuitEventHandler Quit;
        event ApplicationEvents4_WindowActivateEventHandler WindowActivate;
        event ApplicationEvents4_WindowBeforeDoubleClickEventHandler WindowBeforeDoubleClick;
        event ApplicationEvents4_WindowBeforeRightClickEventHandler WindowBeforeRightClick;
        event ApplicationEvents4_WindowDeactivateEventHandler WindowDeactivate;
        event ApplicationEvents4_WindowSelectionChangeEventHandler WindowSelectionChange;
        event ApplicationEvents4_WindowSizeEventHandler WindowSize;
        event ApplicationEvents4_XMLSelectionChangeEventHandler XMLSelectionChange;
        event ApplicationEvents4_XMLValidationErrorEventHandler XMLValidationError;
    }

    [ComImport, Guid("f3b6abe2-b536-46b6-8359-88593a1d2b4e")]
    public interface AddIn
    {
        bool Installed { get; set; }
        string Name { get; }
        string Path { get; }

        void Delete();
    }

    [ComImport, Guid("f91f84be-5aae-41a8-a9e8-e581b14cc524")]
    public interface AddIns : IEnumerable
    {
        AddIn Add(string FileName, [Optional] ref object Install);
    }

    [ComImport, Guid("ad8d73d4-1d0d-481b-8dfe-4f8a58e2822c")]
    public interface Dialog
    {
        int Display([Optional] ref object TimeOut);
        void Execute();
        int Show([Optional] ref object TimeOut);
    }

    [ComImport, Guid("e41c6261-bc8f-48fc-8241-d841f60a8ddf")]
    public interface Dialogs
    {
        Dialog this[WdWordDialog Index] { get; }
    }

    /// <summary>
    /// The application's FileDialog property, indexed by the dialog's kind.
    /// </summary>
    [ComImport, Guid("26807eda-ac59-4d65-bbe8-d065649e7e3a")]
    public interface FileDialogs
    {
        FileDialog this[MsoFileDialogType FileDialogType] { get; }
    }

    [ComImport, Guid("688c23bd-a425-49fb-9440-b29e24ea88d6")]
    public interface Options
    {
        bool SmartCutPaste { get; set; }
    }

    /// <summary>
    /// The application's System property.
    /// </summary>
    [ComImport, Guid("fdd82714-4580-4538-8150-ff7fe6d67968")]
    public interface SystemInfo
    {
        WdCursorType Cursor { get; set; }
    }

    [ComImport, Guid("1ac4423f-9e53-4473-899e-38415023231c")]
    public interface Template
    {
        /// <summary>
        /// Word's library types this property as object (late-bound IDispatch), not
        /// DocumentProperties, so code built against this stub can reach members that the real
        /// library only gives through a cast or dynamic.
        /// </summary>
        DocumentProperties CustomDocumentProperties { get; }
        string Name { get; }
        string Path { get; }
    }

    [ComImport, Guid("252acc20-2dbe-481a-9225-2f2ab9c7cdbd")]
    public interface Templates : IEnumerable
    {
    }

    [ComImport, Guid("d4858f61-26bb-4711-8179-7971f3cb110b")]
    public interface UndoRecord
    {
        void EndCustomRecord();
        void StartCustomRecord([Optional] string Name);
    }

    [ComImport, Guid("0ae2f3d0-0609-45ae-9d56-afe5791ff678")]
    public interface ProtectedViewWindow
    {
    }

    [ComImport, Guid("1d81d7ed-1b2f-4fec-ac72-e5aef5d64221")]
    public interface XMLNode
    {
    }

    [ComImport, Guid("df0d511f-e578-4451-9a38-183034d52276")]
    public interface Window
    {
        string Caption { get; set; }
        Document Document { get; }
        Selection Selection { get; }
        View View { get; }

        void ScrollIntoView(object obj, [Optional] ref object Start);
    }

    [ComImport, Guid("00cef73d-fe5d-4ff9-a12d-9701247e9dc2")]
    public interface View
    {
        WdSeekView SeekView { get; set; }
        bool ShowFieldCodes { get; set; }
        WdViewType Type { get; set; }
        Zoom Zoom { get; }
    }

    [ComImport, Guid("40f2df49-1b8d-486c-ac29-3e0d7645baea")]
    public interface Zoom
    {
        int Percentage { get; set; }
    }

    [ComImport, Guid("34bc1be1-3c9a-441a-b2ee-b47abf57ff77")]
    public interface Documents : IEnumerable
    {
        int Count { get; }

        Document Add([Optional] ref object Template, [Optional] ref object NewTemplate, [Optional] ref object DocumentType, [Optional] ref object Visible);

        Document Open(ref object FileName, [Optional] ref object ConfirmConversions, [Optional] ref object ReadOnly, [Optional] ref object AddToRecentFiles, [Optional] ref object PasswordDocument, [Optional] ref object PasswordTemplate, [Optional] ref object Revert, [Optional] ref object WritePasswordDocument, [Optional] ref object WritePasswordTemplate, [Optional] ref object Format, [Optional] ref object Encoding, [Optional] ref object Visible, [Optional] ref object OpenAndRepair, [Optional] ref object DocumentDirection, [Optional] ref object NoEncodingDialog, [Optional] ref object XMLTransform);
    }

    [ComImport, Guid("7c52fd8c-448b-4bce-846c-35e23acc2a3e")]
    public interface _Document
    {
        Window ActiveWindow { get; }
        Application Application { get; }
        object AttachedTemplate { get; set; }
        Bookmarks Bookmarks { get; }
        /// <summary>
        /// As with Template, Word's library returns object for both BuiltInDocumentProperties and
        /// CustomDocumentProperties, where this stub returns the typed DocumentProperties.
        /// </summary>
        DocumentProperties BuiltInDocumentProperties { get; }
        MetaProperties ContentTypeProperties { get; }
        DocumentProperties CustomDocumentProperties { get; }
        CustomXMLParts CustomXMLParts { get; }
        Fields Fields { get; }
        string FullName { get; }
        Indexes Indexes { get; }
        string Name { get; }
        PageSetup PageSetup { get; }
        string Path { get; }
        WdProtectionType ProtectionType { get; }
        bool ReadOnly { get; }
        bool Saved { get; set; }
        Sections Sections { get; }
        Shapes Shapes { get; }
        StoryRanges StoryRanges { get; }
        Styles Styles { get; }
        TablesOfAuthorities TablesOfAuthorities { get; }
        TablesOfContents TablesOfContents { get; }
        TablesOfFigures TablesOfFigures { get; }
        bool TrackRevisions { get; set; }
        Variables Variables { get; }
        string WordOpenXML { get; }

        void Activate();

        void Close([Optional] ref object SaveChanges, [Optional] ref object OriginalFormat, [Optional] ref object RouteDocument);

        /// <summary>
        /// Word's library ends this method with one more optional parameter, "ref object
        /// FixedFormatExtClassPtr", which this stub leaves out, so calls that pass it do not
        /// compile here.
        /// </summary>
        void ExportAsFixedFormat(string OutputFileName, WdExportFormat ExportFormat, bool OpenAfterExport = false, WdExportOptimizeFor OptimizeFor = WdExportOptimizeFor.wdExportOptimizeForPrint, WdExportRange Range = WdExportRange.wdExportAllDocument, int From = 1, int To = 1, WdExportItem Item = WdExportItem.wdExportDocumentContent, bool IncludeDocProps = false, bool KeepIRM = true, WdExportCreateBookmarks CreateBookmarks = WdExportCreateBookmarks.wdExportCreateNoBookmarks, bool DocStructureTags = true, bool BitmapMissingFonts = true, bool UseISO19005_1 = false);

        /// <summary>
        /// Word's library gives PrintOut a long list of optional "ref object" arguments, such as
        /// Background, Range, Copies and Pages, while this stub takes none, so only the bare call
        /// compiles.
        /// </summary>
        void PrintOut();

        void Protect(WdProtectionType Type, [Optional] ref object NoReset, [Optional] ref object Password, [Optional] ref object UseIRM, [Optional] ref object EnforceStyleLock);

        Range Range([Optional] ref object Start, [Optional] ref object End);

        void Save();

        void SaveAs([Optional] ref object FileName, [Optional] ref object FileFormat, [Optional] ref object LockComments, [Optional] ref object Password, [Optional] ref object AddToRecentFiles, [Optional] ref object WritePassword, [Optional] ref object ReadOnlyRecommended, [Optional] ref object EmbedTrueTypeFonts, [Optional] ref object SaveNativePictureFormat, [Optional] ref object SaveFormsData, [Optional] ref object SaveAsAOCELetter, [Optional] ref object Encoding, [Optional] ref object InsertLineBreaks, [Optional] ref object AllowSubstitutions, [Optional] ref object LineEnding, [Optional] ref object AddBiDiMarks);

        void SaveAs2([Optional] ref object FileName, [Optional] ref object FileFormat, [Optional] ref object LockComments, [Optional] ref object Password, [Optional] ref object AddToRecentFiles, [Optional] ref object WritePassword, [Optional] ref object ReadOnlyRecommended, [Optional] ref object EmbedTrueTypeFonts, [Optional] ref object SaveNativePictureFormat, [Optional] ref object SaveFormsData, [Optional] ref object SaveAsAOCELetter, [Optional] ref object Encoding, [Optional] ref object InsertLineBreaks, [Optional] ref object AllowSubstitutions, [Optional] ref object LineEnding, [Optional] ref object AddBiDiMarks, [Optional] ref object CompatibilityMode);

        void set_AttachedTemplate(ref object prop);

        void Unprotect([Optional] ref object Password);
    }

    /// <summary>
    /// Word's library also gives Document a CoClass attribute, so "new Document()" works there but
    /// not with this stub.
    /// </summary>
    [ComImport, Guid("b6939cf7-4da7-48c0-a6a6-6ad56886ded7")]
    public interface Document : _Document
    {
    }

    [ComImport, Guid("d4142cb1-2389-489a-9fc6-7210b4e1098c")]
    public interface Variable
    {
        string Name { get; }
        string Value { get; set; }

        void Delete();
    }

    [ComImport, Guid("2a92a0cb-6782-4eed-9d7f-0f0569ee32b2")]
    public interface Variables : IEnumerable
    {
        int Count { get; }
        Variable this[object Index] { get; }

        Variable Add(string Name, [Optional] ref object Value);
    }

    [ComImport, Guid("bccdbe1a-da9c-4fcb-806f-ea755632695a")]
    public interface Style
    {
        WdLanguageID LanguageID { get; set; }
        ListTemplate ListTemplate { get; }
        string NameLocal { get; }
        WdStyleType Type { get; }

        void Delete();
    }

    /// <summary>
    /// Indexed by name, by WdBuiltinStyle id, or by 1-based position.
    /// </summary>
    [ComImport, Guid("6db3a7cd-a5f0-4ad5-871d-ea6faccc06fc")]
    public interface Styles : IEnumerable
    {
        int Count { get; }
        Style this[object Index] { get; }
    }

    [ComImport, Guid("71cafd59-8e3c-43b6-ab55-7e178a1c3e23")]
    public interface ListTemplate
    {
        ListLevels ListLevels { get; }
    }

    [ComImport, Guid("2b9a76df-6882-4f5e-8ee5-96e13c3ce58e")]
    public interface ListLevels
    {
        ListLevel this[int Index] { get; }
    }

    [ComImport, Guid("eafe9fad-65a1-46d7-9aa7-1d59557803cd")]
    public interface ListLevel
    {
        string LinkedStyle { get; set; }
    }

    [ComImport, Guid("0e6d145b-b43a-42b0-bb1d-90c47b0806fd")]
    public interface Section
    {
        HeadersFooters Footers { get; }
        HeadersFooters Headers { get; }
        PageSetup PageSetup { get; }
        bool ProtectedForForms { get; set; }
        Range Range { get; }
    }

    [ComImport, Guid("091e83ff-1753-48d7-9530-0d6a80c5d227")]
    public interface Sections : IEnumerable
    {
        int Count { get; }
        Section First { get; }
        Section Last { get; }
        Section this[int Index] { get; }
    }

    [ComImport, Guid("94241626-9c0f-46e2-94fc-830243617381")]
    public interface PageSetup
    {
        float BottomMargin { get; set; }
        int DifferentFirstPageHeaderFooter { get; set; }
        WdPaperTray FirstPageTray { get; set; }
        float LeftMargin { get; set; }
        int OddAndEvenPagesHeaderFooter { get; set; }
        WdOrientation Orientation { get; set; }
        WdPaperTray OtherPagesTray { get; set; }
        float RightMargin { get; set; }
        float TopMargin { get; set; }
    }

    [ComImport, Guid("fa0bd0e8-71eb-45d5-9b82-224f36792f69")]
    public interface HeaderFooter
    {
        bool LinkToPrevious { get; set; }
        PageNumbers PageNumbers { get; }
        Range Range { get; }
        Shapes Shapes { get; }
    }

    [ComImport, Guid("d34a3559-0ec2-43a7-9207-0a91830edde8")]
    public interface HeadersFooters
    {
        HeaderFooter this[WdHeaderFooterIndex Index] { get; }
    }

    [ComImport, Guid("3d01a371-9dd1-41d9-a46e-cef84a79092d")]
    public interface PageNumbers
    {
        bool RestartNumberingAtSection { get; set; }
    }

    [ComImport, Guid("b89c269e-d2ef-4e8b-aafd-0658b1412766")]
    public interface Index
    {
        Range Range { get; }

        void Update();
    }

    [ComImport, Guid("6e0f7b07-a801-4402-9e0d-ffca6b09eedb")]
    public interface Indexes
    {
        int Count { get; }
        Index this[int Index] { get; }
    }

    [ComImport, Guid("15b72935-febe-4282-9997-cf9eb36e70a9")]
    public interface TableOfAuthorities
    {
        Range Range { get; }

        void Update();
    }

    [ComImport, Guid("91a92ee1-97fd-4ebb-8651-c73355d5a607")]
    public interface TablesOfAuthorities
    {
        int Count { get; }
        TableOfAuthorities this[int Index] { get; }
    }

    [ComImport, Guid("8bdc94cc-31ba-4b1a-a84f-daf0d14500a9")]
    public interface TableOfContents
    {
        Range Range { get; }

        void Update();
    }

    [ComImport, Guid("24c5b955-98f7-453b-8b82-eff83fa305e9")]
    public interface TablesOfContents
    {
        int Count { get; }
        TableOfContents this[int Index] { get; }
    }

    [ComImport, Guid("d9085274-7973-4729-857b-31aa986dc29a")]
    public interface TableOfFigures
    {
        Range Range { get; }

        void Update();
    }

    [ComImport, Guid("715108b1-e827-4abe-879a-0e429c56beb3")]
    public interface TablesOfFigures
    {
        int Count { get; }
        TableOfFigures this[int Index] { get; }
    }
}
