/*
 * Exposes a COM-visible set of operations through which a hosted window site can drive the Office
 * add-in. Most methods forward to PresentationLayer.OfficeAddin, its default dispatcher or its
 * task pane handler, usually acting on the document of the active task pane. The create methods
 * first try to switch to a document already tagged with the same id. Otherwise they open the
 * content inside Run, which wraps the work in BeginWork/EndWork and then refocuses the document.
 * The galvato.id, galvato.editmode and galvato.culture custom properties tag documents opened for
 * editing, and they are removed while a document is exported and then put back. ExecuteMso sets a
 * one-shot flag that the next getOoxml call reads and clears.
 */
using AddinExpress.MSO;
using Microsoft.Office.Interop.Excel;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Web;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Interop.PowerPoint;
using galvato.DocumentBuilder.MicrosoftOfficeAddin.OfficeShared;
using Microsoft.Office.Interop.Outlook;
using galvato.MicrosoftOfficeAddin.OfficeWord;
using galvato.MicrosoftOfficeAddin.OfficeExcel;
using galvato.MicrosoftOfficeAddin.OfficeOutlook;
using galvato.MicrosoftOfficeAddin.OfficePowerPoint;
using galvato.MicrosoftOfficeAddin.DocumentBuilderApi;
using System.Diagnostics;
using galvato.MicrosoftOfficeAddin.OfficeShared;

namespace galvato.MicrosoftOfficeAddin
{
    /// <summary>
    /// ComVisible(true) lets COM clients reach the public members of concrete subclasses, which is
    /// how the window site calls into the add-in.
    /// </summary>
    [ComVisible(true)]
    public abstract class ScriptLayerBase
    {
        /// <summary>
        /// Window site object set through SetWindowSite; it stays null until then, and
        /// GetSiteMethod returns null while it is unset.
        /// </summary>
        private IReflect _windowSite;
        private SelectionHelper _selectionHelper;
        /// <summary>
        /// One-shot switch set by ExecuteMso only for the SelectAll command and cleared by the next
        /// getOoxml call, which then returns the whole main document instead of the dispatcher's
        /// usual OOXML.
        /// </summary>
        private bool _forceGetMainDocumentOoxml;

        /// <summary>
        /// P/Invoke into Shlwapi that writes a human-readable size for a byte count into the
        /// buffer; FormatByteSize calls it with a 20-character buffer.
        /// </summary>
        [DllImport("Shlwapi.dll", CharSet = CharSet.Unicode)]
        public static extern long StrFormatByteSize(long fileSize, [MarshalAs(UnmanagedType.LPTStr)] StringBuilder buffer, int bufferSize);

        protected PresentationLayer PresentationLayer { get; set; }
        /// <summary>
        /// Created once per instance and handed out unchanged by the RegistryCookies property.
        /// </summary>
        private readonly RegistryCookies _registryCookies = new RegistryCookies();

        /// <summary>
        /// presentationLayer must not be null, because the constructor reads its OfficeAddin to
        /// build the selection helper.
        /// </summary>
        protected ScriptLayerBase(PresentationLayer presentationLayer)
        {
            PresentationLayer = presentationLayer;
            _selectionHelper = new SelectionHelper(presentationLayer.OfficeAddin);
        }

        public string Name { get { return "galvato.DocumentBuilder"; } }
        public int Version { get { return 15; } }

        /// <summary>
        /// Looks up a method on the window site by name with BindingFlags.Default, and returns null
        /// when no site has been set.
        /// </summary>
        protected MethodInfo GetSiteMethod(string methodName)
        {
            if (_windowSite != null) return _windowSite.GetMethod(methodName, BindingFlags.Default);
            return null;
        }

        protected object WindowSite { get { return _windowSite; } }

        public void SetWindowSite(IReflect windowSite)
        {
            _windowSite = windowSite;
        }

        /// <summary>
        /// Returns -1 on any failure. If the default dispatcher is not a WordDispatcher, the 'as'
        /// cast yields null and the resulting exception is caught here as well.
        /// </summary>
        public int DocumentCount
        {
            get 
            {
                try
                {
                     return (PresentationLayer.OfficeAddin.DefaultDispatcher as WordDispatcher).Application.Documents.Count;
                }
                catch
                {
                    return -1;
                }

            }
        }

        /// <summary>
        /// Builds a new SelectionHelper on every read, so each access reflects the current
        /// selection.
        /// </summary>
        public SelectionCollection SelectionInfo
        {
            get
            {
                SelectionHelper helper = new SelectionHelper(PresentationLayer.OfficeAddin);
                return helper.GetSelectionInfo();
            }
        }

