using galvato.MicrosoftOfficeAddin.DocumentBuilderApi;
using galvato.MicrosoftOfficeAddin.OfficeShared;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using Serilog;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;

namespace galvato.MicrosoftOfficeAddin.OfficeExcel
{
    /// <summary>
    /// Dispatcher with all supported methods over Excel application.
    /// </summary>
    public class ExcelDispatcher : OfficeDispatcher, IDocumentBasedDispatcher
    {
        private readonly _Application _application;
        private string _defaultWorkbookName;
        private _Workbook _workBook;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExcelDispatcher"/> class.
        /// </summary>
        /// <param name="officeAddin">A reference to <see cref="OfficeAddin"/> instance.</param>
        public ExcelDispatcher(OfficeAddin officeAddin)
            : base(officeAddin)
        {
            _application = officeAddin.ExcelApplication;
        }

        /// <summary>
        /// Gets active <see cref="Window"/> object from Excel application.
        /// </summary>
        public Window ActiveWindow
        {
            get
            {
                // Without an active workbook no window is returned, even if the application has
                // one.
                if (ActiveWorkbook == null)
                {
                    return null;
                }

                return _application.ActiveWindow;
            }
        }

        /// <summary>
        /// Gets active <see cref="Workbook"/> object from Excel application.
        /// </summary>
        public Workbook ActiveWorkbook
        {
            get
            {
                try
                {
                    // Reading ActiveWorkbook can throw, for example while no workbook is open, so
                    // any failure is reported as null.
                    return _application.ActiveWorkbook;
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets COM reference to Excel application.
        /// </summary>
        public _Application Application
        {
            get { return _application; }
        }

        /// <summary>
        /// Gets the reference to managed Excel application.
        /// </summary>
        public override dynamic ApplicationAsDynamic
        {
            get { return Application; }
        }

        /// <summary>
        /// Gets or sets a reference to managed interface of <see cref="Workbook"/>.
        /// </summary>
        public _Workbook Workbook
        {
            get { return _workBook; }
            set { _workBook = value; }
        }

        /// <summary>
        /// Activate the document identified by its unique property.
        /// </summary>
        /// <param name="name">The name of the metadata.</param>
        /// <param name="value">The value of the metadata.</param>
        /// <returns>true if a document is activated; otherwise false.</returns>
        public override bool ActivateDocumentByProperty(string name, string value)
        {
            // The current work document is saved here and restored in the finally block, because
            // each workbook is made the work document in turn so that GetCustomDocumentProperty
            // reads from it; without the restore the caller would be left pointing at whichever
            // workbook was checked last.
            object doc = GetWorkDocument();

            try
            {
                foreach (Workbook workBook in Application.Workbooks)
                {
                    SetWorkDocument(workBook);

                    // A missing property is compared as an empty string, so an empty value matches
                    // the first workbook that lacks the property. The comparison ignores case.
                    if (string.Compare((string)GetCustomDocumentProperty(name) ?? string.Empty, value, true) == 0)
                    {
                        workBook.Activate();

                        return true;
                    }
                }
            }
            finally
            {
                SetWorkDocument(doc);
            }

            return false;
        }

        /// <summary>
        /// Adds a new <see cref="Worksheet"/> on Workbook.
        /// </summary>
        /// <param name="name">A string value that indicates the name of newly created sheet.</param>
        /// <returns>Index of new Worksheet.</returns>
        public int AddWorkSheet(string name)
        {
            System.Object missingValue = System.Type.Missing;
            Worksheet workSheet = _workBook.Worksheets.Add(missingValue, missingValue, missingValue, missingValue);

            workSheet.Name = name;
            // The new sheet is activated so later calls that act on the active sheet apply to it.
            GotoWorksheet(workSheet.Index);

            return workSheet.Index;
        }

        /// <summary>
        /// Adds a new worksheet on Workbook with a copy of an existing worksheet.
        /// </summary>
        /// <param name="name">A string value that indicates the name of newly created sheet.</param>
        /// <param name="sheetIndex">The index or name of the sheet to be copied.</param>
        /// <returns>Index of new Worksheet on Workbook.</returns>
        public int AddWorksheetCopy(string name, object sheetIndex)
        {
            Worksheet ws = _workBook.Worksheets[sheetIndex];

            // Copy with a Before argument places the copy in front of the active sheet and makes
            // the copy active, so the rename and returned index apply to the new sheet.
            ws.Copy(_workBook.ActiveSheet);
            SetActiveWorksheetName(name);

            return _workBook.ActiveSheet.Index;
        }

        /// <summary>
        /// Create a new default document in the application.
        /// </summary>
        public override void CreateDefaultDocument()
        {
            try
            {
                _officeAddin.ExecuteFunc(() =>
                {
                    // The default workbook comes from the presentation layer; if that fails, a
                    // blank workbook is created in its place.
                    return _officeAddin.PresentationLayer.Execute(@"\DefaultWorkbook", null, null, true);
                });

                // Whatever workbook is now active becomes the work document.
                SetWorkDocument();
            }
            catch
            {
                NewDocument(null);
            }
        }

        /// <summary>
        /// Make default view (page layout, normal) of the active document.
        /// </summary>
        public override void DefaultView()
        {
        }

        /// <summary>
        /// Delete the cells in the column. Existing cells shift to the left.
        /// </summary>
        /// <param name="columnIndex">The index of the column where the deletion should be applied.</param>
        public void DeleteColumn(int columnIndex)
        {
            _workBook.ActiveSheet.Columns[columnIndex].EntireColumn.Delete();
        }

        /// <summary>
        /// Deletes the cells in the row. Existing cells shift up.
        /// </summary>
        /// <param name="rowIndex">The index of the row where the deletion should be applied.</param>
        public void DeleteRow(int rowIndex)
        {
            _workBook.ActiveSheet.Rows[rowIndex].EntireRow.Delete();
        }

        /// <summary>
        /// Deletes a <see cref="Worksheet"/> with the specified index.
        /// </summary>
        /// <param name="index">The index of the worksheet to be deleted.</param>
        public void DeleteWorksheet(object index)
        {
            // The sheet is looked up before alerts are turned off, so an invalid index throws
            // without changing the alert setting.
            Worksheet ws = _workBook.Worksheets[index];
            bool enableAlert = _application.DisplayAlerts;

            // Alerts are suppressed so deleting a sheet does not stop to ask for confirmation; the
            // previous setting is restored even if the delete fails.
            _application.DisplayAlerts = false;

            try
            {
                ws.Delete();
            }
            finally
            {
                _application.DisplayAlerts = enableAlert;
            }
        }

        /// <summary>
        /// Gets a collection of custom document properties from the active document.
        /// </summary>
        /// <returns>A collection of DocumentProperties, if successful; null, otherwise.</returns>
        public override DocumentProperties GetActiveCustomDocumentProperties()
        {
            if (ActiveWorkbook == null)
            {
                return null;
            }

            return ActiveWorkbook.CustomDocumentProperties as DocumentProperties;
        }

        /// <summary>
        /// Gets the active document in the indicated format as base64.
        /// </summary>
        /// <param name="exportFormat">Specifies which file is used for rendering.</param>
        /// <returns>The document as Base64.</returns>
        public string GetActiveDocumentAsBase64(ExportFormat exportFormat)
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Workbook originalWorkbook = null;

            try
            {
                originalWorkbook = this.Application.ActiveWorkbook;

                switch (exportFormat)
                {
                    case ExportFormat.Xlsx:
                        originalWorkbook.SaveCopyAs(path);
                        break;
                    case ExportFormat.Pdf:
                    case ExportFormat.PdfA:
                        // The PDF/A choice is passed through a shared setting, so its previous
                        // value is kept and restored in the finally block, leaving later exports
                        // unaffected by this call.
                        bool lastISO19005_1 = ExcelSettings.LastISO19005_1;

                        try
                        {
                            ExcelSettings.LastISO19005_1 = exportFormat == ExportFormat.PdfA;
                            originalWorkbook.ExportAsFixedFormat(XlFixedFormatType.xlTypePDF, path, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing);

                            // ExportAsFixedFormat appends the .pdf extension to the file name it
                            // is given, so the path is extended to read and delete the file it
                            // actually wrote.
                            path += ".pdf";
                        }
                        finally
                        {
                            ExcelSettings.LastISO19005_1 = lastISO19005_1;
                        }

                        break;
                }

                return Convert.ToBase64String(File.ReadAllBytes(path));
            }
            finally
            {
                // The workbook reference is released and the temporary file removed even when
                // saving or exporting fails. For an export format not handled by the switch, no
                // file is written and reading it throws.
                originalWorkbook.TryReleaseComObject();
                File.Delete(path);
            }
        }

        /// <summary>
        /// Gets the name of the active document.
        /// </summary>
        public string GetActiveDocumentFileName()
        {
            Workbook activeWorkBook = null;

            try
            {
                activeWorkBook = Application.ActiveWorkbook;
                return activeWorkBook.Name;
            }
            finally
            {
                activeWorkBook.TryReleaseComObject();
            }
        }

        /// <summary>
        /// Gets the full path of the active document.
        /// </summary>
        public string GetActiveDocumentFilePath()
        {
            Workbook activeWorkBook = null;

            try
            {
                activeWorkBook = Application.ActiveWorkbook;
                return activeWorkBook.FullName;
            }
            finally
            {
                activeWorkBook.TryReleaseComObject();
            }
        }

        /// <summary>
        /// Gets a reference to active task pane host object.
        /// </summary>
        /// <returns>Native reference of task pane host object, if successful; null, otherwise.</returns>
        public override object GetActiveTaskPaneHost()
        {
            return ActiveWindow;
        }

        /// <summary>
        /// Gets a reference to the built-in document properties from current document.
        /// </summary>
        /// <returns>A collection of DocumentProperties, if successful; null, otherwise.</returns>
        public override DocumentProperties GetBuiltInDocumentProperties()
        {
            if (_workBook == null)
            {
                return null;
            }

            return _workBook.BuiltinDocumentProperties as DocumentProperties;
        }

        /// <summary>
        /// Gets a object representation of application command bars.
        /// </summary>
        /// <returns><see cref="CommandBars"/> object, if successful; null otherwise.</returns>
        public override CommandBars GetCommandBars()
        {
            return _application.CommandBars;
        }

        /// <summary>
        /// Gets the document type.
        /// </summary>
        /// <returns>If successful returns the document content type, otherwise returns null.</returns>
        public override MetaProperties GetContentTypeProperties()
        {
            return _workBook?.ContentTypeProperties;
        }

        /// <summary>
        /// Gets a collection of custom document properties.
        /// </summary>
        /// <returns>A collection of DocumentProperties, if successful; null, otherwise.</returns>
        public override DocumentProperties GetCustomDocumentProperties()
        {
            if (_workBook == null)
            {
                return null;
            }

            return _workBook.CustomDocumentProperties as DocumentProperties;
        }

        /// <summary>
        /// Gets a <see cref="string"/> that represents a default workbook name without any numbers.
        /// </summary>
        /// <returns><see cref="string"/> that represents a default document name.</returns>
        public string GetDefaultWorkbookName()
        {
            if (string.IsNullOrWhiteSpace(_defaultWorkbookName))
            {
                string name = string.Empty;
                // A throwaway workbook is created only to learn the default name; it is closed
                // without saving.
                _Workbook workBook = (_Workbook)_application.Workbooks.Add();

                name = workBook.Name;
                workBook.Close(false);

                // Trailing digits are stripped so the base name stays the same whichever counter
                // the application gave the temporary workbook. The result is cached, so only the
                // first call creates and closes that workbook.
                _defaultWorkbookName = name.TrimEnd(new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' });
            }

            return _defaultWorkbookName;
        }

        /// <summary>
        /// Gets the name of the document.
        /// </summary>
        /// <returns>A string representing the document name, if successful; null, otherwise.</returns>
        public override string GetDocumentFileName()
        {
            if (_workBook != null)
            {
                return _workBook.FullName;
            }

            return null;
        }

        /// <summary>
        /// Gets the document name.
        /// </summary>
        /// <returns>If successful returns the document name, otherwise returns <see cref="string.Empty"/>.</returns>
        public override string GetDocumentName()
        {
            if (_workBook != null)
            {
                return _workBook.Name;
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets a <see cref="FileDialog"/> object representation for the specified type.
        /// </summary>
        /// <param name="dialogType">Indicates a <see cref="FileDialog"/> type.</param>
        /// <returns><see cref="FileDialog"/> object, if successful; null otherwise.</returns>
        public FileDialog GetFileDialog(MsoFileDialogType dialogType)
        {
            return Application.FileDialog[dialogType];
        }

        /// <summary>
        /// Gets the bytes that are currently selected by the user (as image) .
        /// </summary>
        /// <returns>Always an empty byte array.</returns>
        public override byte[] GetSelection()
        {
            return new byte[0];
        }

        /// <summary>
        /// Activates the indicated worksheet.
        /// </summary>
        /// <param name="name">The index or name of the sheet on which the action should be taken.</param>
        public void GotoWorksheet(object name)
        {
            _workBook.Worksheets[name].Activate();
        }

        /// <summary>
        /// Determines whether any document is active.
        /// </summary>
        /// <returns>true if any document is active; otherwise false.</returns>
        public override bool HasActiveDocument()
        {
            return ActiveWorkbook != null;
        }

        /// <summary>
        /// Determines whether any window is active.
        /// </summary>
        /// <returns>true if any window is active; otherwise false.</returns>
        public override bool HasActiveWindow()
        {
            return ActiveWindow != null;
        }

        /// <summary>
        /// Determines whether a metadata (document property) is specified or not.
        /// </summary>
        /// <param name="name">The name of the document property.</param>
        /// <returns>true if the document property exists; otherwise false.</returns>
        public override bool HasMetaInformation(string name)
        {
            return GetCustomDocumentProperty(name) != null;
        }

        /// <summary>
        /// Insert new column before the referenced column. Existing columns shift to the right.
        /// </summary>
        /// <param name="columnIndex">The index of the column to be inserted.</param>
        public void InsertColumn(int columnIndex)
        {
            _workBook.ActiveSheet.Columns[columnIndex].EntireColumn.Insert();
        }

        /// <summary>
        /// Inserts a new row at the row specified. Existing rows shift down.
        /// </summary>
        /// <param name="rowIndex">The row in the column in which the new row should be added.</param>
        public void InsertRow(int rowIndex)
        {
            _workBook.ActiveSheet.Rows[rowIndex].EntireRow.Insert();
        }

        /// <summary>
        /// Inserts a <see cref="Shape"/> with an image.
        /// </summary>
        /// <param name="cellName">The name of the cell where the image should be applied.</param>
        /// <param name="imageData">An image data array to insert.</param>
        /// <param name="width">The width (in points) of the picture's bounding region.</param>
        /// <param name="height">The height (in points) of the picture's bounding region.</param>
        /// <param name="lockAspectRatio">A value indicating whether the aspect ratio of the picture should be  preserved when the picture shape is resized. True if it should preserved.</param>
        public void InsertShape(string cellName, byte[] imageData, double width, double height, bool lockAspectRatio)
        {
            // An empty image array inserts nothing and returns without touching the disk; a null
            // array throws here.
            if (imageData.Length == 0)
            {
                return;
            }

            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Path.GetRandomFileName());

            try
            {
                // The picture is added from a file, so the bytes are first written to a random
                // temporary file that is always deleted afterwards.
                File.WriteAllBytes(path, imageData);
                InsertShape(cellName, path, width, height, lockAspectRatio);
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Insert a value into the specified cell.
        /// </summary>
        /// <param name="cellName">The name of the cell where the text should be applied.</param>
        /// <param name="value">The value to insert.</param>
        public void InsertValue(string cellName, object value)
        {
            _workBook.ActiveSheet.Range[cellName].Value = value;
        }

        /// <summary>
        /// Determines whether any or all of the active object has been saved since it was last changed.
        /// </summary>
        /// <returns>true if the workbook has been saved; otherwise false.</returns>
        public bool IsActiveDocumentSaved()
        {
            Workbook activeWorkBook = null;

            try
            {
                activeWorkBook = Application.ActiveWorkbook;
                return activeWorkBook.Saved;
            }
            finally
            {
                activeWorkBook.TryReleaseComObject();
            }
        }

        /// <summary>
        /// Determines if an add-in with the same path exists.
        /// </summary>
        /// <param name="path">The full path to the add-in to search.</param>
        /// <param name="foundAddin">If the add-in is founded returns an add-in object.</param>
        /// <returns>True, if found and installed; false otherwise.</returns>
        public bool IsAddinLoaded(string path, out AddIn foundAddin)
        {
            foreach (AddIn addIn in _application.AddIns)
            {
                // The add-in is matched on its full path, ignoring case. A match that is present
                // but not installed returns false and still hands back the object so it can be
                // reinstalled.
                if (string.Compare(Path.Combine(addIn.Path, addIn.Name), path, true) == 0)
                {
                    foundAddin = addIn;
                    return addIn.Installed;
                }
            }

            foundAddin = null;
            return false;
        }

        /// <summary>
        /// Gets a value indicating whether the editor is in edit mode.
        /// </summary>
        /// <returns>True if the editor is in edit mode; false otherwise.</returns>
        public bool IsEditMode()
        {
            CultureInfo current = Thread.CurrentThread.CurrentCulture;
            // The thread culture is switched to the application's UI language for this probe, and
            // always restored afterwards.
            CultureInfo info = new CultureInfo(_application.LanguageSettings[Microsoft.Office.Core.MsoAppLanguageID.msoLanguageIDUI]);

            Thread.CurrentThread.CurrentCulture = info;

            try
            {
                // Toggling Interactive throws while a cell is being edited, so an exception here
                // is taken to mean edit mode. On success the application is left interactive.
                _application.Interactive = false;
                _application.Interactive = true;

                return false;
            }
            catch
            {
                return true;
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = current;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the active worksheet of the current document is protected.
        /// </summary>
        /// <param name="checkSelection">Not used for workbooks.</param>
        /// <returns>True, if the current document is protected; otherwise false.</returns>
        public override bool IsProtectedDocument(bool checkSelection)
        {
            if (_workBook != null)
            {
                // Only the active sheet's content protection is checked, not workbook structure
                // protection.
                return _workBook.ActiveSheet.ProtectContents;
            }

            return false;
        }

        /// <summary>
        /// Gets a value indicating whether the opened document is in read only mode or not.
        /// </summary>
        /// <returns>True if the document is opened in read only mode, otherwise false.</returns>
        public override bool IsReadOnlyDocument()
        {
            if (_workBook == null)
            {
                return false;
            }

            try
            {
                // ReadOnly can throw on a workbook that is no longer valid; that case is reported
                // as not read-only.
                return _workBook.ReadOnly;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Loads the specified add-ins.
        /// </summary>
        /// <param name="addins">The full path to the add-in to be loaded.</param>
        /// <returns>An array of add-ins that have not been loaded.</returns>
        public override string[] LoadAddins(string[] addins)
        {
            List<string> notLoadedAddins = new List<string>();
            AddIn addinObject;

            foreach (string addin in addins)
            {
                try
                {
                    // An add-in already present but not installed is switched on; an add-in not
                    // yet known is added first. Any failure records only the file name in the
                    // returned list.
                    if (!IsAddinLoaded(addin, out addinObject))
                    {
                        if (addinObject != null)
                        {
                            addinObject.Installed = true;
                        }
                        else
                        {
                            _application.AddIns.Add(addin).Installed = true;
                        }
                    }
                }
                catch
                {
                    notLoadedAddins.Add(System.IO.Path.GetFileName(addin));
                }
            }

            return notLoadedAddins.ToArray();
        }

        /// <summary>
        /// Creates a new document in the application.
        /// </summary>
        /// <param name="fileName">The file name of document to open.</param>
        public override void New(string fileName)
        {
        }

        /// <summary>
        /// Creates a new document in the application.
        /// </summary>
        public override void New()
        {
        }

        /// <summary>
        /// Creates a new document in the application.
        /// </summary>
        /// <param name="file"><see cref="FileInformation"/> instance representing the file to open.</param>
        public override void New(FileInformation file)
        {
        }

        /// <summary>
        /// Creates a new document in the application.
        /// </summary>
        /// <param name="file"><see cref="FileInformation"/> instance representing the file to open.</param>
        public void NewDocument(FileInformation file)
        {
            if (file == null)
            {
                // With no file, a blank workbook is created and becomes the work document.
                _workBook = _application.Workbooks.Add();

                return;
            }

            string tempPath = string.Empty;

            try
            {
                // The temporary folder is keyed by the file hash, so separate templates do not
                // share a copy.
                tempPath = Path.Combine(Path.GetTempPath(), file.Hash);

                if (!Directory.Exists(tempPath))
                {
                    Directory.CreateDirectory(tempPath);
                }

                // The template copy is named after the default workbook name, so the workbook
                // created from it is named like a normal new workbook.
                string fileName = string.Format("{0}.xltx", Path.Combine(tempPath, this.GetDefaultWorkbookName()));

                if (!File.Exists(fileName))
                {
                    File.Copy(OfficeAddinSettings.GetCachedTemplate(file), fileName, true);
                }

                _workBook = _application.Workbooks.Add(fileName);
            }
            finally
            {
                try
                {
                    // The temporary folder is always removed, including after a failure; errors
                    // during removal are ignored, because the workbook created from the template
                    // no longer needs it.
                    Directory.Delete(tempPath, true);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Opens a document with the specified information.
        /// </summary>
        /// <param name="file">A <see cref="FileInformation"/> object representing the file to open.</param>
        public override void OpenDocument(FileInformation file)
        {
            if (file == null)
            {
                return;
            }

            string filePath = OfficeAddinSettings.GetCachedTemplate(file);

            // The workbook is opened from the cached template path, not from a file named by the
            // caller.
            _workBook = _application.Workbooks.Open(filePath);
        }

        /// <summary>
        /// Quits application but does not save changes. Ensure that all documents are saved before use.
        /// </summary>
        public override void Quit()
        {
            _application.Quit();
        }

        /// <summary>
        /// Reads user-declared document property.
        /// </summary>
        /// <param name="name">The name of the document property.</param>
        /// <returns>The value of the specified property, if successful; string.Empty, otherwise.</returns>
        public override string ReadMetaInformation(string name)
        {
            if (!this.HasMetaInformation(name))
            {
                return string.Empty;
            }

            // HasMetaInformation has already ensured the property is not null, so ToString cannot
            // fail on a missing value.
            return GetCustomDocumentProperty(name).ToString();
        }

        /// <summary>
        /// Runs an Excel macro.
        /// </summary>
        /// <param name="macroName">The name of the macro.</param>
        /// <param name="args">A list of arguments for the macro. Optional even if the macro's name has no required arguments.</param>
        /// <returns><see cref="object"/> instance that represents the return result, if successful; false, otherwise.</returns>
        public override object RunMacro(string macroName, params object[] args)
        {
            // The base check runs first; when it reports false the macro is not run and false is
            // returned in place of a macro result.
            if (!(bool)base.RunMacro(macroName, args))
            {
                return false;
            }

            // Application.Run takes a fixed list of 30 optional arguments, so the call always
            // passes 30 values. Slots beyond the supplied arguments are filled with the base
            // default value, and any arguments past the thirtieth are dropped.
            object[] param = new object[30];

            for (int counter = 0; counter < param.Length; counter++)
            {
                if ((args != null) && (counter < args.Length))
                {
                    param[counter] = args[counter];
                }
                else
                {
                    param[counter] = base.DefaultValue;
                }
            }

            return _application.Run(macroName, param[0], param[1], param[2], param[3], param[4], param[5], param[6], param[7], param[8], param[9], param[10], param[11], param[12], param[13], param[14], param[15], param[16], param[17], param[18], param[19], param[20], param[21], param[22], param[23], param[24], param[25], param[26], param[27], param[28], param[29]);
        }

        /// <summary>
        /// Saves changes on the current document.
        /// </summary>
        /// <returns>True if the save was successful, otherwise false.</returns>
        public override bool Save()
        {
            if (this.ActiveWorkbook == null)
            {
                return false;
            }

            try
            {
                this.ActiveWorkbook.Save();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Save the active document as a new name and format.
        /// </summary>
        /// <param name="fileName">The path name for the saved workbook.</param>
        /// <param name="format">The format to use when saving the file.</param>
        public void SaveAs(string fileName, string format)
        {
            if (this.ActiveWorkbook == null)
            {
                return;
            }

            try
            {
                // Save failures are passed to the shared exception handler instead of being thrown
                // to the caller. This overload acts on the active workbook, while SaveAs2 acts on
                // the work document.
                this.ActiveWorkbook.SaveAs(fileName, FileSaveFormatConverter.ToExcelFormat(format));
            }
            catch (Exception ex)
            {
                OfficeAddinEventHelper.HandleException(OfficeAddinEventId.SystemExceptionSavingFile, ex, fileName, ex.Message);
            }
        }

        /// <summary>
        /// Saves the work document with a new name and format.
        /// </summary>
        /// <param name="filePath">The path name for the saved document.</param>
        /// <param name="format">The format to use when saving the file.</param>
        /// <param name="saveAsOptions">Specifies some options explicitly specified.</param>
        public void SaveAs2(string filePath, string format, SaveAs2Options saveAsOptions)
        {
            if (Workbook == null)
            {
                return;
            }

            try
            {
                XlFileFormat fileFormat = FileSaveFormatConverter.ToExcelFormat(format);

                // The save options argument is not used; only the path and converted format are
                // passed.
                Workbook.SaveAs(filePath, fileFormat);
            }
            catch (Exception ex)
            {
                OfficeAddinEventHelper.HandleException(OfficeAddinEventId.SystemExceptionSavingFile, ex, filePath, ex.Message);
            }
        }

        /// <summary>
        /// Saves a copy of the active workbook with a new file name.
        /// </summary>
        /// <param name="fileName">The name of the new copy.</param>
        public void SaveCopyAs(string fileName)
        {
            if (ActiveWorkbook == null)
            {
                return;
            }

            try
            {
                ActiveWorkbook.SaveCopyAs(fileName);
            }
            catch (Exception ex)
            {
                OfficeAddinEventHelper.HandleException(OfficeAddinEventId.SystemExceptionSavingFile, ex, fileName, ex.Message);
            }
        }

        /// <summary>
        /// Renames the active worksheet.
        /// </summary>
        /// <param name="name">The new name of the worksheet.</param>
        public void SetActiveWorksheetName(string name)
        {
            _workBook.ActiveSheet.Name = name;
        }

        /// <summary>
        /// Override the footer for the current page and first page of the current Worksheet.
        /// </summary>
        /// <param name="section">The location of the section to return. It can be one of these values:
        /// 0 - Left section.
        /// 1 - Middle section.
        /// 2 - Right section.</param>
        /// <param name="value">A String value that indicates footer section text for the active worksheet.</param>
        public void SetFooter(int section, string value)
        {
            // Section values other than 0, 1 and 2 are ignored without error.
            switch (section)
            {
                case 0:
                    _workBook.ActiveSheet.PageSetup.LeftFooter = value;
                    break;
                case 1:
                    _workBook.ActiveSheet.PageSetup.CenterFooter = value;
                    break;
                case 2:
                    _workBook.ActiveSheet.PageSetup.RightFooter = value;
                    break;
            }
        }

        /// <summary>
        /// Override the header for the current page and first page of the current Worksheet.
        /// </summary>
        /// <param name="section">The location of the section to return. It can be one of these values:
        /// 0 - Left section.
        /// 1 - Middle section.
        /// 2 - Right section.</param>
        /// <param name="value">A String value that indicates header section text for the active worksheet.</param>
        public void SetHeader(int section, string value)
        {
            switch (section)
            {
                case 0:
                    _workBook.ActiveSheet.PageSetup.LeftHeader = value;
                    break;
                case 1:
                    _workBook.ActiveSheet.PageSetup.CenterHeader = value;
                    break;
                case 2:
                    _workBook.ActiveSheet.PageSetup.RightHeader = value;
                    break;
            }
        }

        /// <summary>
        /// Sets the label for Custom Document Properties storing User Interface language displayed after document processing.
        /// </summary>
        public override void SetOutputLanguage(string culture)
        {
        }

        /// <summary>
        /// Sets work document based on the active instance.
        /// </summary>
        public override void SetWorkDocument()
        {
            _workBook = ActiveWorkbook;
        }

        /// <summary>
        /// Clears the loaded add-ins.
        /// </summary>
        /// <param name="addins">The full path to the add-in to be cleared.</param>
        /// <returns>An array of add-ins that have not been cleared.</returns>
        public override string[] UnloadAddins(string[] addins)
        {
            List<string> notUnloadedAddins = new List<string>();
            AddIn addinObject;

            foreach (string addin in addins)
            {
                try
                {
                    // Only installed add-ins are switched off; paths that do not match are skipped
                    // without being reported.
                    if (IsAddinLoaded(addin, out addinObject))
                    {
                        addinObject.Installed = false;
                    }
                }
                catch
                {
                    notUnloadedAddins.Add(Path.GetFileName(addin));
                }
            }

            return notUnloadedAddins.ToArray();
        }

        /// <summary>
        /// Writes user-defined document property.
        /// </summary>
        /// <param name="name">The name of the document property to be saved.</param>
        /// <param name="value">The value need to be saved as document property.</param>
        public override void WriteMetaInformation(string name, string value)
        {
            SetCustomDocumentProperty(name, value);
            // The property is written on the work document first, and the base class then runs its
            // own handling.
            base.WriteMetaInformation(name, value);
        }

        /// <summary>
        /// Gets a native handle for window object associated with workbook.
        /// </summary>
        /// <param name="workbook">Workbook that contains the window object.</param>
        /// <returns>If succesful returns window handle, otherwise returns 0.</returns>
        internal static IntPtr GetWindowHandle(Workbook workbook)
        {
            if (workbook == null)
            {
                return IntPtr.Zero;
            }

            // The handle comes from the first window of the given workbook.
            return (IntPtr)workbook.Windows[1].Hwnd;
        }

        /// <summary>
        /// Gets the currently active document.
        /// </summary>
        /// <returns>A reference to document object.</returns>
        internal override object GetActiveDocument()
        {
            return ActiveWorkbook;
        }

        /// <summary>
        /// Gets a <see cref="LanguageSettings"/> instance representing the target application language settings.
        /// </summary>
        /// <returns><see cref="LanguageSettings"/> representing the target application language settings.</returns>
        internal override LanguageSettings GetHostLanguageSettings()
        {
            return _application.LanguageSettings;
        }

        /// <summary>
        /// Gets theme.
        /// </summary>
        /// <returns>Theme object.</returns>
        internal override dynamic GetTheme()
        {
            if (_workBook == null)
            {
                return null;
            }

            return _workBook.Theme;
        }

        /// <summary>
        /// Gets a reference to the current document.
        /// </summary>
        /// <returns>A reference to the document instance.</returns>
        internal override dynamic GetWorkDocument()
        {
            return _workBook;
        }

        /// <summary>
        /// Inserts a <see cref="Shape"/> with an image from file.
        /// </summary>
        /// <param name="cellName">The name of the cell where the image should be applied.</param>
        /// <param name="fileName">The name of the image file to insert.</param>
        /// <param name="width">The width (in points) of the picture's bounding region.</param>
        /// <param name="height">The height (in points) of the picture's bounding region.</param>
        /// <param name="lockAspectRatio">A value indicating whether the aspect ratio of the picture should be  preserved when the picture shape is resized. True if it should preserved.</param>
        /// <returns>If succesful returns <see cref="Shape"/> object, otherwise returns null.</returns>
        internal Microsoft.Office.Interop.Excel.Shape InsertShape(string cellName, string fileName, double width, double height, bool lockAspectRatio)
        {
            if (!File.Exists(fileName))
            {
                return null;
            }

            Range range = _workBook.ActiveSheet.Range[cellName];
            // The picture is added at the top-left corner of the cell at its native size (-1, -1);
            // its natural width and height are then known for the scaling below. It is linked to
            // no file and saved with the document, so the temporary file may be deleted
            // afterwards.
            Microsoft.Office.Interop.Excel.Shape shape = _workBook.ActiveSheet.Shapes.AddPicture(fileName, MsoTriState.msoFalse, MsoTriState.msoTrue, range.Left, range.Top, -1, -1);

            // The lock is set before resizing, so with lockAspectRatio true, setting one dimension
            // lets the application adjust the other as well.
            shape.LockAspectRatio = BoolToOfficeBool(lockAspectRatio);

            // Zero or negative sizes are normalized to -1, which marks the dimension as not
            // requested, so the picture keeps its inserted size on that axis.
            if (width <= 0d)
            {
                width = -1d;
            }

            if (height <= 0d)
            {
                height = -1d;
            }

            // The missing dimension is derived only when exactly one of width and height was given
            // and the aspect ratio is locked. For example, a picture inserted at 200 x 100 points
            // with width 50 and no height gets height (50 / 200) * 100 = 25.
            if (lockAspectRatio && ((height == -1d) ^ (width == -1d)))
            {
                if (height == -1d)
                {
                    height = ((width / shape.Width) * shape.Height);
                }
                else
                {
                    width = ((height / shape.Height) * shape.Width);
                }
            }

            if (height > -1d)
            {
                shape.Height = (float)height;
            }

            if (width > -1d)
            {
                shape.Width = (float)width;
            }

            return shape;
        }

        /// <summary>
        /// Sets a work document.
        /// </summary>
        /// <param name="document">Allows to specify a document.</param>
        internal override void SetWorkDocument(object document)
        {
            try
            {
                // A null document falls back to the active workbook. An object that is not a
                // Workbook leaves the work document null, and any COM error leaves it unchanged.
                _workBook = document == null ? ActiveWorkbook : document as Workbook;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Creates an instance of <see cref="ExcelTextFieldHandler"/> object.
        /// </summary>
        /// <returns>A new instance of <see cref="ExcelTextFieldHandler"/>.</returns>
        protected override TextFieldHandler CreateTextFieldHandler()
        {
            return new ExcelTextFieldHandler();
        }

        /// <summary>
        /// Creates a new instance of <see cref="TextFieldReplacer"/> class.
        /// </summary>
        /// <param name="variables">A list of variables to replace.</param>
        /// <returns>A new instance of <see cref="TextFieldReplacer"/>.</returns>
        protected override TextFieldReplacer CreateTextFieldReplacer(IReadOnlyDictionary<string, string> variables)
        {
            return new ExcelTextFieldReplacer(variables);
        }
    }
}
