/*
 * Provides the add-in's built-in command handlers, each working through the OfficeAddin instance
 * passed to the constructor. Document generation opens the main window and asks it to run
 * GenerateDocument, repeating the whole request while the result is a TransactionCancelResult.
 * Document modification reads two meta values from the work document, changes Word protection and
 * revision tracking for the call, and restores them afterwards. The Outlook reply path installs a
 * temporary file handler on the presentation layer that writes the generated content into a reply
 * mail, and removes it once generation returns.
 */
using galvato.MicrosoftOfficeAddin.DocumentBuilderApi;
using galvato.MicrosoftOfficeAddin.DynamicToolbar;
using galvato.MicrosoftOfficeAddin.OfficeOutlook;
using galvato.MicrosoftOfficeAddin.OfficeWord;
using Microsoft.Office.Interop.Outlook;
using System;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace galvato.MicrosoftOfficeAddin
{
	internal class OfficeAddinBuiltInActions
	{
		private readonly OfficeAddin _officeAddin;

		public OfficeAddinBuiltInActions(OfficeAddin officeAddin)
		{
			this._officeAddin = officeAddin;
		}
		public bool ExecuteDocumentBuilder(object parameter)
		{
			bool retry;
			// If ShowMainWindow returns no string id, Execute is skipped and the loop ends; the
			// method returns true whether or not anything ran.
			do
			{
				retry = false;
				var parentId = this._officeAddin.PresentationLayer.ShowMainWindow();
				if (parentId is string)
				{
					var result = this._officeAddin.PresentationLayer.Execute(parentId as string, "GenerateDocument", parameter);
					retry = result is TransactionCancelResult;
				}
			}
			while (retry);

			return true;
		}

		public bool ModifyDocument(string command)
		{
			this._officeAddin.DefaultDispatcher.SetWorkDocument();

			// Cleared first so that the finally block raises AfterModifyDocument only for commands
			// received during this call.
			this._officeAddin.DefaultDispatcher.HasReceivedCommands = false;

			var documentOptions = new DocumentOptionValues();
			// In Word, protection and revision tracking are changed and their previous values are
			// kept in documentOptions; on failure the method warns and returns before the try, so
			// nothing is restored.
			if (this._officeAddin.IsWord &&
				!this._officeAddin.WordDispatcher.SetDocumentOptions(DocumentOptions.Protection |
				                                                     DocumentOptions.TrackRevisions,
					OfficeAddinEventId.OfficeWordExceptionSetDocumentOptionsModifyDocument,
					ref documentOptions))
			{
				OfficeAddinEventHelper.HandleEvent(OfficeAddinEventId.SystemWarningFeatureUnavailable);
				return false;
			}

			try
			{
				if (!this._officeAddin.HandleSystemEvent(DynamicToolbarSystemEvent.PrepareForModifyDocument))
					return false;

				var fileInformationString = this._officeAddin.DefaultDispatcher.ReadMetaInformation("eDbsDocumentInfo");

				var updateUrl = this._officeAddin.DefaultDispatcher.ReadMetaInformation("eDbsPath");


				// Both meta values must be non-empty; otherwise nothing is executed, yet the
				// method still returns true.
				if (!string.IsNullOrEmpty(updateUrl) && !string.IsNullOrEmpty(fileInformationString))
				{
					if (!this._officeAddin.HandleSystemEvent(DynamicToolbarSystemEvent.BeforeModifyDocument)) return false;

					// The stored path is the target id, and the stored file information travels
					// with the command.
					this._officeAddin.PresentationLayer.Execute(updateUrl, command,new { FileInformationString = fileInformationString});
				}

			}
			finally
			{
				// Runs even when a system event vetoes with return false, so Word options are
				// always put back.
				if (this._officeAddin.IsWord)
				{
					this._officeAddin.WordDispatcher.RestoreDocumentOptions(documentOptions);
				}

				if (this._officeAddin.DefaultDispatcher.HasReceivedCommands)
				{
					OfficeAddin.Instance.HandleSystemEvent(DynamicToolbarSystemEvent.AfterModifyDocument);
					this._officeAddin.DefaultDispatcher.HasReceivedCommands = false;
				}
			}
			return true;
		}

		public bool OutlookReplyMail(object parameter)
		{
			if (this._officeAddin.OutlookApplication == null)
			{
				return false;
			}
			var selectedWindow = this._officeAddin.OutlookApplication.ActiveWindow();
			var explorer = this._officeAddin.OutlookApplication.ActiveExplorer();
			var inspector = this._officeAddin.OutlookApplication.ActiveInspector();
			Outlook._MailItem mailEditor = null;

			Outlook._MailItem selectedItem = null;
			// An item already sent in the active inspector becomes the item to reply to; an unsent
			// one is edited in place.
			if (selectedWindow == inspector)
			{
				mailEditor = inspector.CurrentItem;
				if (mailEditor.Sent)
				{
					selectedItem = mailEditor;
					mailEditor = null;
				}
			}
			else
			{
				// Only a single selection is handled; a selected item that is not a MailItem
				// is not handled either.
				if (explorer.Selection.Count != 1) { return false; }
				selectedItem = explorer.Selection[1] as MailItem;
				if (selectedItem == null) { return false; }
			}

			try
			{
				// The handler captures mailEditor and selectedItem, so a reply is created only
				// when generated file data arrives.
				this._officeAddin.PresentationLayer.TransactionFileInformationHandler = (file) =>
				{
					var reader = new galvaTo.MhtmlReader(file.FileData);
					if (mailEditor == null)
					{
						mailEditor = selectedItem.Reply();
					}
					var html = this._officeAddin.OutlookDispatcher.ValidateEmailAttachements(mailEditor, reader);
					dynamic wordDocument = mailEditor.GetInspector.WordEditor;

					// Everything from the document start through the end of the _MailAutoSig
					// bookmark becomes a placeholder, which the HTML body replacement then swaps
					// for the generated HTML.
					wordDocument.Bookmarks.Item("_MailAutoSig").Range.Select();
					wordDocument.Application.Selection.Start = wordDocument.Range.Start;
					wordDocument.Application.Selection.Delete();
					wordDocument.Application.Selection.Text = "%%galvato.DocumentBuilder.Content%%";
					wordDocument.Saved = true;
					mailEditor.HTMLBody = mailEditor.HTMLBody.Replace("%%galvato.DocumentBuilder.Content%%", html);
					mailEditor.Display(Type.Missing);
				};

				bool retry;
				do
				{
					retry = false;
					var parentId = this._officeAddin.PresentationLayer.ShowMainWindow();
					if (parentId is string)
					{
						var result = this._officeAddin.PresentationLayer.Execute(parentId as string, "GenerateDocument", parameter);
						retry = result is TransactionCancelResult;
					}
				}
				while (retry);
			}
			finally
			{
				// Cleared in finally so later generations do not write into this mail.
				this._officeAddin.PresentationLayer.TransactionFileInformationHandler = null;
			}

			return true;
		}

		public bool OutlookUpdateSettings()
		{
			this._officeAddin.UpdateOutlookSettings(true, false, false, true);
			return true;
		}

		public bool ViewData()
		{
			this._officeAddin.PresentationLayer.ShowDialog(new ShowDialogOptions("/DocumentBuilder/Web/Index?callback=void&views=viewData")
				{
					Name = "MainWindow",
					AllowResize = true,
					Width = 900,
					Height = 600,
					MinWidth = 500,
					MinHeight = 350
				}
			);
			this._officeAddin.UpdateOutlookSettings(true, false, false, true);
			return true;
		}

		/// <summary>
		/// Has the server update the content of the document it generated: the document's server
		/// object is run again as in ModifyDocument, with the command UpdateContent.
		/// </summary>
		public bool WordUpdateContent()
		{
			return this.ModifyDocument("UpdateContent");
		}
	}
}
