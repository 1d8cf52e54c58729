/*
 * Resolves built-in variables for an Outlook mail item and replaces the item's signature with
 * content from an MHTML file. The string overload maps a variable id to the enum value whose
 * BuiltInVariableAttribute Id matches it, ignoring case, then hands off to the enum overload,
 * which reads fields and addresses from the item. UpdateSignature rewrites the Word editor's
 * signature bookmark with a file built by PrepareSignatureData, or else falls back to plain text
 * replacement in the body. PrepareSignatureData writes the embedded images and the final content
 * into the templates folder under SHA1-hash names, so identical data reuses an existing file.
 */
using galvaTo;
using galvato.MicrosoftOfficeAddin.DocumentBuilderApi;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.Outlook;
using galvato.MicrosoftOfficeAddin.OfficeShared;
using Microsoft.Office.Interop.Outlook;
using Serilog;
using System;
using System.IO;
using System.Text;

namespace galvato.MicrosoftOfficeAddin.OfficeOutlook
{
    internal static class OutlookMailItemHelper
    {
        public const string BookmarkEnd = "_MailBookmarkEnd";
        public const string BookmarkReplaceText = "%%galvato.DocumentBuilder.Content%%";
        /// <summary>
        /// Name of the Word bookmark that UpdateSignature looks for and re-creates around the
        /// signature.
        /// </summary>
        public const string BookmarkSignature = "_MailAutoSig";

