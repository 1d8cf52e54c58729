// Stand-in for Microsoft Word's interop library (Microsoft.Office.Interop.Word): the enums and the application's event handlers.
namespace Microsoft.Office.Interop.Word
{
    /// <summary>
    /// Only wdAlertsNone is defined in this stub; Word's WdAlertLevel also has wdAlertsAll and
    /// wdAlertsMessageBox.
    /// </summary>
    public enum WdAlertLevel
    {
        wdAlertsNone = 0
    }

    public enum WdBorderType
    {
        wdBorderTop = -1,
        wdBorderLeft = -2,
        wdBorderBottom = -3,
        wdBorderRight = -4,
        wdBorderHorizontal = -5,
        wdBorderVertical = -6,
        wdBorderDiagonalDown = -7,
        wdBorderDiagonalUp = -8
    }

    public enum WdBreakType
    {
        wdSectionBreakNextPage = 2
    }

    /// <summary>
    /// Ids of the built-in styles; the add-in casts the ids of its own table to this type.
    /// </summary>
    public enum WdBuiltinStyle
    {
        wdStyleNormal = -1
    }

    public enum WdCollapseDirection
    {
        wdCollapseEnd = 0,
        wdCollapseStart = 1
    }

    public enum WdColor
    {
        wdColorAutomatic = -16777216
    }

    public enum WdContentControlType
    {
        wdContentControlRichText = 0
    }

    public enum WdCursorType
    {
        wdCursorNormal = 2
    }

    public enum WdExportCreateBookmarks
    {
        wdExportCreateNoBookmarks = 0
    }

    public enum WdExportFormat
    {
        wdExportFormatPDF = 17
    }

    public enum WdExportItem
    {
        wdExportDocumentContent = 0
    }

    public enum WdExportOptimizeFor
    {
        wdExportOptimizeForPrint = 0
    }

    public enum WdExportRange
    {
        wdExportAllDocument = 0
    }

    /// <summary>
    /// A field's type is the keyword its code starts with: wdField + keyword, any case.
    /// </summary>
    public enum WdFieldType
    {
        wdFieldEmpty = -1,
        wdFieldRef = 3,
        wdFieldIf = 7,
        wdFieldIndex = 8,
        wdFieldTOC = 13,
        wdFieldTitle = 15,
        wdFieldAuthor = 17,
        wdFieldDate = 31,
        wdFieldPage = 33,
        wdFieldAsk = 38,
        wdFieldFillIn = 39,
        wdFieldMergeField = 59,
        wdFieldDocVariable = 64,
        wdFieldTOA = 73,
        wdFieldDocProperty = 85
    }

    public enum WdFontBias
    {
        wdFontBiasDefault = 0
    }

    public enum WdHeaderFooterIndex
    {
        wdHeaderFooterPrimary = 1,
        wdHeaderFooterFirstPage = 2,
        wdHeaderFooterEvenPages = 3
    }

    public enum WdInformation
    {
        wdWithInTable = 12
    }

    /// <summary>
    /// Values are Windows LCIDs.
    /// </summary>
    public enum WdLanguageID
    {
    }

    public enum WdLineStyle
    {
        wdLineStyleNone = 0
    }

    /// <summary>
    /// Empty in this stub, so any width here is a cast number; Word's WdLineWidth names the widths
    /// from wdLineWidth025pt up to wdLineWidth600pt.
    /// </summary>
    public enum WdLineWidth
    {
    }

    public enum WdOrientation
    {
        wdOrientPortrait = 0,
        wdOrientLandscape = 1
    }

    /// <summary>
    /// Printer bin numbers; 9999999 reads where sections differ.
    /// </summary>
    public enum WdPaperTray
    {
    }

    public enum WdProtectionType
    {
        wdNoProtection = -1,
        wdAllowOnlyFormFields = 2
    }

    public enum WdRecoveryType
    {
        wdFormatPlainText = 22
    }

    public enum WdReplace
    {
        wdReplaceAll = 2
    }

    public enum WdSaveFormat
    {
        wdFormatDocument = 0,
        wdFormatTemplate = 1,
        wdFormatText = 2,
        wdFormatRTF = 6,
        wdFormatHTML = 8,
        wdFormatXMLDocument = 12,
        wdFormatXMLDocumentMacroEnabled = 13,
        wdFormatXMLTemplate = 14,
        wdFormatXMLTemplateMacroEnabled = 15,
        wdFormatDocumentDefault = 16,
        wdFormatPDF = 17,
        wdFormatXPS = 18,
        wdFormatOpenDocumentText = 23
    }

    public enum WdSectionStart
    {
        wdSectionNewPage = 2
    }

    /// <summary>
    /// Empty in this stub; Word's WdSeekView names the views an editing window can switch to, such
    /// as wdSeekMainDocument and wdSeekCurrentPageHeader.
    /// </summary>
    public enum WdSeekView
    {
    }

    public enum WdSelectionType
    {
        wdSelectionIP = 1,
        wdSelectionNormal = 2,
        wdSelectionInlineShape = 7,
        wdSelectionShape = 8
    }

    public enum WdStoryType
    {
        wdMainTextStory = 1,
        wdTextFrameStory = 5,
        wdEvenPagesHeaderStory = 6,
        wdPrimaryHeaderStory = 7,
        wdEvenPagesFooterStory = 8,
        wdPrimaryFooterStory = 9,
        wdFirstPageHeaderStory = 10,
        wdFirstPageFooterStory = 11
    }

    public enum WdStyleType
    {
        wdStyleTypeParagraph = 1,
        wdStyleTypeCharacter = 2,
        wdStyleTypeList = 4
    }

