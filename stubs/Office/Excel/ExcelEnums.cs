// Stand-in for Microsoft Excel's interop library (Microsoft.Office.Interop.Excel): the enumerations the add-in names.
namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// File formats for <see cref="_Workbook.SaveAs"/>; the stand-in writes its own format whichever is asked.
    /// </summary>
    public enum XlFileFormat
    {
        xlCSV = 6,
        xlTemplate = 17,
        xlExcel12 = 50,
        xlOpenXMLWorkbook = 51,
        xlOpenXMLWorkbookMacroEnabled = 52,
        xlOpenXMLTemplateMacroEnabled = 53,
        xlOpenXMLTemplate = 54,
        xlOpenDocumentSpreadsheet = 60,
        xlWorkbookNormal = -4143,
        xlCurrentPlatformText = -4158
    }

    public enum XlFixedFormatType
    {
        xlTypePDF = 0
    }

    public enum XlLookAt
    {
        xlPart = 2
    }

    public enum XlSearchDirection
    {
        xlNext = 1
    }
}