        /// <summary>
        /// With no document given, falls back to the dispatcher's active document and silently does
        /// nothing if there is none. Otherwise it sends a FocusContentArea message carrying that
        /// document's window handle, which returns keyboard focus to the editing area.
        /// </summary>
        private void FocusContentArea(object document = null)
        {
            if (document == null)
            {
                document = PresentationLayer.OfficeAddin.DefaultDispatcher.GetActiveDocument();
                if (document == null) return;
            }

            var hwnd = PresentationLayer.OfficeAddin.GetWindowHandleFromDocument(document);
            Trace.WriteLine($"FocusContentArea = {hwnd}");
            OfficeAddin.Instance.SendMessage(OfficeAddinMessage.FocusContentArea, hwnd, IntPtr.Zero);
        }

        /// <summary>
        /// Acts only when the host is Word and does nothing in other hosts; after inserting, it
        /// refocuses the task pane's document so typing continues in the text.
        /// </summary>
        public void InsertDbField(string type, string condition, string displayText)
        {
            if (OfficeAddin.Instance.IsWord)
            {
                OfficeAddin.Instance.WordDispatcher.DbFieldHandler.InsertField(type, condition, displayText);
                FocusContentArea(GetActiveDocumentAsObject());
            }
        }

        /// <summary>
        /// Word-only like InsertDbField; caseStatements is passed through untouched to the field
        /// handler, which interprets it.
        /// </summary>
        public void InsertDbSelect(string condition, string displayText, object caseStatements, bool addDefault)
        {
            if (OfficeAddin.Instance.IsWord)
            {
                OfficeAddin.Instance.WordDispatcher.DbFieldHandler.InsertSelect(condition, displayText, caseStatements, addDefault);
                FocusContentArea(GetActiveDocumentAsObject());
            }
        }

        public bool InsertTextField(string fieldName)
        {
            return OfficeAddin.Instance.DefaultDispatcher.InsertTextField(fieldName);
        }

        public bool IsDarkModeActive()
        {
            return OfficeAddin.Instance.IsDarkModeActive();
        }

        /// <summary>
        /// Always reports true; any failure inside Disconnect surfaces as an exception rather than
        /// a false result.
        /// </summary>
        public bool DisconnectUser()
        {
            PresentationLayer.OfficeAddin.Disconnect();
            return true;
        }

        /// <summary>
        /// Re-runs authentication for the current host application kind.
        /// </summary>
        public bool ChangeUser()
        {
            return PresentationLayer.Authenticate(PresentationLayer.OfficeAddin.ApplicationKind, true, false, false); ;
        }

        /// <summary>
        /// Turns a byte count into the shell's localized short form, for example 1048576 giving a
        /// string like "1.00 MB", for use in user-facing warnings.
        /// </summary>
        private static string FormatByteSize(long fileSize)
        {
            var sb = new StringBuilder(20);
            StrFormatByteSize(fileSize, sb, 20);
            return sb.ToString();
        }

        /// <summary>
        /// Gathers a snapshot of client, server, toolbar and host version details from the system
        /// info helper, the settings and the dynamic toolbar.
        /// </summary>
        public VersionInformation GetClientVersionInformation()
        {
            return new VersionInformation
            {
                ClientVersion = OfficeAddinSystemInfo.GetClientInformationalVersion(false),
                DefaultServer = OfficeAddinSettings.SettingServerHostName,
                DynamicToolbarModules = PresentationLayer.OfficeAddin.DefaultDispatcher.GetDynamicToolbarLoadedAddins(),
                DynamicToolbarVersion = PresentationLayer.OfficeAddin.DynamicToolbar.LocalVersion,
                OfficeApplication = OfficeAddinSystemInfo.GetHostName(false, true),
                OfficeVersion = OfficeAddinSystemInfo.GetHostVersionString(),
                Subscription = OfficeAddinSettings.SettingSubscription,
            };
        }