    public enum WdThemeColorIndex
    {
        wdNotThemeColor = -1,
        wdThemeColorMainDark1 = 0,
        wdThemeColorMainLight1 = 1,
        wdThemeColorMainDark2 = 2,
        wdThemeColorMainLight2 = 3,
        wdThemeColorAccent1 = 4,
        wdThemeColorAccent2 = 5,
        wdThemeColorAccent3 = 6,
        wdThemeColorAccent4 = 7,
        wdThemeColorAccent5 = 8,
        wdThemeColorAccent6 = 9,
        wdThemeColorHyperlink = 10,
        wdThemeColorHyperlinkFollowed = 11,
        wdThemeColorBackground1 = 12,
        wdThemeColorText1 = 13,
        wdThemeColorBackground2 = 14,
        wdThemeColorText2 = 15
    }

    public enum WdUnits
    {
        wdCharacter = 1,
        wdWord = 2,
        wdParagraph = 4,
        wdLine = 5,
        wdStory = 6,
        wdCell = 12
    }

    public enum WdViewType
    {
        wdPrintView = 3
    }

    public enum WdWordDialog
    {
        wdDialogFilePrint = 88
    }

    public delegate void ApplicationEvents4_DocumentBeforeCloseEventHandler(Document Doc, ref bool Cancel);
    public delegate void ApplicationEvents4_DocumentBeforePrintEventHandler(Document Doc, ref bool Cancel);
    public delegate void ApplicationEvents4_DocumentBeforeSaveEventHandler(Document Doc, ref bool SaveAsUI, ref bool Cancel);
    public delegate void ApplicationEvents4_DocumentChangeEventHandler();
    public delegate void ApplicationEvents4_DocumentOpenEventHandler(Document Doc);
    /// <summary>
    /// SyncEventType is a plain int in this stub, where Word's delegate takes Office's
    /// MsoSyncEventType enum.
    /// </summary>
    public delegate void ApplicationEvents4_DocumentSyncEventHandler(Document Doc, int SyncEventType);
    public delegate void ApplicationEvents4_EPostageInsertEventHandler(Document Doc);
    public delegate void ApplicationEvents4_EPostageInsertExEventHandler(Document Doc, int cpDeliveryAddrStart, int cpDeliveryAddrEnd, int cpReturnAddrStart, int cpReturnAddrEnd, int xaWidth, int yaHeight, string bstrPrinterName, string bstrPaperFeed, bool fPrint, ref bool fCancel);
    public delegate void ApplicationEvents4_EPostagePropertyDialogEventHandler(Document Doc);
    public delegate void ApplicationEvents4_MailMergeAfterMergeEventHandler(Document Doc, Document DocResult);
    public delegate void ApplicationEvents4_MailMergeAfterRecordMergeEventHandler(Document Doc);
    public delegate void ApplicationEvents4_MailMergeBeforeMergeEventHandler(Document Doc, int StartRecord, int EndRecord, ref bool Cancel);
    public delegate void ApplicationEvents4_MailMergeBeforeRecordMergeEventHandler(Document Doc, ref bool Cancel);
    public delegate void ApplicationEvents4_MailMergeDataSourceLoadEventHandler(Document Doc);
    public delegate void ApplicationEvents4_MailMergeDataSourceValidateEventHandler(Document Doc, ref bool Handled);
    public delegate void ApplicationEvents4_MailMergeDataSourceValidate2EventHandler(Document Doc, ref bool Handled);
    public delegate void ApplicationEvents4_MailMergeWizardSendToCustomEventHandler(Document Doc);
    public delegate void ApplicationEvents4_MailMergeWizardStateChangeEventHandler(Document Doc, ref int FromState, ref int ToState, ref bool Handled);
    public delegate void ApplicationEvents4_NewDocumentEventHandler(Document Doc);
    public delegate void ApplicationEvents4_ProtectedViewWindowActivateEventHandler(ProtectedViewWindow PvWindow);
    public delegate void ApplicationEvents4_ProtectedViewWindowBeforeCloseEventHandler(ProtectedViewWindow PvWindow, int CloseReason, ref bool Cancel);
    public delegate void ApplicationEvents4_ProtectedViewWindowBeforeEditEventHandler(ProtectedViewWindow PvWindow, ref bool Cancel);
    public delegate void ApplicationEvents4_ProtectedViewWindowDeactivateEventHandler(ProtectedViewWindow PvWindow);
    public delegate void ApplicationEvents4_ProtectedViewWindowOpenEventHandler(ProtectedViewWindow PvWindow);
    public delegate void ApplicationEvents4_ProtectedViewWindowSizeEventHandler(ProtectedViewWindow PvWindow);
    public delegate void ApplicationEvents4_QuitEventHandler();
    public delegate void ApplicationEvents4_WindowActivateEventHandler(Document Doc, Window Wn);
    public delegate void ApplicationEvents4_WindowBeforeDoubleClickEventHandler(Selection Sel, ref bool Cancel);
    public delegate void ApplicationEvents4_WindowBeforeRightClickEventHandler(Selection Sel, ref bool Cancel);
    public delegate void ApplicationEvents4_WindowDeactivateEventHandler(Document Doc, Window Wn);
    public delegate void ApplicationEvents4_WindowSelectionChangeEventHandler(Selection Sel);
    public delegate void ApplicationEvents4_WindowSizeEventHandler(Document Doc, Window Wn);
    public delegate void ApplicationEvents4_XMLSelectionChangeEventHandler(Selection Sel, XMLNode OldXMLNode, XMLNode NewXMLNode, ref int Reason);
    public delegate void ApplicationEvents4_XMLValidationErrorEventHandler(XMLNode XMLNode);
}
