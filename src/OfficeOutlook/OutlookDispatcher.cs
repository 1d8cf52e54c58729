/*
 * Connects the add-in's generic office dispatcher to Outlook. Most document-oriented overrides are
 * inert; the real work is creating mail items, inserting HTML content and signatures into the
 * active inspector, and reading or writing Outlook mail preferences in the current user's
 * registry. Most registry paths are built from the host major version, so settings land under that
 * version's Office key. The signature, stationery and theme setters compare against the stored
 * value first, and only then write it and ask the add-in for a restart. HTML insertion types a
 * placeholder token through the Word editor and then replaces that token in the item's HTMLBody.
 * The attachment and insertion methods release their COM objects in a finally block, in reverse
 * order of acquisition.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using galvato.MicrosoftOfficeAddin.DocumentBuilderApi;

namespace galvato.MicrosoftOfficeAddin.OfficeOutlook
{
    public class OutlookDispatcher : OfficeDispatcher
    {
        /// <summary>
        /// Two paragraphs with near-zero margin, each holding a single line break. AddEmptyLines
        /// inserts them directly after the opening body tag, so a signature starts with blank space
        /// above it for typing.
        /// </summary>
        private const string signatureSpacingAdding = "<p style=\"margin:0.01pt; padding:0.01pt;\"><br/></p>\n" +
                                "<p style=\"margin:0.01pt; padding:0.01pt;\"><br/></p>";

        /// <summary>
        /// The Outlook application object taken from the add-in at construction; every Outlook call
        /// in this class goes through it.
        /// </summary>
        private Microsoft.Office.Interop.Outlook._Application fApplication;
        /// <summary>
        /// Set only while ExecuteSignature runs. New(MhtmlReader) checks it, so a mail created
        /// during that window gets the spacing lines added to its body.
        /// </summary>
        private bool fIsExecutingSignature = false;

        readonly DateTime MailSettingsVersion = DateTime.MinValue;

        public OutlookDispatcher(OfficeAddin officeAddin)
          : base(officeAddin)
        {
            fApplication = officeAddin.OutlookApplication;
        }

        public string ActiveReplySignature
        {
            // Reads the reply/forward signature name for the current profile (see GetSignature).
            get { return GetSignature(true); }

            set
            {
                // The add-in setting acts as a master switch: when it is off, assignments are
                // silently ignored.
                if (!OfficeAddinSettings.SettingOutlookSetSignature)
                    return;

                // no empty values
                if (string.IsNullOrEmpty(value))
                    return;

                // apply only if different from current value
                if (IsDifferentSignatureValue(ActiveReplySignature, value))
                {
                    SetSignature(value, true);
                    // The written value is flagged as needing an Outlook restart; the reason code
                    // tells the add-in which setting changed.
                    _officeAddin.SetRestartRequired(RestartReason.OutlookActiveReplySignature);
                }
            }
        }

        public string ActiveSignature
        {
            // Reads the new-mail signature name for the current profile (see GetSignature).
            get { return GetSignature(false); }

            set
            {
                if (!OfficeAddinSettings.SettingOutlookSetSignature)
                    return;

                // no empty values
                if (string.IsNullOrEmpty(value))
                    return;

                // apply only if different from current value
                if (IsDifferentSignatureValue(ActiveSignature, value))
                {
                    SetSignature(value, false);
                    _officeAddin.SetRestartRequired(RestartReason.OutlookActiveSignature);
                }
            }
        }

        public string ActiveStationery
        {
            get { return GetOutlookMailSetting("NewStationery"); }

            set
            {
                if (string.IsNullOrEmpty(value))
                    return;

                // Unlike the signature setters, this uses plain case-sensitive equality, so a
                // change in case alone is written and triggers a restart.
                if (ActiveStationery != value)
                {
                    SetOutlookMailSetting("NewStationery", value);
                    _officeAddin.SetRestartRequired(RestartReason.OutlookActiveStationery);
                }
            }
        }

        public string ActiveTheme
        {
            get
            {
                // Themes are only read from version 12 on; older hosts get null, which makes the
                // setter's comparison see a difference.
                if (OutlookMajorVersion < 12)
                    return null;

                return GetOutlookMailSetting("NewTheme");
            }

            set
            {
                if (string.IsNullOrEmpty(value))
                    return;

                if (ActiveTheme != value)
                {
                    SetOutlookMailSetting("NewTheme", value);
                    _officeAddin.SetRestartRequired(RestartReason.OutlookActiveTheme);
                }
            }
        }

        public Microsoft.Office.Interop.Outlook._Application Application { get { return fApplication; } }
        public override object ApplicationAsDynamic { get { return Application; } }

        private int OutlookMajorVersion
        {
            get { return _officeAddin.AddinModule.HostMajorVersion; }
        }

        public ComposeMessageFormat ComposeMessageFormat
        {
            get
            {
                // EditorPreference packs the format into the upper bits and the Word-editor flag
                // into bit 0. For example, 131073 (0x20001) is HTML with the Word flag set and
                // maps to Html. A missing value reads as 0, and any unlisted value falls through
                // to Html.
                int format = (int)GetOutlookOptionsSettingsKey(false).GetValue("EditorPreference", 0);
                switch (format)
                {
                    case 65536:
                    case 65537:
                        return ComposeMessageFormat.PlainText;
                    case 131072:
                    case 131073:
                        return ComposeMessageFormat.Html;
                    case 196608:
                    case 196609:
                    case 196610:
                        return ComposeMessageFormat.Rtf;
                }
                return ComposeMessageFormat.Html;
            }
            set
            {
                // Writing the format keeps the current Word-editor flag, because SetEditorType is
                // passed the existing UseWordEditor value.
                SetEditorType(value, UseWordEditor);
            }
        }

        public string SignatureFolder
        {
            // Resolved through GetOutlookFolder, so this is null when the registry holds no folder
            // entry for signatures.
            get { return GetOutlookFolder("Signatures"); }
        }

        public string StationeryFolder
        {
            get { return GetOutlookFolder("Stationery"); }
        }

        public string ThemesFolder
        {
            get
            {
                // Same version gate as ActiveTheme: no themes folder is reported before version
                // 12.
                if (OutlookMajorVersion < 12)
                    return null;

                return GetOutlookFolder("Themes");
            }
        }

        public bool UseWordEditor
        {
            get
            {
                // Only bit 0 of EditorPreference matters here. A missing value defaults to 0x20000
                // (HTML, bit 0 clear), so it reads as false.
                return ((int)GetOutlookOptionsSettingsKey(false).GetValue("EditorPreference", 0x00020000) & 1) == 1;
            }

            set
            {
                // Keeps the current compose format while changing only the editor flag.
                SetEditorType(ComposeMessageFormat, value);
            }
        }

        public override bool ActivateDocumentByProperty(string name, string value)
        {
            return false;
        }

        /// <summary>
        /// Adds a file as an ordinary attachment to the item open in the active inspector. Returns
        /// false when the name is empty, no inspector is open, or the COM call throws.
        /// </summary>
        public bool AddAttachment(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
                return false;

            Inspector inspector = null;
            MailItem mailItem = null;
            Attachments attachments = null;
            try
            {
                inspector = this.Application.ActiveInspector();
                if (inspector == null)
                    return false;

                // CurrentItem is assigned straight to MailItem, so a non-mail item in the
                // inspector lands in the catch and yields false.
                mailItem = inspector.CurrentItem;

                attachments = mailItem.Attachments;
                attachments.Add(fileName);
                return true;
            }
            catch (System.Exception ex)
            {
                OfficeAddinEventHelper.HandleException(OfficeAddinEventId.SystemExceptionUnknown, ex);
            }
            finally
            {
                // Runs on every path, including the early return when no inspector exists; the
                // release helper is called on null references in that case.
                attachments.TryReleaseComObject();
                mailItem.TryReleaseComObject();
                inspector.TryReleaseComObject();
            }
            return false;
        }

        /// <summary>
        /// Attaches a file as an inline image referenced by cid. Returns true without adding
        /// anything when an attachment with that cid already exists, which makes repeated calls for
        /// the same image idempotent.
        /// </summary>
        public bool AddInlineAttachment(string fileName, string cid)
        {
            if (string.IsNullOrEmpty(fileName) || string.IsNullOrEmpty(cid))
                return false;

            Inspector inspector = null;
            MailItem mailItem = null;
            Attachments attachments = null;
            Attachment attachment = null;
            try
            {
                inspector = this.Application.ActiveInspector();
                if (inspector == null)
                    return false;

                mailItem = inspector.CurrentItem;

                attachments = mailItem.Attachments;
                if (OutlookExtensions.AttachmentExists(attachments, cid))
                    return true;

                attachment = attachments.Add(fileName);

                // Stores the cid under the first MAPI property tag and sets the second tag to true
                // on the new attachment; these two writes are what tie the attachment to the
                // "cid:" reference in the HTML body.
                attachment.SetProperty("http://schemas.microsoft.com/mapi/proptag/0x3712001F", cid);
                attachment.SetProperty("http://schemas.microsoft.com/mapi/proptag/0x7FFE000B", true);

                return true;
            }
            catch (System.Exception ex)
            {
                OfficeAddinEventHelper.HandleException(OfficeAddinEventId.SystemExceptionUnknown, ex);
            }
            finally
            {
                attachment.TryReleaseComObject();
                attachments.TryReleaseComObject();
                mailItem.TryReleaseComObject();
                inspector.TryReleaseComObject();
            }
            return false;
        }

        /// <summary>
        /// Writes raw bytes to a file beneath the signatures folder, creating any subfolders the
        /// relative name contains.
        /// </summary>
        public void AddSignatureFile(string name, byte[] data)
        {
            string folder = Path.GetFullPath(this.SignatureFolder);
            string pathName = Path.GetFullPath(Path.Combine(folder, name));
            // A trailing separator is appended before the prefix test; otherwise a sibling folder
            // such as "Signatures2" would pass the StartsWith check.
            string folderRoot = folder.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal)
                ? folder
                : folder + Path.DirectorySeparatorChar;
            // Both paths are fully resolved first, so a name like "..\x.htm" resolves outside the
            // folder and throws instead of being written.
            if (!pathName.StartsWith(folderRoot, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("The file name must refer to a location within the signature folder.", "name");
            Directory.CreateDirectory(Path.GetDirectoryName(pathName));
            File.WriteAllBytes(pathName, data);
        }

        /// <summary>
        /// Makes a signature's "cid:" image reference usable. Returns null when any argument is
        /// empty.
        /// </summary>
        public string AddSignatureImage(string signature, string fileName, string cid)
        {
            if (string.IsNullOrEmpty(signature) || string.IsNullOrEmpty(fileName) || string.IsNullOrEmpty(cid))
                return null;

            // Before version 14, each "cid:<cid>" text in the signature is replaced by the local
            // file path. From version 14 on, the HTML is returned unchanged and the image is
            // attached inline to the active item instead.
            if (OutlookMajorVersion < 14)
                return signature.Replace("cid:" + cid, fileName);

            AddInlineAttachment(fileName, cid);
            return signature;
        }

        public override void BeginWork()
        {
            base.BeginWork();
        }

        public override void CreateDefaultDocument() { }

        public override void DefaultView() { }

        public override void EndWork()
        {
            base.EndWork();
        }

        /// <summary>
        /// Opens a new mail whose HTML body is a signature file from the signatures folder. ".htm"
        /// is tried first, then ".html"; returns false when neither exists.
        /// </summary>
        public bool ExecuteLocalSignature(string signatureName)
        {
            string fileName = Path.Combine(this.SignatureFolder, signatureName + ".htm");
            if (!File.Exists(fileName))
            {
                fileName = Path.ChangeExtension(fileName, ".html");
            }

            if (!File.Exists(fileName))
            {
                return false;
            }

            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("src=\"([^\"]+)\"", System.Text.RegularExpressions.RegexOptions.IgnoreCase);

            string content = File.ReadAllText(fileName);
            // The spacing paragraphs are added before the src rewrite; the regex only touches src
            // attributes, so the order of these two steps does not change the result.
            content = AddEmptyLines(content);

            content = regex.Replace(content, (System.Text.RegularExpressions.Match srcMatch) =>
            {
                if (!srcMatch.Groups[1].Value.StartsWith("http://", StringComparison.InvariantCultureIgnoreCase) &&
                    !srcMatch.Groups[1].Value.StartsWith("file://", StringComparison.InvariantCultureIgnoreCase))
                {
                    string name = Path.Combine(SignatureFolder, srcMatch.Groups[1].Value);

                    if (File.Exists(name))
                    {
                        return "src=\"file://" + name + "\"";
                    }
                }

                return srcMatch.Value;
            });



            // The "as" cast yields null for a non-mail item, which makes the next line throw
            // rather than return false.
            var mail = Application.CreateItem(OlItemType.olMailItem) as MailItem;
            mail.HTMLBody = content;
            mail.Display();

            return true;
        }

        /// <summary>
        /// Runs the signature command through the presentation layer. The flag is raised around the
        /// call and cleared in finally, so it never stays set after an exception. Returns true
        /// whenever Execute does not throw.
        /// </summary>
        public bool ExecuteSignature(string signatureName)
        {
            fIsExecutingSignature = true;
            try
            {
                _officeAddin.PresentationLayer.Execute(@"\System\MailSettings\Signatures\" + signatureName);

                return true;
            }
            finally
            {
                fIsExecutingSignature = false;
            }
        }

        public override DocumentProperties GetActiveCustomDocumentProperties()
        {
            return null;
        }

        public override object GetActiveTaskPaneHost()
        {
            // The active inspector stands in as the task pane host; with no compose or read window
            // open this is null.
            return Application.ActiveInspector();
        }

        public override DocumentProperties GetBuiltInDocumentProperties()
        {
            return null;
        }

        public override CommandBars GetCommandBars()
        {
            // Prefers the inspector's command bars, then the explorer's, and returns null when
            // neither window exists.
            Inspector inspector = Application.ActiveInspector();
            if (inspector != null)
                return inspector.CommandBars;
            Explorer explorer = Application.ActiveExplorer();
            if (explorer != null)
                return explorer.CommandBars;

            return null;
        }

        public override MetaProperties GetContentTypeProperties()
        {
            return null;
        }

        public override DocumentProperties GetCustomDocumentProperties()
        {
            return null;
        }

        public override string GetDocumentFileName()
        {
            return null;
        }

        public override string GetDocumentName()
        {
            return string.Empty;
        }

        public override byte[] GetSelection()
        {
            return new byte[] { };
        }

        public galvaTo.Cache.FileRepository GetSignatureRepository()
        {
            // Creates the folder first so the repository always points at an existing directory.
            Directory.CreateDirectory(this.SignatureFolder);
            return new galvaTo.Cache.FileRepository(this.SignatureFolder);
        }

        public override bool HasActiveDocument()
        {
            // GetActiveDocument returns the active inspector, so this means "an Outlook item
            // window is open".
            return this.GetActiveDocument() != null;
        }

        public override bool HasActiveWindow()
        {
            return false;
        }

        public override bool HasMetaInformation(string name)
        {
            return false;
        }

        /// <summary>
        /// Inserts the HTML part of an MHTML file at the cursor of the active inspector. A null
        /// file, empty content or no inspector does nothing; COM failures are logged through the
        /// event helper.
        /// </summary>
        public void InsertDocument(FileInformation file)
        {
            if (file == null)
                return;

            galvaTo.MhtmlReader reader = new galvaTo.MhtmlReader(file.FileData);
            string content = reader.Content;
            if (string.IsNullOrEmpty(content))
                return;

            Inspector inspector = null;
            MailItem mailItem = null;
            Microsoft.Office.Interop.Word.Document wordDocument = null;
            Microsoft.Office.Interop.Word.Application wordApplication = null;
            Microsoft.Office.Interop.Word.Selection selection = null;
            try
            {
                inspector = this.Application.ActiveInspector();
                if (inspector == null)
                    return;

                mailItem = inspector.CurrentItem as MailItem;
                wordDocument = inspector.WordEditor as Microsoft.Office.Interop.Word.Document;
                wordApplication = wordDocument.Application;

                selection = wordApplication.Selection;
                // Typing the token through Word fixes the insertion point in the body. The
                // following HTMLBody replace then swaps the token for the HTML, so the markup is
                // rendered instead of being inserted as literal text.
                selection.Text = "%%galvato.DocumentBuilder.Content%%";

                mailItem.HTMLBody = mailItem.HTMLBody.Replace("%%galvato.DocumentBuilder.Content%%", content);
                mailItem.CleanupAttachments();
            }
            catch (System.Exception ex)
            {
                OfficeAddinEventHelper.HandleException(OfficeAddinEventId.SystemExceptionUnknown, ex);
            }
            finally
            {
                selection.TryReleaseComObject();
                wordApplication.TryReleaseComObject();
                wordDocument.TryReleaseComObject();
                mailItem.TryReleaseComObject();
                inspector.TryReleaseComObject();
            }
        }

        /// <summary>
        /// Places a signature at the cursor of the active mail and marks it with the "_MailAutoSig"
        /// bookmark. Returns false when there is no inspector or any COM step throws.
        /// </summary>
        public bool InsertSignature(string signature)
        {
            Inspector inspector = null;
            MailItem mailItem = null;
            Microsoft.Office.Interop.Word.Document wordDocument = null;
            Microsoft.Office.Interop.Word.Application wordApplication = null;
            Microsoft.Office.Interop.Word.Selection selection = null;
            Microsoft.Office.Interop.Word.Bookmarks bookmarks = null;
            Microsoft.Office.Interop.Word.Range sigRangeFull = null;
            Microsoft.Office.Interop.Word.Range sigRangeStart = null;
            Microsoft.Office.Interop.Word.Range autoSigRange = null;
            Microsoft.Office.Interop.Word.Range bookmark_MailBookmarkEnd = null;

            try
            {
                inspector = Application.ActiveInspector();
                if (inspector == null)
                    return false;

                mailItem = inspector.CurrentItem as MailItem;
                wordDocument = inspector.WordEditor as Microsoft.Office.Interop.Word.Document;
                wordApplication = wordDocument.Application;
                selection = wordApplication.Selection;
                bookmarks = wordDocument.Bookmarks;

                // When no signature bookmark exists yet, a new paragraph is started first so the
                // signature does not join the current line of text.
                if (!bookmarks.Exists("_MailAutoSig"))
                {
                    selection.TypeParagraph();
                }

                // Any existing signature bookmark is cleared before the placeholder is typed into
                // the selection.
                bookmarks.ClearBookmark("_MailAutoSig", true);
                selection.Text = "%%galvato.DocumentBuilder.Content%%";
                sigRangeFull = selection.Range;

                bookmarks.AddBookmark("_MailAutoSig", sigRangeFull);
                sigRangeStart = sigRangeFull.Duplicate;
                // Word's Collapse with 0 collapses to the end, so "_MailBookmarkEnd" marks the
                // position right after the placeholder.
                sigRangeStart.Collapse(0);
                bookmarks.AddBookmark("_MailBookmarkEnd", sigRangeStart);

                // Rewriting HTMLBody swaps the placeholder for the signature HTML. The next steps
                // fetch both bookmarks again and stretch "_MailAutoSig" to the end marker, so the
                // bookmark covers the whole inserted signature rather than the short token.
                mailItem.HTMLBody = mailItem.HTMLBody.Replace("%%galvato.DocumentBuilder.Content%%", signature);

                bookmark_MailBookmarkEnd = bookmarks.GetRange("_MailBookmarkEnd");
                autoSigRange = bookmarks.GetRange("_MailAutoSig");
                autoSigRange.End = bookmark_MailBookmarkEnd.End;

                bookmarks.AddBookmark("_MailAutoSig", autoSigRange);
                // The helper end marker is removed once it has been used to set the range end.
                bookmarks.DeleteBookmark("_MailBookmarkEnd");
                mailItem.CleanupAttachments();

                return true;
            }
            catch (System.Exception ex)
            {
                OfficeAddinEventHelper.HandleException(OfficeAddinEventId.SystemExceptionUnknown, ex);
            }
            finally
            {
                bookmark_MailBookmarkEnd.TryReleaseComObject();
                autoSigRange.TryReleaseComObject();
                sigRangeStart.TryReleaseComObject();
                sigRangeFull.TryReleaseComObject();
                bookmarks.TryReleaseComObject();
                selection.TryReleaseComObject();
                wordApplication.TryReleaseComObject();
                wordDocument.TryReleaseComObject();
                mailItem.TryReleaseComObject();
                inspector.TryReleaseComObject();
            }
            return false;
        }

        public override bool IsProtectedDocument(bool checkSelection)
        {
            return false;
        }

        public override bool IsReadOnlyDocument()
        {
            return false;
        }

        public override string[] LoadAddins(string[] addins)
        {
            return new string[] { };
        }

        public override void New(string fileName) { }

        /// <summary>
        /// Creates and shows a blank mail item.
        /// </summary>
        public override void New()
        {
            var mail = Application.CreateItem(OlItemType.olMailItem) as MailItem;
            mail.Display();
        }

        public override void New(FileInformation file)
        {
            // No null check here: a null file throws, unlike InsertDocument, which ignores it.
            galvaTo.MhtmlReader reader = new galvaTo.MhtmlReader(file.FileData);
            New(reader);
        }

        public void New(galvaTo.MhtmlReader reader)
        {
            var mail = Application.CreateItem(OlItemType.olMailItem) as MailItem;

            // Also adds the file's inline images to the new mail, so the body's "cid:" references
            // resolve.
            string body = ValidateEmailAttachements(mail, reader);
            if (fIsExecutingSignature)
            {
                // Only while ExecuteSignature is running does the body get the spacing paragraphs
                // above the signature.
                body = AddEmptyLines(body);
            }
            mail.HTMLBody = body;

            mail.Display();
        }

        public override void OpenDocument(FileInformation file)
        {
            New(file);
        }

        public override void Quit()
        {
            Application.Quit();
        }

        public override string ReadMetaInformation(string name)
        {
            return null;
        }

        public override object RunMacro(string macroName, params object[] args)
        {
            return null;
        }

        public override bool Save()
        {
            return false;
        }

        /// <summary>
        /// Sets both signatures in turn; each setter applies its own switch, empty-value and
        /// difference checks independently.
        /// </summary>
        public void SetActiveSignature(string newMail, string reply)
        {
            ActiveSignature = newMail;
            ActiveReplySignature = reply;
        }

        /// <summary>
        /// Encodes a compose format and editor flag into EditorPreference. For example, Html gives
        /// 0x20000; with the Word editor on a host older than version 12 it becomes 0x20001. On
        /// version 12 and later the flag is not added.
        /// </summary>
        public void SetEditorType(ComposeMessageFormat format, bool useWordEditor)
        {
            int value = 0x00020000; // Default is HTML
            switch (format)
            {
                case ComposeMessageFormat.PlainText:
                    value = 0x00010000;
                    break;

                case ComposeMessageFormat.Html:
                    value = 0x00020000;
                    break;

                case ComposeMessageFormat.Rtf:
                    value = 0x00030002;
                    break;
            }
            if (useWordEditor && OutlookMajorVersion < 12)
                value++;

            GetOutlookOptionsSettingsKey(true).SetValue("EditorPreference", value);
        }

        public void SetEnvironmentOptions()
        {
            // Make sure that inlined images are not send as attachment.
            RegistryKey key = GetOutlookOptionsSettingsKey(true);

            if (!IsOfficeVersion(OfficeVersion.Office2013, true))
                return;

            // If the value is already 1, the method returns without writing and without asking for
            // a restart, so repeated calls are cheap.
            if (RegistrySettings.HasValue(key, "", "Send Pictures With Document", RegistryFlattenedValueKind.Int) &&
                   (int)key.GetValue("Send Pictures With Document", 0) == 1)
            {
                // Setting already done.
                return;
            }

            key.SetValue("Send Pictures With Document", 1);
            this._officeAddin.SetRestartRequired(RestartReason.OutlookEnvironmentOptions);
        }

        /// <summary>
        /// Applies one font to both new mails and replies, but only when the add-in setting allows
        /// font changes.
        /// </summary>
        public void SetMailFont(OutlookFont font)
        {
            if (!OfficeAddinSettings.SettingOutlookSetFont)
                return;

            SetNewMailFont(font);
            SetReplyFont(font);
        }

        public void SetNewMailFont(OutlookFont font)
        {
            // After the simple font is stored, the matching complex value is deleted (missing
            // values are tolerated), so Outlook does not keep a stale complex font.
            StoreFontData("ComposeFontSimple", font);
            RegistryKey key = GetOfficeMailSettingsKey(true);
            if (key != null)
                key.DeleteValue("ComposeFontComplex", false);
        }

        public override void SetOutputLanguage(string culture) { }

        public void SetReplyFont(OutlookFont font)
        {
            StoreFontData("ReplyFontSimple", font);

            RegistryKey key = GetOfficeMailSettingsKey(true);
            if (key != null)
                key.DeleteValue("ReplyFontComplex", false);
        }

        public override void SetWorkDocument() { }

        public override string[] UnloadAddins(string[] addins)
        {
            return new string[] { };
        }

        /// <summary>
        /// Returns the HTML of the first MHTML part (empty when there are no parts). Each image
        /// part that has a content id is written to a temporary folder and then either linked by
        /// path or attached inline.
        /// </summary>
        public string ValidateEmailAttachements(_MailItem mailItem, galvaTo.MhtmlReader reader)
        {
            string mailContent = reader.Count > 0 ? reader[0].Source : string.Empty;

            Random rnd = new Random();
            // A random number names one folder per call; the folder is created only when the first
            // image part is found.
            string tempFolder = Path.Combine(Path.GetTempPath(), rnd.Next().ToString());

            foreach (galvaTo.MhtmlPart mhtPart in reader)
            {
                if (string.IsNullOrEmpty(mhtPart.ContentId) || !mhtPart.ContentType.StartsWith("image"))
                    continue;

                Directory.CreateDirectory(tempFolder);
                // Only the file-name portion of the content id is used, so path parts inside the
                // id cannot place the file outside the temp folder.
                string fileName = Path.Combine(tempFolder, Path.GetFileName(mhtPart.ContentId));
                File.WriteAllBytes(fileName, mhtPart.BinaryData);

                // Same version split as AddSignatureImage: before 14, "cid:" references are
                // replaced with the local path; from 14 on, the image is attached with its content
                // id set on the attachment.
                if (OutlookMajorVersion < 14)
                    mailContent = mailContent.Replace("cid:" + mhtPart.ContentId, fileName);
                else
                {
                    var attachment = mailItem.Attachments.Add(fileName);

                    attachment.PropertyAccessor.SetProperty("http://schemas.microsoft.com/mapi/proptag/0x3712001F", mhtPart.ContentId);
                }
            }

            return mailContent;
        }

        public override void WriteMetaInformation(string name, string value)
        {
            base.WriteMetaInformation(name, value);
        }

        internal override object GetActiveDocument()
        {
            return Application.ActiveInspector();
        }

        internal override LanguageSettings GetHostLanguageSettings()
        {
            return Application.LanguageSettings;
        }

        internal override object GetTheme()
        {
            return null;
        }

        internal override object GetWorkDocument()
        {
            return null;
        }

        internal override void SetWorkDocument(object document) { }

        /// <summary>
        /// Inserts the spacing paragraphs right after the opening body tag. The pattern tolerates
        /// quoted attribute values that contain '&gt;'. When there is no body tag, the source is
        /// returned unchanged.
        /// </summary>
        private string AddEmptyLines(string source)
        {
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("<body([^>\"]*(\"[^\"]*\")?)*>", System.Text.RegularExpressions.RegexOptions.IgnoreCase);

            Match match = regex.Match(source);
            if (match != null && match.Success)
            {
                // For example, with a body tag ending at index 40, the spacing text is spliced in
                // at 40, and everything from 40 onward follows it.
                source = source.Substring(0, match.Index + match.Length) + signatureSpacingAdding + source.Substring(match.Index + match.Length);
            }
            return source;
        }

        /// <summary>
        /// Collects the display names of all accounts in the session, for use in suffix matching by
        /// IsDifferentSignatureValue.
        /// </summary>
        private IReadOnlyCollection<string> GetAccountNames()
        {
            NameSpace session = null;
            Accounts accounts = null;
            try
            {
                session = this.Application.Session;
                accounts = session.Accounts;
                List<string> names = new List<string>();
                // Outlook collections are 1-based, so the index runs from 1 to Count inclusive.
                // Each account is released as soon as its name is read.
                for (int index = 1; index <= accounts.Count; index++)
                {
                    Account acc = accounts[index];
                    names.Add(acc.DisplayName);

                    acc.TryReleaseComObject();
                }
                return names;
            }
            finally
            {
                accounts.TryReleaseComObject();
                session.TryReleaseComObject();
            }
        }

        /// <summary>
        /// For version 16 this is "...\Office\16.0\Common\MailSettings\". Writable access creates
        /// the key if needed; read access returns null when the key is missing.
        /// </summary>
        private RegistryKey GetOfficeMailSettingsKey(bool writable)
        {
            string mailKey = string.Format(@"Software\Microsoft\Office\{0}.0\Common\MailSettings\", OutlookMajorVersion);
            return writable ? Registry.CurrentUser.CreateSubKey(mailKey) : Registry.CurrentUser.OpenSubKey(mailKey);
        }

        /// <summary>
        /// Combines %APPDATA%\microsoft with the folder fragment stored under the given value name.
        /// For example, a value "Signatures" gives "&lt;AppData&gt;\microsoft\Signatures". Returns
        /// null when the value is missing.
        /// </summary>
        private string GetOutlookFolder(string type)
        {
            string key = string.Format(@"Software\Microsoft\Office\{0}.0\Common\General\", OutlookMajorVersion);
            var folderFragment = Registry.CurrentUser.OpenSubKey(key, false).GetValue(type) as string;
            if (folderFragment == null)
                return null;
            return System.IO.Path.Combine(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "microsoft"), folderFragment);
        }

        private string GetOutlookMailSetting(string setting)
        {
            RegistryKey key = GetOfficeMailSettingsKey(false);
            // Returns null when the key is absent or the value is not a string, such as binary
            // data.
            return key == null ? null : key.GetValue(setting) as string;
        }

        private RegistryKey GetOutlookOptionsSettingsKey(bool writable)
        {
            string optionsKey = string.Format(@"Software\Microsoft\Office\{0}.0\Outlook\Options\Mail\", OutlookMajorVersion);
            return writable ? Registry.CurrentUser.CreateSubKey(optionsKey) : Registry.CurrentUser.OpenSubKey(optionsKey);
        }

        /// <summary>
        /// Binary values are decoded as UTF-16 with trailing null characters trimmed; this matches
        /// SetSignature, which writes the text with one terminating null. Otherwise the value is
        /// read as a string.
        /// </summary>
        private string GetRegistryValue(RegistryKey key, string name)
        {
            if (RegistrySettings.HasValue(key, "", name, RegistryValueKind.Binary))
            {
                byte[] value = RegistrySettings.GetBinaryValue(key, "", name, null);
                if (value != null)
                {
                    return Encoding.Unicode.GetString(value).TrimEnd('\0');
                }
            }
            return RegistrySettings.GetStringValue(key, "", name, null);
        }

        private string GetSignature(bool forReply)
        {
            // From version 11 on, signatures live in the mail profile's account key; older hosts
            // keep them under MailSettings as plain strings.
            if (OutlookMajorVersion >= 11)
            {
                RegistryKey profileKey = GetSignatureParentKey(false);
                if (profileKey != null)
                    return GetRegistryValue(profileKey, forReply ? "Reply-Forward Signature" : "New Signature");

                return null;
            }
            return GetOutlookMailSetting(forReply ? "Reply-Forward Signature" : "New Signature");
        }

        /// <summary>
        /// Locates the registry key that holds per-account signature values for the default mail
        /// profile. It first looks under the Office profiles key, and otherwise under the Windows
        /// messaging profiles key, which then also supplies the default profile name.
        /// </summary>
        private RegistryKey GetSignatureParentKey(bool writable)
        {
            RegistryKey rootKey = Registry.CurrentUser.OpenSubKey(string.Format(@"Software\Microsoft\Office\{0}.0\Outlook\Profiles", OutlookMajorVersion), writable);
            RegistryKey rootKeyProfiles = Registry.CurrentUser.OpenSubKey(string.Format(@"Software\Microsoft\Office\{0}.0\Outlook", OutlookMajorVersion), writable);

            if (rootKey == null)
            {
                rootKey = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows NT\CurrentVersion\Windows Messaging Subsystem\Profiles", writable);
                rootKeyProfiles = rootKey;
            }
            if (rootKey != null)
            {
                string defaultProfile = rootKeyProfiles.GetValue("DefaultProfile") as string;

                var names = rootKey.GetSubKeyNames();
                // A default profile name that is missing or not among the subkeys (compared
                // case-insensitively) is discarded, and the first profile subkey is used instead.
                if (!names.Any(name => string.Compare(name, defaultProfile, true) == 0))
                {
                    defaultProfile = null;
                }

                if (string.IsNullOrEmpty(defaultProfile) && rootKey.SubKeyCount > 0)
                {
                    defaultProfile = names[0];
                }

                if (!string.IsNullOrEmpty(defaultProfile))
                {
                    rootKey = rootKey.OpenSubKey(defaultProfile + @"\9375CFF0413111d3B88A00104B2A6676", writable);
                    byte[] msProfile = rootKey.GetValue("{ED475418-B0D6-11D2-8C3B-00104B2A6676}") as byte[];

                    if (msProfile != null && msProfile.Length >= 4)
                    {
                        // The first four bytes are formatted in reverse order as hex to form a
                        // subkey name. For example, bytes 01 00 00 00 give "00000001".
                        string guidKey = string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", msProfile[3], msProfile[2], msProfile[1], msProfile[0]);
                        RegistryKey guidRegKey = rootKey.OpenSubKey(guidKey, true);

                        if (guidRegKey != null)
                            return guidRegKey;
                    }
                    RegistryKey candidate = null;
                    // Fallback when that subkey is missing: the first subkey with "Identity Eid"
                    // wins at once. Otherwise the first subkey with "Display Name" is kept as the
                    // candidate; null means none matched.
                    foreach (RegistryKey subKey in Array.ConvertAll(rootKey.GetSubKeyNames(), delegate(string name) { return rootKey.OpenSubKey(name, writable); }))
                    {
                        if (subKey.GetValue("Identity Eid") != null)
                            return subKey;

                        if (subKey.GetValue("Display Name") != null && candidate == null)
                            candidate = subKey;
                    }
                    return candidate;
                }
            }
            return null;
        }

        /// <summary>
        /// Decides whether a new signature name should be written. Blank input never counts as
        /// different, and a case-insensitive match does not either.
        /// </summary>
        private bool IsDifferentSignatureValue(string currentValue, string newValue)
        {
            if (string.IsNullOrWhiteSpace(newValue))
                return false;

            if (currentValue != null)
            {
                if (currentValue.Equals(newValue, StringComparison.OrdinalIgnoreCase))
                    return false;

                IReadOnlyCollection<string> accounts = GetAccountNames();
                foreach (var account in accounts)
                {
                    // A stored name may carry an account suffix. For example, with account "Work",
                    // the current value "Standard (Work)" trims to "Standard", so a new value
                    // "standard" counts as unchanged. Only the first matching account is checked.
                    string accountSuffix = "(" + account + ")";
                    if (currentValue.EndsWith(accountSuffix, StringComparison.OrdinalIgnoreCase))
                    {
                        string currentTrimValue = currentValue.Substring(0, currentValue.Length - accountSuffix.Length).Trim();
                        return !string.Equals(currentTrimValue, newValue, StringComparison.OrdinalIgnoreCase);
                    }
                }
            }
            // A null current value with a non-blank new value always counts as different.
            return !string.Equals(currentValue, newValue, StringComparison.OrdinalIgnoreCase);
        }

        private void SetOutlookMailSetting(string setting, object value)
        {
            RegistryKey key = GetOfficeMailSettingsKey(true);
            if (key != null)
                key.SetValue(setting, value);
        }

        /// <summary>
        /// From version 11 on, the value is written as UTF-16 bytes with a terminating null. If no
        /// profile key is found, nothing is written. Older hosts store a plain string under
        /// MailSettings.
        /// </summary>
        private void SetSignature(string value, bool forReply)
        {
            if (OutlookMajorVersion >= 11)
            {
                RegistryKey key = GetSignatureParentKey(true);
                if (key != null)
                {
                    byte[] newValue = Encoding.Unicode.GetBytes(value + '\0');
                    key.SetValue(forReply ? "Reply-Forward Signature" : "New Signature", newValue);
                    return;
                }
            }
            else
            {
                SetOutlookMailSetting(forReply ? "Reply-Forward Signature" : "New Signature", value);
            }
        }

        private void StoreFontData(string setting, OutlookFont font)
        {
            // The size is stored as a 16-bit little-endian value in units of 1/20 point. For
            // example, 10.5 pt gives 210, so bytes 12 and 13 become 0xD2 and 0x00.
            int size = (int)(font.Size * 20);
            byte[] data = new byte[] {
				0x3c, 
				0x00, 
				0x00, 
				0x00, 
				0x0f, 
				0x00, 
				0x00, 
				0xe8, 
				(byte)((font.Bold ? 1 : 0) | (font.Italic ? 2 : 0) | (font.Underline ? 4 : 0) | (font.Strikeout ? 8 : 0)),
				0x00, 
				0x00, 
				(byte)(font.AutoColor ? 0x40 : 0x00), 
				(byte)(size & 0xFF), 
				(byte)((size >> 8) & 0xFF), 
				0x00, 
				0x00, 
				0x26, 
				0x02, 
				0x08, 
				0x00, 
				0x00, 
				0x00, 
				0x00, 
				0x00, 
				0x00, 
				0x00, 
				0x00, 
				0x00, 
				0x00, 
				0x00, 
				0x00, 
				0x00, 
				0x00, 
				0x00, 
				0x00, 
				0x00, 
				0x00, 
				0x00, 
				0x00, 
				0x00, 
				0x00, 
				0x00, 
				0x00, 
				0x00, 
				0x00, 
				0x00, 
				0x00, 
				0x00, 
				0x00, 
				0x00, 
				0x00, 
				0x00, 
				0x00, 
				0x00, 
				0x00, 
				0x00, 
				0x00, 
				0x00, 
				0x00, 
				0x00
			};
            // Bytes 20 to 22 take the red, green and blue components only when auto color is off.
            // Byte 8 holds the style bits (bold 1, italic 2, underline 4, strikeout 8), and byte
            // 11 holds the auto-color flag.
            if (!font.AutoColor)
            {
                data[20] = font.Color.R;
                data[21] = font.Color.G;
                data[22] = font.Color.B;
            }
            // The face name is encoded with the system ANSI code page starting at byte 26 (0x1a);
            // any remaining bytes stay zero.
            Encoding.Default.GetBytes(font.Name, 0, font.Name.Length, data, 0x1a);
            SetOutlookMailSetting(setting, data);
        }
    }
}