        /// <summary>
        /// Returns the chosen image as base64, or null when the dialog is cancelled, cropping fails
        /// or the size limit is exceeded. Cropping happens only when both cropWidth and cropHeight
        /// are positive, so the -1 defaults read the file's raw bytes. A maxFileSize of 0 disables
        /// the size check.
        /// </summary>
        public string BrowseImageFile(int maxFileSize = 0, int cropWidth = -1, int cropHeight = -1)
        {
            OpenFileDialog dialog = new OpenFileDialog
            {
                Filter = OfficeAddinTranslator.GetTranslation("RemoteDialog.OpenDialogFilter"),
                Title = OfficeAddinTranslator.GetTranslation("RemoteDialog.OpenDialogTitle")
            };
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                byte[] buffer = null;

                if (cropWidth > 0 && cropHeight > 0)
                {
                    var imageSelection = new ImageSelection();

                    Bitmap bmp;
                    ImageFormat format;

                    // A non-zero result from ProcessImage aborts with null. The callback, whenever
                    // ProcessImage invokes it, lets the user save the image it receives to a file
                    // of their choice.
                    if (imageSelection.ProcessImage(dialog.FileName, cropWidth, cropHeight, true, true, out bmp, out format,
                        (image, imageFormat) =>
                        {
                            SaveFileDialog dlg = new SaveFileDialog();
                            dlg.Filter = "Image Files (*.bmp;*.jpg;*.gif;*.png;*.emf)|*.BMP;*.JPG;*.JPEG;*.GIF;*.PNG;*.EMF|All files (*.*)|*.*";
                            if (dlg.ShowDialog() == DialogResult.OK)
                                image.Save(dlg.FileName);
                        }) != 0) return null;

                    // Re-encodes the processed bitmap in the format ProcessImage reported, so the
                    // size check below measures the cropped bytes and not the original file.
                    MemoryStream ms = new MemoryStream();
                    bmp.Save(ms, format);

                    buffer = ms.ToArray();
                }
                else
                {
                    buffer = File.ReadAllBytes(dialog.FileName);
                }

                // Example: maxFileSize 1048576 and a 2 MB result raises the size-exceeded event
                // with the formatted limit and returns null instead of the data.
                if (maxFileSize > 0 && buffer.Length > maxFileSize)
                {
                    OfficeAddinEventHelper.HandleEvent(OfficeAddinEventId.RemoteDialogWarningFileSizeExceeded, FormatByteSize(maxFileSize));
                    return null;
                }
                else
                    return Convert.ToBase64String(buffer);
            }
            return null;
        }

        public void OpenWindow(string url, string caption, int width, int height)
        {
            PresentationLayer.ShowDialog(url, caption, width, height, false);
        }

        /// <summary>
        /// Empty hook for subclasses; HandleDialogEvent calls it when the dialog call reports a
        /// lost connection.
        /// </summary>
        public virtual void TriggerConnectionError()
        {
        }

        /// <summary>
        /// A lost connection never reaches the caller as an exception. The hook runs instead, and
        /// the fixed "&lt;changescript/&gt;" reply is returned in place of the dialog's answer.
        /// </summary>
        public string HandleDialogEvent(string eventMessage)
        {
            try
            {
                return PresentationLayer.HandleDialogEvent(eventMessage);
            }
            catch (ConnectionLostException)
            {
                TriggerConnectionError();
                return "<changescript/>";
            }
        }

        /// <summary>
        /// typeNum is cast straight to UIActionType, so callers must pass the enum's numeric value.
        /// </summary>
        public string HandleUiRemoteDialog(int typeNum, string message)
        {
            UIActionType type = (UIActionType)typeNum;
            return PresentationLayer.HandleUiRemoteDialog(type, message);
        }

        /// <summary>
        /// Smart-library paths are ignored when the current selection cannot be edited. The string
        /// test picks the string overload of Execute at compile time, while any other value,
        /// including null, goes to the object overload. The document is refocused afterwards.
        /// </summary>
        public void ExecuteObject(string path, string action, object parameter = null)
        {
            if (path.Contains("System/SmartLibraries") && !OfficeAddin.Instance.IsEditableSelection(true))
                return;

            if (parameter is string)
                PresentationLayer.Execute(path, action, (string)parameter);
            else 
                PresentationLayer.Execute(path, action, parameter);

            FocusContentArea(null);
        }

        public RegistryCookies RegistryCookies
        {
            get { return _registryCookies; }
        }

        /// <summary>
        /// Client settings are refreshed first so that the task pane visibility update reads the
        /// new values.
        /// </summary>
        public void UpdateSidePanelState()
        {
            PresentationLayer.RefreshClientSettings();
            PresentationLayer.OfficeAddin.UpdateTaskPaneVisibility();
        }

        /// <summary>
        /// Applies the culture both as the active culture and as the configured culture of the
        /// dynamic toolbar.
        /// </summary>
        public void UpdateClientCulture(string culture)
        {
            PresentationLayer.OfficeAddin.DynamicToolbar.SetActiveCulture(culture);
            PresentationLayer.OfficeAddin.DynamicToolbar.SetConfigCulture(culture);
        }