        public static string GetBuiltInVariable(string variable, _MailItem mailItem, OutlookMailItemSignatureActionType action, bool preferSentOnBehalfOf)
        {
            // Enum values without the attribute are skipped; if no id matches, the method returns
            // null.
            foreach (OutlookBuiltInVariable value in Enum.GetValues(typeof(OutlookBuiltInVariable)))
            {
                if (EnumExtensions.GetAttribute<BuiltInVariableAttribute>((Enum)value) is BuiltInVariableAttribute attribute && string.Compare(attribute.Id, variable, StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    return GetBuiltInVariable(value, mailItem, action, preferSentOnBehalfOf);
                }
            }
            return null;
        }

        public static string GetBuiltInVariable(OutlookBuiltInVariable variable, _MailItem mailItem, OutlookMailItemSignatureActionType action, bool preferSentOnBehalfOf)
        {
            switch (variable)
            {
                case OutlookBuiltInVariable.Account:
                    if (mailItem.SendUsingAccount != null)
                    {
                        return mailItem.SendUsingAccount.SmtpAddress;
                    }

                    // An item with no SendUsingAccount falls through to the null return below.
                    break;
                case OutlookBuiltInVariable.Action:
                    return action.ToString();
                case OutlookBuiltInVariable.BCC:
                    return OutlookSmtpAddress.GetAllRecipients(mailItem, OlMailRecipientType.olBCC);
                case OutlookBuiltInVariable.CC:
                    return OutlookSmtpAddress.GetAllRecipients(mailItem, OlMailRecipientType.olCC);
                case OutlookBuiltInVariable.From:
                    return OutlookSmtpAddress.GetAllRecipients(mailItem, OlMailRecipientType.olOriginator);
                case OutlookBuiltInVariable.Identity:
                    // New mails, or calls with preferSentOnBehalfOf, use the sent-on-behalf
                    // address and fall back to the current user's address when it is blank; any
                    // other action uses the To recipients.
                    if (action == OutlookMailItemSignatureActionType.New | preferSentOnBehalfOf)
                    {
                        string obj = GetBuiltInVariable(OutlookBuiltInVariable.SentOnBehalf, mailItem, action, preferSentOnBehalfOf);
                        if (string.IsNullOrWhiteSpace(obj))
                        {
                            return OutlookSmtpAddress.GetSmtpAddress(mailItem.Session.CurrentUser.Address);
                        }

                        return obj;
                    }

                    return GetBuiltInVariable(OutlookBuiltInVariable.To, mailItem, action, preferSentOnBehalfOf);
                case OutlookBuiltInVariable.Sender:
                    return OutlookSmtpAddress.GetSender(mailItem);
                case OutlookBuiltInVariable.SentOnBehalf:
                    return OutlookSmtpAddress.GetSmtpAddress(mailItem.SentOnBehalfOfName);
                case OutlookBuiltInVariable.Subject:
                    return mailItem.Subject;
                case OutlookBuiltInVariable.To:
                    return OutlookSmtpAddress.GetAllRecipients(mailItem, OlMailRecipientType.olTo);
            }

            // Reached for Account without a sending account and for any enum value with no case
            // above.
            return null;
        }

        public static void UpdateSignature(_MailItem mailItem, OfficeAddin officeAddin, bool isReply, FileInformation fileInformation)
        {
            galvaTo.MhtmlReader reader = new galvaTo.MhtmlReader(fileInformation.FileData);
            dynamic wordEditor = mailItem.GetInspector.WordEditor;
            if (wordEditor.Bookmarks.Exists(BookmarkSignature))
            {
                // The old signature is deleted and the range collapsed, so the new content goes in
                // where the old signature began.
                dynamic signatureRange = wordEditor.Bookmarks[BookmarkSignature].Range;
                signatureRange.Delete();
                signatureRange.Collapse(1); // wdCollapseStart
                // The duplicate gets a paragraph mark so it spans the insert point; after the file
                // is inserted, that extra last character is removed and the bookmark is re-created
                // over the duplicate, so a later call finds the new signature again.
                dynamic duplicate = signatureRange.Duplicate;
                duplicate.InsertParagraph();
                signatureRange.InsertFile(PrepareSignatureData(reader, mailItem.BodyFormat), Attachment: false);
                duplicate.Characters.Last.Delete();
                wordEditor.Bookmarks.Add(BookmarkSignature, duplicate);
            }
            else
            {
                // With no bookmark, the active reply or new-mail signature's .txt file is used to
                // find the old signature text in the plain body.
                string signatureName = isReply ? officeAddin.OutlookDispatcher.ActiveReplySignature : officeAddin.OutlookDispatcher.ActiveSignature;
                string path = Path.Combine(officeAddin.OutlookDispatcher.SignatureFolder, signatureName + ".txt");
                if (File.Exists(path))
                {
                    string signatureText = File.ReadAllText(path);
                    signatureText = signatureText.Trim();
                    // Both sides are trimmed before matching; if the text is not found, or the
                    // file does not exist, the body stays unchanged.
                    mailItem.Body = mailItem.Body.Replace(signatureText, reader.Content.Trim());
                }
            }
            // Marks the Word document as unchanged, so this edit is not counted as an unsaved
            // change.
            wordEditor.Saved = true;
            mailItem.Display();
        }

        private static string PrepareSignatureData(MhtmlReader reader, OlBodyFormat bodyFormat)
        {
            string content = reader.Content;
            foreach (MhtmlPart part in reader)
            {
                // Only parts that carry a Content-ID and an image content type are written out;
                // other parts stay as they are in the content.
                if (!string.IsNullOrEmpty(part.ContentId) && part.ContentType.StartsWith("image"))
                {
                    string hash = HexConverter.Format(Hasher.CalculateHash(part.BinaryData, "SHA1"));
                    string extension = string.Empty;
                    switch (part.ContentType.ToLowerInvariant())
                    {
                        case "image/gif":
                            extension = ".gif";
                            break;

                        case "image/jpeg":
                            extension = ".jpg";
                            break;

                        case "image/png":
                            extension = ".png";
                            break;
                    }
                    // The file name is the SHA1 hex of the image bytes, so an image already on
                    // disk is not written again.
                    string path = Path.ChangeExtension(hash, extension);
                    string imagePath = Path.Combine(OfficeAddinSettings.FolderTemplates, path);
                    if (!File.Exists(imagePath))
                    {
                        File.WriteAllBytes(imagePath, part.BinaryData);
                    }
                    // The cid: reference becomes a bare file name, which resolves because the
                    // content file is written to the same templates folder.
                    content = content.Replace("cid:" + part.ContentId, path);
                }
            }
            string ext = string.Empty;
            switch (bodyFormat)
            {
                case OlBodyFormat.olFormatHTML:
                    // Content with no html tag gets wrapped, so "<p>Hi</p>" becomes
                    // "<html><p>Hi</p></html>".
                    if (content.IndexOf("<html>", StringComparison.InvariantCultureIgnoreCase) == -1)
                    {
                        content = "<html>" + content + "</html>";
                    }

                    ext = ".htm";
                    break;

                case OlBodyFormat.olFormatRichText:
                    ext = ".rtf";
                    break;

                default:
                    ext = ".txt";
                    break;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(content);
            // The content file is named by the SHA1 hex of its UTF-8 bytes, with an extension
            // chosen by body format; the full path is returned for Word's InsertFile.
            string file = Path.ChangeExtension(HexConverter.Format(Hasher.CalculateHash(bytes, "SHA1")), ext);
            string filePath = Path.Combine(OfficeAddinSettings.FolderTemplates, file);
            if (!File.Exists(filePath))
            {
                File.WriteAllBytes(filePath, bytes);
            }
            return filePath;
        }
    }
}
