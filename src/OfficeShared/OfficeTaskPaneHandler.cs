/*
 * Base class through which a task pane inserts content into the host Office document; concrete
 * hosts supply the paste and picture insertion. Base64 payloads are decoded by TryConvertData and
 * then take one of two routes. Either they are placed on the clipboard and pasted, or InsertObject
 * writes them into a fresh temporary folder and passes the file path to a callback, deleting the
 * folder afterwards. The dispatcher's BeginWork and EndWork bracket that operation. Several entry
 * points catch exceptions, report them through OfficeAddinEventHelper and return false rather than
 * throwing.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using galvato.MicrosoftOfficeAddin.Services;

namespace galvato.MicrosoftOfficeAddin.OfficeShared
{
	public abstract class OfficeTaskPaneHandler
	{
		/// <summary>
		/// InsertObject creates its folders with this prefix and CleanContentCache deletes folders
		/// by it, so the two must stay in step.
		/// </summary>
		private const string TempFolderPrefix = "galvato_Content";

		#region Constructors

		protected OfficeTaskPaneHandler(OfficeAddin officeAddin)
		{
			OfficeAddin = officeAddin;
		}

		#endregion

		#region Properties

		public OfficeAddin OfficeAddin { get; private set; }

		#endregion

		#region Public Methods

		public static void CleanContentCache()
		{
			using (OfficeAddinLogger.TimedOperation("CleanContentCache")) {
				var directory = new DirectoryInfo(Path.GetTempPath());
				if (!directory.Exists) {
					return;
				}

				// Only folders created more than 24 hours ago are removed, which leaves folders of
				// recent operations alone. A folder that cannot be deleted is skipped silently and
				// the loop continues.
				foreach (var folder in directory.GetDirectories(TempFolderPrefix + "*").Where(f => f.CreationTime < DateTime.Now.AddDays(-1))) {
					try {
						folder.Delete(true);
					}
					catch {
						//ignore
					}
				}
			}
		}

		public static float PixelsToPoints(float value)
		{
			// Multiplying by 0.75 turns 96 px into 72 pt; zero and negative values pass through
			// unchanged.
			if (value > 0) {
				// Both examples multiply by the ratio of points (72) to pixels (96).			
				return (float)(value * .75); //72/96
			}

			// Ignore zero or negative values
			return value;
		}

		//http://support.microsoft.com/kb/287549
		//http://msdn.microsoft.com/en-us/library/ff865352.aspx

		public bool AddAttachmentFromBase64(string base64, string fileName)
		{
			try {
				if (OfficeAddin.IsOutlook) {
					// Only Outlook takes attachments; other hosts fall through to false without
					// decoding anything. fileName becomes the name of the temporary file handed to
					// the dispatcher.
					return InsertObject(base64, fileName, filePath => this.OfficeAddin.OutlookDispatcher.AddAttachment(filePath), null);
				}
			}
			catch (Exception ex) {
				OfficeAddinEventHelper.HandleException(OfficeAddinEventId.SystemExceptionUnknown, ex);
			}
			return false;
		}

		public bool AddInlineAttachmentFromBase64(string base64, string fileName, string cid)
		{
			try {
				if (OfficeAddin.IsOutlook) {
					return InsertObject(base64, fileName, filePath => this.OfficeAddin.OutlookDispatcher.AddInlineAttachment(filePath, cid), null);
				}
			}
			catch (Exception ex) {
				OfficeAddinEventHelper.HandleException(OfficeAddinEventId.SystemExceptionUnknown, ex);
			}
			return false;
		}

		public string AddSignatureImageFromBase64(string signature, string base64, string cid)
		{
			var newSignature = signature;
			try {
				// No file name is given, so the image is written as "Content.bin". The original
				// signature is returned when the host is not Outlook, when decoding fails or when
				// an exception is caught.
				InsertObject(base64, null, fileName => {
					if (OfficeAddin.IsOutlook) {
						newSignature = this.OfficeAddin.OutlookDispatcher.AddSignatureImage(signature, fileName, cid);
						return true;
					}

					return false;

				}, null);
			}
			catch (Exception ex) {
				OfficeAddinEventHelper.HandleException(OfficeAddinEventId.SystemExceptionUnknown, ex);
			}

			return newSignature;
		}

		public virtual bool AfterInsertContent(OMLibraryContentType contentType, bool success)
		{
			// A failed insert returns true without raising the after-insert event, so only
			// successful inserts reach the toolbar's system event.
			return !success || OfficeAddin.HandleSystemEvent(DynamicToolbar.DynamicToolbarSystemEvent.LibraryAfterInsertContent, contentType.ToString());
		}

		public virtual bool AfterUploadContent(OMLibraryContentType contentType, bool success)
		{
			return true;
		}

		public virtual bool BeforeInsertContent(OMLibraryContentType contentType)
		{
			return OfficeAddin.HandleSystemEvent(DynamicToolbar.DynamicToolbarSystemEvent.LibraryBeforeInsertContent, contentType.ToString());
		}

		public virtual bool BeforeUploadContent(OMLibraryContentType contentType)
		{
			// Quickly ensure the correct work document
			OfficeAddin.DefaultDispatcher.SetWorkDocument();
			return true;
		}

		public void CopyData()
		{
			var cmBars = OfficeAddin.DefaultDispatcher.GetCommandBars();
			// GetCommandBars may return null, in which case the copy is skipped.
			cmBars?.ExecuteMso(MsoCommands.Copy);
		}

		public virtual bool GetTaskPaneVisible(object target)
		{
			return true;
		}

		public bool InsertContentFromClipboard(string format)
		{
			var x = OfficeAddin.DefaultDispatcher.GetCommandBars();

			// Outlook skips the Paste-enabled check; other hosts paste only when the Paste command
			// is enabled.
			return ((OfficeAddin.IsOutlook) ||
				(!OfficeAddin.IsOutlook && x.GetEnabledMso(MsoCommands.Paste))) &&
				PasteData(format);
		}

		public bool InsertContentFromClipboard(string base64, string format)
		{
			// Returns false before touching the clipboard when the selection cannot be edited.
			if (!OfficeAddin.IsEditableSelection(true)) {
				return false;
			}

			try {
				byte[] data;
				if (TryConvertData(base64, out data)) {
					// The data reaches the document via the clipboard: it is set under the given
					// format and then pasted through the host-specific PasteData.
					if (ClipboardHelper.SetData(format, data)) {
						return InsertContentFromClipboard(format);
					}
				}
			}
			catch (Exception ex) {
				OfficeAddinEventHelper.HandleException(OfficeAddinEventId.SystemExceptionUnknown, ex);
			}

			return false;
		}

		public abstract bool PasteData(string format);

		/// <summary>
		/// Insert a picture from a Base64 string
		/// </summary>
		/// <param name="base64">Picture as Base64 string</param>
		/// <param name="width">Width attribute</param>
		/// <param name="height">Height attribute</param>
		/// <param name="document">Workbook object</param>
		/// <returns>True if successful</returns>
		public bool InsertPictureFromBase64(string base64, float width, float height, object document)
		{
			try {
				// Width and height arrive in pixels and are converted to points before
				// InsertPicture; 200 x 100 px becomes 150 x 75 pt.
				return InsertObject(base64, null, filePath => InsertPicture(filePath, PixelsToPoints(width), PixelsToPoints(height)), document);
			}
			catch (Exception ex) {
				OfficeAddinEventHelper.HandleException(OfficeAddinEventId.SystemExceptionUnknown, ex);
			}

			return false;
		}

		protected abstract bool InsertPicture(string fileName, float width, float height);

		public bool InsertPictureFromBase64(string base64, string width, string height, object document)
		{
			// XmlConvert parses with invariant rules, so "12.5" is read the same under any locale.
			// A non-numeric string throws here, before the float overload's catch applies.
			return InsertPictureFromBase64(base64, (float)XmlConvert.ToDouble(width), (float)XmlConvert.ToDouble(height), document);
		}

		/// <summary>
		/// Insert a slide from a Base64 string
		/// </summary>
		/// <param name="base64">PowerPoint data as Base64 string</param>
		/// <param name="document">PowerPoint object</param>
		/// <returns>True if successful</returns>
		public bool InsertSlideFromBase64(string base64, object document)
		{
			try {
				if (OfficeAddin.IsPowerPoint) {
					return InsertObject(base64, null, filePath => OfficeAddin.PowerPointTaskPaneHandler.InsertSlide(filePath), document);
				}
			}
			catch (Exception ex) {
				OfficeAddinEventHelper.HandleException(OfficeAddinEventId.SystemExceptionUnknown, ex);
			}

			return false;
		}

		public bool InsertSlideFromClipboard(string base64, string format)
		{
			if (!OfficeAddin.IsEditableSelection(true)) {
				return false;
			}

			try {
				byte[] data;

				// The conditions short-circuit in order, so the clipboard is replaced only when
				// the host is PowerPoint, a window is active and the data decodes.
				if (OfficeAddin.IsPowerPoint && OfficeAddin.DefaultDispatcher.HasActiveWindow() && TryConvertData(base64, out data) && ClipboardHelper.SetData(format, data)) {
					return OfficeAddin.PowerPointTaskPaneHandler.InsertSlideFromClipboard(format);
				}
			}
			catch (Exception ex) {
				OfficeAddinEventHelper.HandleException(OfficeAddinEventId.SystemExceptionUnknown, ex);
			}

			return false;
		}

		#endregion

		#region Internal Methods

		internal bool TryConvertData(string base64, out byte[] data)
		{
			data = null;
			try {
				// Invalid Base64 is swallowed and reported as false, as is text that decodes to
				// zero bytes. A null string rethrows the ArgumentNullException to the caller.
				data = Convert.FromBase64String(base64);
				if (data.Length > 0) {
					return true;
				}
			}
			catch (FormatException) {// FormatException will be thrown if base64 text is invalid			
			}
			catch (ArgumentNullException) {
				throw;
			}

			return false;
		}

		#endregion

		#region Protected Members

		protected bool InsertObject(string base64, string fileName, Func<string, bool> action, object document)
		{
			if (action == null) {
				throw new ArgumentNullException("action");
			}

			// This check runs before decoding, so a non-editable selection never creates a
			// temporary folder or starts work on the dispatcher.
			if (!this.OfficeAddin.IsEditableSelection(true)) {
				return false;
			}

			byte[] data;
			if (TryConvertData(base64, out data)) {
				OfficeAddin.DefaultDispatcher.BeginWork();
				OfficeAddin.DefaultDispatcher.SetWorkDocument(document);

				try {
					// A new GUID per call gives each insert its own folder: the prefix, an
					// underscore and 32 hex digits.
					var folderPath = Path.Combine(Path.GetTempPath(), string.Format("{0}_{1:N}", TempFolderPrefix, Guid.NewGuid()));
					var filePath = Path.GetFullPath(Path.Combine(folderPath, fileName ?? "Content.bin"));
					// The file name is resolved against the folder and rejected unless the result
					// stays inside it. A name such as "..\x.bin" resolves outside, so the call
					// returns false before anything is written.
					if (!filePath.StartsWith(Path.GetFullPath(folderPath) + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase)) {
						return false;
					}
					Directory.CreateDirectory(folderPath);

					try {
						File.WriteAllBytes(filePath, data);
						return action(filePath);
					}
					finally {
						try {
							// The folder and its file are deleted as soon as the action returns,
							// so the action must finish using the file by then. Delete failures
							// are ignored, and such folders are later matched by
							// CleanContentCache.
							Directory.Delete(folderPath, true);
						}
						catch {
							// Ignore.
						}
					}
				}
				finally {
					// EndWork runs on every exit after BeginWork, including the early return from
					// the path check and exceptions from the action.
					OfficeAddin.DefaultDispatcher.EndWork();
				}
			}

			return false;
		}

		#endregion
	}
}