        /// <summary>
        /// Copies the side panel and sharing permissions from the current client settings into a
        /// new result object.
        /// </summary>
        public SidePanelInformation GetSidePanelSettings()
        {
            return new SidePanelInformation
            {
                SidePanelAllowed = PresentationLayer.ClientSettings.SidePanelAllowed,
                SidePanelEnabled = PresentationLayer.ClientSettings.User.SidePanelEnabled,
                ShareRecordsAllowed = PresentationLayer.ClientSettings.ShareRecordsAllowed,
                SelectEmailRecordsAllowed = PresentationLayer.ClientSettings.SelectEmailRecordsAllowed,
            };
        }

        /// <summary>
        /// When base64 is true, content is treated as base64 of UTF-8 text and decoded before the
        /// XML is inserted at the current Word selection; otherwise it is inserted as given.
        /// </summary>
        public void insertOoxml(string content, bool base64 = false)
        {
            string xm = content;

            if (base64)
            {
                var bytes = Convert.FromBase64String(content);
                xm = Encoding.UTF8.GetString(bytes);
            }
            PresentationLayer.OfficeAddin.WordDispatcher.InsertXmlOnSelection(xm);
        }

        /// <summary>
        /// Null or empty ids return false straight away. Otherwise it asks the dispatcher to
        /// activate the document whose galvato.id property equals id, and the create methods use
        /// the true result to avoid opening a second copy.
        /// </summary>
        public bool trySwitchToDocument(string id)
        {
            if (String.IsNullOrEmpty(id)) return false;
            return PresentationLayer.OfficeAddin.DefaultDispatcher.ActivateDocumentByProperty("galvato.id", id);
        }

        /// <summary>
        /// Only the name "StoreResult" has an effect, storing the content on the add-in; every
        /// other name is ignored.
        /// </summary>
        public void CustomHandler(string base64, string contentType, string name)
        {
            if (name == "StoreResult")
            {
                PresentationLayer.OfficeAddin.StoredLibraryResult = new LibraryResult(base64, contentType);
            }
        }

        /// <summary>
        /// Brackets the action with BeginWork and EndWork on the default dispatcher. The cast to T
        /// throws if the dispatcher is of another type, but the finally block still ends the work
        /// and refocuses the document.
        /// </summary>
        private void Run<T>(Action<T> action) where T : OfficeDispatcher
        {
            var dispatcher = PresentationLayer.OfficeAddin.DefaultDispatcher;
            dispatcher.BeginWork();
            try
            {
                action((T)dispatcher);
            }
            finally
            {
                dispatcher.EndWork();
                FocusContentArea(null);
            }
        }

        /// <summary>
        /// The content hash is joined with a fresh GUID, so two opens of identical bytes still
        /// carry different Hash values.
        /// </summary>
        private void OpenDocument(string base64, string extension)
        {
            var bytes = Convert.FromBase64String(base64);
            var hash = OfficeAddin.Instance.FileResourceVerifier.ComputeHash(bytes);
            var info = new FileInformation
            {
                FileData = bytes,
                Hash = $"{hash}_{Guid.NewGuid():n}",
                Extension = extension
            };
            PresentationLayer.OfficeAddin.DefaultDispatcher.OpenDocument(info);
        }

