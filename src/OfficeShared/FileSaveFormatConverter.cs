/*
 * Maps a format string, given as a number or a file extension, to the save-format enumeration used
 * by Excel, PowerPoint or Word. Each converter runs the same three steps in order. Blank input
 * yields the class default. An integer string is cast straight to the enum. Any other text is
 * lowercased, stripped of leading dots and matched against known extensions, and an unknown
 * extension falls back to the default. The defaults are declared as constants at the end of the
 * class.
 */
using System;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Interop.Word;

namespace galvato.MicrosoftOfficeAddin.OfficeShared
{
	public static class FileSaveFormatConverter
	{
		#region Public Methods

		/// <summary>
		/// Convert string to XlFileFormat Enum
		/// </summary>
		/// <param name="format">Format string</param>
		/// <returns>XlFileFormat Enum</returns>
		public static XlFileFormat ToExcelFormat(string format)
		{
			// Null, empty and whitespace-only strings all count as blank, so " " returns the
			// default rather than reaching the switch.
			if (string.IsNullOrWhiteSpace(format)) {
				return DefaultExcelFormat;
			}

			int intResult;
			// A numeric string is cast directly, so any integer the parser accepts becomes an
			// XlFileFormat value without passing through the extension table.
			if (int.TryParse(format, out intResult)) {
				return (XlFileFormat)intResult;
			}

			// Lowercasing and TrimStart let ".XLSX", "..xlsx" and "xlsx" reach the same case. Only
			// leading dots are removed, so "xlsx." falls through to the default. ToLower uses the
			// current culture.
			switch (format.ToLower().TrimStart('.')) {
				case "csv":
					return XlFileFormat.xlCSV;

				case "txt":
					return XlFileFormat.xlCurrentPlatformText;

				case "ods":
					return XlFileFormat.xlOpenDocumentSpreadsheet;

				case "xls":
					return XlFileFormat.xlWorkbookNormal;

				case "xlsb":
					return XlFileFormat.xlExcel12;

				case "xlsx":
					return XlFileFormat.xlOpenXMLWorkbook;

				case "xlsm":
					return XlFileFormat.xlOpenXMLWorkbookMacroEnabled;

				case "xlt":
					return XlFileFormat.xlTemplate;

				case "xltx":
					return XlFileFormat.xlOpenXMLTemplate;

				case "xltm":
					return XlFileFormat.xlOpenXMLTemplateMacroEnabled;

				default:
					return DefaultExcelFormat;
			}
		}

		/// <summary>
		/// Convert string to PpSaveAsFileType Enum
		/// </summary>
		/// <param name="format">Format string</param>
		/// <returns>PpSaveAsFileType Enum</returns>
		public static PpSaveAsFileType ToPowerPointFormat(this string format)
		{
			// This converter is declared as an extension method on string, unlike the Excel and
			// Word ones, so it can also be called as "pptx".ToPowerPointFormat(); the blank,
			// numeric and extension steps are the same.
			if (string.IsNullOrWhiteSpace(format)) {
				return DefaultPowerPointFormat;
			}

			int intResult;
			if (int.TryParse(format, out intResult)) {
				return (PpSaveAsFileType)intResult;
			}

			switch (format.ToLower().TrimStart('.')) {
				case "bmp":
					return PpSaveAsFileType.ppSaveAsBMP;

				case "jpg":
				// Both spellings of the JPEG extension share one case.
				case "jpeg":
					return PpSaveAsFileType.ppSaveAsJPG;

				case "gif":
					return PpSaveAsFileType.ppSaveAsGIF;

				case "odp":
					return PpSaveAsFileType.ppSaveAsOpenDocumentPresentation;

				case "png":
					return PpSaveAsFileType.ppSaveAsPNG;

				case "ppt":
					return PpSaveAsFileType.ppSaveAsPresentation;

				case "pptx":
					return PpSaveAsFileType.ppSaveAsOpenXMLPresentation;

				case "pptm":
					return PpSaveAsFileType.ppSaveAsOpenXMLPresentationMacroEnabled;

				case "pot":
					return PpSaveAsFileType.ppSaveAsTemplate;

				case "potx":
					return PpSaveAsFileType.ppSaveAsOpenXMLTemplate;

				case "potm":
					return PpSaveAsFileType.ppSaveAsOpenXMLTemplateMacroEnabled;

				// PDF, RTF and XPS are accepted here for PowerPoint, whereas the Excel converter
				// has no case for them and returns its default.
				case "pdf":
					return PpSaveAsFileType.ppSaveAsPDF;

				case "rtf":
					return PpSaveAsFileType.ppSaveAsRTF;

				case "xps":
					return PpSaveAsFileType.ppSaveAsXPS;

				default:
					return DefaultPowerPointFormat;
			}
		}

		/// <summary>
		/// Convert string to WdSaveFormat Enum
		/// </summary>
		/// <param name="format">Format string</param>
		/// <returns>WdSaveFormat Enum</returns>
		public static WdSaveFormat ToWordSaveFormat(string format)
		{
			if (string.IsNullOrWhiteSpace(format)) {
				return DefaultWordFormat;
			}

			int intResult;
			if (int.TryParse(format, out intResult)) {
				return (WdSaveFormat)intResult;
			}

			switch (format.ToLower().TrimStart('.')) {
				case "doc":
					return WdSaveFormat.wdFormatDocument;

				case "docx":
					return WdSaveFormat.wdFormatXMLDocument;

				case "docm":
					return WdSaveFormat.wdFormatXMLDocumentMacroEnabled;

				case "dot":
					return WdSaveFormat.wdFormatTemplate;

				case "dotx":
					return WdSaveFormat.wdFormatXMLTemplate;

				case "dotm":
					return WdSaveFormat.wdFormatXMLTemplateMacroEnabled;

				case "htm":
				// Both HTML extensions share one case.
				case "html":
					return WdSaveFormat.wdFormatHTML;

				case "odt":
					return WdSaveFormat.wdFormatOpenDocumentText;

				case "pdf":
					return WdSaveFormat.wdFormatPDF;

				case "rtf":
					return WdSaveFormat.wdFormatRTF;

				case "txt":
					return WdSaveFormat.wdFormatText;

				case "xps":
					return WdSaveFormat.wdFormatXPS;

				default:
					return DefaultWordFormat;
			}
		}

		#endregion

		#region Constants

		/// <summary>
		/// These are the fallbacks for blank input and unrecognised extensions; the Excel default
		/// is the same value the "xlsx" case returns.
		/// </summary>
		public const XlFileFormat DefaultExcelFormat = XlFileFormat.xlOpenXMLWorkbook;
		public const PpSaveAsFileType DefaultPowerPointFormat = PpSaveAsFileType.ppSaveAsDefault;
		public const WdSaveFormat DefaultWordFormat = WdSaveFormat.wdFormatDocumentDefault;

		#endregion
	}
}