        /// <summary>
        /// Returns early when a document with this id is already open. Empty base64 produces a new
        /// default document, while non-empty base64 opens the decoded file. A non-empty id then
        /// tags the new document for editing and sets its window caption.
        /// </summary>
        public void createDocument(string base64, string id = null, string culture = null, string extension = "docx", string name = null)
        {
            if (trySwitchToDocument(id)) return;

            Run((WordDispatcher dispatcher) =>
            {
                if (string.IsNullOrEmpty(base64))
                {
                    extension = extension ?? "docx";

                    // The new default document is saved under a random file name in the templates
                    // folder with Word alerts turned off, and the previous alert level is restored
                    // even if the save fails.
                    PresentationLayer.OfficeAddin.WordDispatcher.CreateDefaultDocument();
                    var currentAlert = PresentationLayer.OfficeAddin.WordApplication.DisplayAlerts;
                    try
                    {
                        PresentationLayer.OfficeAddin.WordApplication.DisplayAlerts = WdAlertLevel.wdAlertsNone;
                        object fileName = Path.Combine(OfficeAddinSettings.FolderTemplates, $"{Guid.NewGuid():N}.docx");
                        PresentationLayer.OfficeAddin.WordApplication.ActiveDocument.SaveAs(ref fileName, Type.Missing, Type.Missing, Type.Missing, 
                            Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, 
                            Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                    }
                    finally
                    {
                        PresentationLayer.OfficeAddin.WordApplication.DisplayAlerts = currentAlert;
                    }
                } 
                else {
                    var doc = PresentationLayer.OfficeAddin.WordApplication.ActiveDocument;
                    // Records the saved state of the previously active document so it can be
                    // restored once the open completes or fails.
                    var isSaved = doc.Saved;
                    // if the activedocument is not saved and the path is empty the openxml wont be inserted
                    if (PresentationLayer.OfficeAddin.WordApplication.ActiveDocument.Path == string.Empty && isSaved)
                    {
                        PresentationLayer.OfficeAddin.WordApplication.ActiveDocument.Saved = false;
                    }

                    try
                    {
                        OpenDocument(base64, extension);
                    }
                    finally
                    {
                        // Restores the earlier document's saved state in all cases, undoing the
                        // temporary change made above.
                        doc.Saved = isSaved;
                    }
                }
                // Only documents opened with an id are tagged and captioned; a null name gives an
                // empty caption.
                if (!string.IsNullOrEmpty(id))
                {
                    SetDocumentEditMode(id, culture, true);
                    PresentationLayer.OfficeAddin.WordApplication.ActiveDocument.ActiveWindow.Caption = name ?? "";
                }
            });
        }

        /// <summary>
        /// Writes the three galvato properties to the dispatcher's current document and makes the
        /// active task pane visible; an empty id changes nothing.
        /// </summary>
        private void SetDocumentEditMode(string id, string culture, bool editMode)
        {
            if (!string.IsNullOrEmpty(id))
            {
                SetCustomProperty("galvato.editmode", editMode);
                SetCustomProperty("galvato.id", id);
                SetCustomProperty("galvato.culture", culture);

                // show format view
                OfficeAddin.Instance.GetActiveTaskPaneInstance().Visible = true;
            }
        }

        /// <summary>
        /// Same flow as createDocument without the blank-document branch; the caption is set on the
        /// PowerPoint application itself and is taken from name as given.
        /// </summary>
        public void createPresentation(string base64, string id = null, string culture = null, string extension = "pptx", string name = null)
        {
            if (trySwitchToDocument(id)) return;

            Run((PowerPointDispatcher dispatcher) =>
            {
                OpenDocument(base64, extension ?? "pptx");
                if (!string.IsNullOrEmpty(id))
                {
                    SetDocumentEditMode(id, culture, true);
                    OfficeAddin.Instance.PowerPointApplication.Caption = name;
                }
            });
        }

        /// <summary>
        /// Same flow as createPresentation, but the caption goes on Excel's active window and a
        /// null name becomes an empty caption.
        /// </summary>
        public void createWorkbook(string base64, string id = null, string culture = null, string extension = "xlsx", string name = null)
        {
            if (trySwitchToDocument(id)) return;

            Run((ExcelDispatcher dispatcher) =>
            {
                OpenDocument(base64, extension ?? "xlsx");
                if (!string.IsNullOrEmpty(id))
                {
                    SetDocumentEditMode(id, culture, true);
                    PresentationLayer.OfficeAddin.ExcelDispatcher.ActiveWindow.Caption = name ?? "";
                }
            });
        }

        /// <summary>
        /// Runs in this order: empty the active document, insert the new OOXML, then record the
        /// culture, so the inserted part is all that remains.
        /// </summary>
        public void replaceSmartPart(string content, string culture, bool base64 = false)
        {
            clearDocument();
            insertOoxml(content, base64);
            SetCustomProperty("galvato.culture", culture);
        }

        /// <summary>
        /// Writes to whichever document the default dispatcher is currently working on.
        /// </summary>
        public void SetCustomProperty(string name, object value)
        {
            PresentationLayer.OfficeAddin.DefaultDispatcher.SetCustomDocumentProperty(name, value);
        }

        private byte[] GetFileContent(string fileName)
        {
            return FileHelper.GetContent(fileName);
        }

        /// <summary>
        /// Removes the three galvato tags, lets func save the document and return its path, reads
        /// that file as base64, and then puts the tags back. The saved file therefore holds no
        /// tags. editmode is read as a raw object so its original type survives the round trip,
        /// while id and culture come back as strings. Any exception gives null.
        /// </summary>
        private string getDocumentAsBase64(Func<string> func)
        {
            try
            {
                var id = getCustomProperty("galvato.id");
                var editMode = PresentationLayer.OfficeAddin.DefaultDispatcher.GetCustomDocumentProperty("galvato.editmode");
                var culture = getCustomProperty("galvato.culture");

                SetCustomProperty("galvato.editmode", null);
                SetCustomProperty("galvato.id", null);
                SetCustomProperty("galvato.culture", null);

                var content = func();
                var retVal = Convert.ToBase64String(GetFileContent(content));

                SetCustomProperty("galvato.editmode", editMode);
                SetCustomProperty("galvato.id", id);
                SetCustomProperty("galvato.culture", culture);

                return retVal;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Subclasses may override this to pick another task pane; every accessor below resolves
        /// its document through it.
        /// </summary>
        protected virtual OfficeAddinTaskPane GetTaskPane()
        {
            return PresentationLayer.OfficeAddin.GetActiveTaskPane();
        }

        /// <summary>
        /// Prefers the task pane's document when the dispatcher accepts it as valid, and otherwise
        /// falls back to the dispatcher's active document.
        /// </summary>
        protected object GetActiveDocumentAsObject()
        {
            var activeDocument = GetTaskPane()?.ActiveDocument;
            if (OfficeAddin.Instance.DefaultDispatcher.IsValidDocumentObject(activeDocument))
                return activeDocument;

            return OfficeAddin.Instance.DefaultDispatcher.GetActiveDocument();
        }

        /// <summary>
        /// Returns null when no task pane is active; the Presentation and Workbook accessors below
        /// behave the same way.
        /// </summary>
        protected Microsoft.Office.Interop.Word._Document GetActiveDocument()
        {
            return GetTaskPane()?.GetActiveDocument<Microsoft.Office.Interop.Word._Document>();
        }

        protected Microsoft.Office.Interop.PowerPoint.Presentation GetActivePresentation()
        {
            return GetTaskPane()?.GetActiveDocument<Microsoft.Office.Interop.PowerPoint.Presentation>();
        }

        protected Microsoft.Office.Interop.Excel.Workbook GetActiveWorkbook()
        {
            return GetTaskPane()?.GetActiveDocument<Microsoft.Office.Interop.Excel.Workbook>();
        }

        public string DocumentName => PresentationLayer.OfficeAddin.DefaultDispatcher.GetDocumentName();

        public string FileName => PresentationLayer.OfficeAddin.DefaultDispatcher.GetDocumentFileName();

        /// <summary>
        /// Marks the Word document unsaved so that Save really writes the file, with alerts turned
        /// off, and returns its full path for getDocumentAsBase64 to read.
        /// </summary>
        public string getDocument()
        {
            return getDocumentAsBase64(() =>
            {
                var document = GetActiveDocument();

                var currentAlert = PresentationLayer.OfficeAddin.WordApplication.DisplayAlerts;
                try
                {
                    PresentationLayer.OfficeAddin.WordApplication.DisplayAlerts = WdAlertLevel.wdAlertsNone;
                    document.Saved = false; // force save, otherwiese the meta part wont update
                    document.Save();
                }
                finally
                {
                    PresentationLayer.OfficeAddin.WordApplication.DisplayAlerts = currentAlert;
                }
                return document.FullName;
            });
        }

        /// <summary>
        /// PowerPoint version of getDocument; the Saved flag is an MsoTriState here instead of a
        /// bool.
        /// </summary>
        public string getPresentation()
        {
            return getDocumentAsBase64(() =>
            {
                var document = GetActivePresentation();

                var currentAlert = PresentationLayer.OfficeAddin.PowerPointApplication.DisplayAlerts;
                try
                {
                    PresentationLayer.OfficeAddin.PowerPointApplication.DisplayAlerts = PpAlertLevel.ppAlertsNone;
                    document.Saved = Microsoft.Office.Core.MsoTriState.msoFalse; // force save, otherwiese the meta part wont update
                    document.Save();
                }
                finally
                {
                    PresentationLayer.OfficeAddin.PowerPointApplication.DisplayAlerts = currentAlert;
                }
                return document.FullName;
            });
        }

        /// <summary>
        /// Excel version of getDocument; DisplayAlerts is a plain bool in this host.
        /// </summary>
        public string getWorkbook()
        {
            return getDocumentAsBase64(() =>
            {
                var document = GetActiveWorkbook();

                var currentAlert = PresentationLayer.OfficeAddin.ExcelApplication.DisplayAlerts;
                try
                {
                    PresentationLayer.OfficeAddin.ExcelApplication.DisplayAlerts = false;
                    document.Saved = false; // force save, otherwiese the meta part wont update
                    document.Save();
                }
                finally
                {
                    PresentationLayer.OfficeAddin.ExcelApplication.DisplayAlerts = currentAlert;
                }
                return document.FullName;
            });
        }

        /// <summary>
        /// Right after a SelectAll command, returns the WordOpenXML of the whole main document
        /// once, or null without one; otherwise it returns the dispatcher's own OOXML.
        /// </summary>
        public string getOoxml()
        {
            if (_forceGetMainDocumentOoxml)
            {
                _forceGetMainDocumentOoxml = false;
                return PresentationLayer.OfficeAddin.WordDispatcher.Document?.WordOpenXML;
            }
            else  return PresentationLayer.OfficeAddin.WordDispatcher.GetOoXml();
        }

        /// <summary>
        /// Does nothing when there is no active task pane document.
        /// </summary>
        public void closeDocument()
        {
            var document = GetActiveDocument();
            if (document != null) document.Close();
        }

        /// <summary>
        /// Deletes the entire content range of the active document; a missing document is ignored.
        /// </summary>
        public void clearDocument()
        {
            var document = GetActiveDocument();
            document?.Range().Delete();
        }

        /// <summary>
        /// Points the dispatcher at the task pane's document before the lookup so the part is read
        /// from that document; any failure gives null.
        /// </summary>
        public string getCustomXmlPartById(string id)
        {
            try
            {
                var document = GetTaskPane();
                if (document != null)
                {
                    var doc = document.ActiveDocument;
                    PresentationLayer.OfficeAddin.DefaultDispatcher.SetWorkDocument(doc);
                }
                return PresentationLayer.OfficeAddin.DefaultDispatcher.GetCustomXmlPartById(id);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// name is a custom property whose value is the part id. A missing or empty property yields
        /// an empty string, while errors yield null, so callers can tell the two apart.
        /// </summary>
        public string getCustomXmlPartByName(string name)
        {
            try
            {
                var document = GetTaskPane();
                if (document != null)
                {
                    var doc = document.ActiveDocument;
                    PresentationLayer.OfficeAddin.DefaultDispatcher.SetWorkDocument(doc);
                }
                var id = (string)PresentationLayer.OfficeAddin.DefaultDispatcher.GetCustomDocumentProperty(name);
                if (String.IsNullOrEmpty(id)) return String.Empty;
                else return PresentationLayer.OfficeAddin.DefaultDispatcher.GetCustomXmlPartById(id);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The 'as string' cast turns non-string property values into null, just like a failure
        /// does.
        /// </summary>
        public string getCustomProperty(string name)
        {
            try
            {
                var document = GetTaskPane();
                if (document != null)
                {
                    var doc = document.ActiveDocument;
                    PresentationLayer.OfficeAddin.DefaultDispatcher.SetWorkDocument(doc);
                }
                return PresentationLayer.OfficeAddin.DefaultDispatcher.GetCustomDocumentProperty(name, 
                    PresentationLayer.OfficeAddin.DefaultDispatcher.GetCustomDocumentProperties()) as string;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Targets the task pane's document first, then reads the variable through the Word
        /// dispatcher; errors give null.
        /// </summary>
        public string getDocumentVariable(string name)
        {
            try
            {
                var document = GetTaskPane();
                if (document != null)
                {
                    var doc = document.ActiveDocument;
                    PresentationLayer.OfficeAddin.DefaultDispatcher.SetWorkDocument(doc);
                }
                return PresentationLayer.OfficeAddin.WordDispatcher.GetVariableValue(name);
            }
            catch
            {
                return null;
            }
        }

        public void copy()
        {
            PresentationLayer.OfficeAddin.DefaultTaskPaneHandler.CopyData();
        }
        
        public void paste()
        {
            PresentationLayer.OfficeAddin.DefaultTaskPaneHandler.PasteData(null);
        }

        public bool ExecuteAction(string actionId, bool pressed)
        {
            return PresentationLayer.OfficeAddin.DynamicToolbar.ExecuteActionValue(actionId, pressed);
        }

        /// <summary>
        /// Only SelectAll, compared without regard to case, sets the flag; any other command clears
        /// it before running.
        /// </summary>
        public void ExecuteMso(string command)
        {
            _forceGetMainDocumentOoxml = String.Equals(command, "SelectAll", StringComparison.OrdinalIgnoreCase);
            PresentationLayer.OfficeAddin.DefaultDispatcher.ExecuteMso(command);
        }

        /// <summary>
        /// Waits for the named clipboard format. A string comes back as UTF-8 bytes and a
        /// MemoryStream as its contents; any other type, a timeout or an exception returns null.
        /// </summary>
        public byte[] getClipboard(string name)
        {
            if (ClipboardHelper.WaitForData(name))
            {
                try
                {
                    var obj = Clipboard.GetData(name);
                    if (obj is string)
                        return Encoding.UTF8.GetBytes((string)obj);
                    else if (obj is MemoryStream)
                        return (obj as MemoryStream).ToArray();
                }
                catch
                {
                }
            }
            return null;
        }

        public bool setClipboard(string name, byte[] data)
        {
            if (ClipboardHelper.SetData(name, data))
                return true;
            return false;
        }

        /// <summary>
        /// Returns an empty string rather than null when the clipboard holds nothing usable.
        /// </summary>
        public string getClipboardAsBase64(string name)
        {
            byte[] clipboardContent = getClipboard(name);
            if (clipboardContent == null) return String.Empty;
            else return Convert.ToBase64String(clipboardContent);
        }

        public bool AddAttachmentFromBase64(string base64, string fileName)
        {
            return PresentationLayer.OfficeAddin.DefaultTaskPaneHandler.AddAttachmentFromBase64(base64, fileName);
        }

        /// <summary>
        /// contentType is cast straight to OMLibraryContentType; the same integer-to-enum
        /// convention applies to the other Before/After content calls.
        /// </summary>
        public bool AfterInsertContent(int contentType, bool success)
        {
            return PresentationLayer.OfficeAddin.DefaultTaskPaneHandler.AfterInsertContent((OMLibraryContentType)contentType, success);
        }

        public bool AfterUploadContent(int contentType, bool success)
        {
            return PresentationLayer.OfficeAddin.DefaultTaskPaneHandler.AfterUploadContent((OMLibraryContentType)contentType, success);
        }

        public bool AddInlineAttachmentFromBase64(string base64, string cid)
        {
            return PresentationLayer.OfficeAddin.DefaultTaskPaneHandler.AddInlineAttachmentFromBase64(base64, null, cid);
        }

        /// <summary>
        /// Outside Outlook the signature is returned unchanged.
        /// </summary>
        public string AddSignatureImageFromBase64(string signature, string base64, string cid)
        {
            string result = signature;
            if (PresentationLayer.OfficeAddin.IsOutlook)
            {
                result = PresentationLayer.OfficeAddin.DefaultTaskPaneHandler.AddSignatureImageFromBase64(signature, base64, cid);
            }
            return result;
        }

        public bool BeforeInsertContent(int contentType)
        {
            return PresentationLayer.OfficeAddin.DefaultTaskPaneHandler.BeforeInsertContent((OMLibraryContentType)contentType);
        }

        public bool BeforeUploadContent(int contentType)
        {
            return PresentationLayer.OfficeAddin.DefaultTaskPaneHandler.BeforeUploadContent((OMLibraryContentType)contentType);
        }

        public bool InsertContentFromClipboard(string base64, string format)
        {
            return PresentationLayer.OfficeAddin.DefaultTaskPaneHandler.InsertContentFromClipboard(base64, format);
        }

        /// <summary>
        /// Delegates with width and height both passed as the string "-1".
        /// </summary>
        public bool InsertInlinePictureFromBase64(string base64)
        {
            return InsertPictureFromBase64(base64, "-1", "-1");
        }

        public bool InsertPictureFromBase64(string base64, string width, string height)
        {
            return PresentationLayer.OfficeAddin.DefaultTaskPaneHandler.InsertPictureFromBase64(base64, width, height, GetActiveDocumentAsObject());
        }

        /// <summary>
        /// Returns false at once in any host other than Outlook.
        /// </summary>
        public bool InsertSignature(string signature)
        {
            if (!PresentationLayer.OfficeAddin.IsOutlook) return false;
            return PresentationLayer.OfficeAddin.OutlookDispatcher.InsertSignature(signature);
        }

        public bool InsertSlideFromBase64(string base64)
        {
            return PresentationLayer.OfficeAddin.DefaultTaskPaneHandler.InsertSlideFromBase64(base64, GetActiveDocumentAsObject());
        }

        public bool InsertSlideFromClipboard(string base64, string format)
        {
            return PresentationLayer.OfficeAddin.DefaultTaskPaneHandler.InsertSlideFromClipboard(base64, format);
        }

        /// <summary>
        /// Picks the active document for Excel, PowerPoint or Word and sets Saved through dynamic
        /// dispatch, because each host exposes a different document type. Other hosts, or no active
        /// document, give false.
        /// </summary>
        public bool SetSavedState(bool state)
        {
            object document = null;

            switch (PresentationLayer.OfficeAddin.AddinModule.HostType)
            {
                case ADXOfficeHostApp.ohaExcel: document = GetActiveWorkbook(); break;
                case ADXOfficeHostApp.ohaPowerPoint: document = GetActivePresentation(); break;
                case ADXOfficeHostApp.ohaWord: document = GetActiveDocument(); break;
            }

            if (document != null)
            {
                dynamic dynDoc = document;
                dynDoc.Saved = state;
                return true;
            }
            return false;
        }
    }
}
