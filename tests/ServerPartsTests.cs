using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using Outlook = Microsoft.Office.Interop.Outlook;
using Word = Microsoft.Office.Interop.Word;

namespace galvato.MicrosoftOfficeAddin.Tests
{
    /// <summary>
    /// The jobs whose parts are kept on the server: smart parts the task pane's page creates,
    /// edits, saves and deletes, and the Outlook signatures and mail settings, against the server
    /// stand-in on the add-in's loopback port.
    /// </summary>
    public class ServerPartsTests : ServerTestBase
    {
        [Fact]
        public void ThePanelCreatesASmartPartEditsItSavesItInACultureAndDeletesThatCultureAgain()
        {
            var host = WordDocuments.Start();
            var word = (Word.Application)host.Application;
            host.Open("<document><body>Kind regards</body></document>");
            var panel = host.Panel();
            var documents = word.Documents.Count;

            panel.CreateSmartPart(@"\SmartParts");
            var path = host.Addin().OfficeAddin.SmartParts.ActiveSmartPartPath;
            Assert.StartsWith(@"\SmartParts\", path);
            panel.EditSmartPart(path, "nl-NL");
            Assert.Equal("Kind regards\r", word.ActiveDocument.Range().Text);
            word.ActiveDocument.Range().Text = "Met vriendelijke groet";
            Assert.True(host.Panel(word.ActiveWindow).SaveSmartPart(path, "nl-NL", true));
            Assert.Equal(documents, word.Documents.Count);

            panel.EditSmartPart(path, "nl-NL");
            Assert.Equal("Met vriendelijke groet\r", word.ActiveDocument.Range().Text);
            panel.DeleteSmartPartLanguage(path, "nl-NL");
            panel.EditSmartPart(null, "nl-NL");
            Assert.Equal("Kind regards\r", word.ActiveDocument.Range().Text);
        }

        [Fact]
        public void OutlookTakesTheSignaturesActiveSignatureAndMailFontFromTheServer()
        {
            var host = OutlookHost.Start();

            var signature = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "Signatures", "Company.htm");
            // The second update, with nothing changed at the server, keeps the signature as it is.
            for (var update = 0; update < 2; update++)
            {
                Assert.Empty(Modal.Answer(DialogResult.OK, () => host.Addin().OfficeAddin.UpdateOutlookSettings(false, false, false, true)));
                Assert.Equal(File.ReadAllBytes(signature), File.ReadAllBytes(Path.Combine(OutlookHost.SignatureFolder, "Company.htm")));
            }
            var mail = (Outlook.MailItem)host.Outlook().CreateItem(Outlook.OlItemType.olMailItem);
            Assert.Contains("Sample Ltd.", mail.HTMLBody);
            var font = (byte[])Registry.CurrentUser.OpenSubKey(OutlookHost.MailSettingsKey).GetValue("ComposeFontSimple");
            Assert.Equal("Calibri", Encoding.ASCII.GetString(font, 0x1a, 7));
        }

        [Fact]
        public void AReplySignatureWithoutVariablesAnswersTheSelectedMailWithTheServersSignature()
        {
            var host = OutlookHost.Start();
            var outlook = host.Outlook();
            Assert.Empty(Modal.Answer(DialogResult.OK, () => Assert.False(host.Addin().OfficeAddin.DynamicToolbar.ExecuteActionValue("ReplySignature", true))));
            ((Outlook.ExplorerClass)outlook.ActiveExplorer()).AddToSelection(host.Received("Offer", "Please send an offer."));
            OutlookHost.ChooseSignature("Reply-Forward Signature", "Local", "<p>Regards</p>");

            Assert.Empty(Modal.Answer(DialogResult.OK, () => Assert.True(host.Addin().OfficeAddin.DynamicToolbar.ExecuteActionValue("ReplySignature", true))));

            var reply = (Outlook.MailItem)outlook.ActiveInspector().CurrentItem;
            Assert.Equal("RE: Offer", reply.Subject);
            Assert.Contains("Kind regards,\r\nSample Ltd.\r\n\r\nPlease send an offer.", reply.Body);
            Assert.DoesNotContain("Regards", reply.HTMLBody);
        }

        [Fact]
        public void ServerSignatureOpensANewMailWithTheSignatureTheServerGenerates()
        {
            var host = OutlookHost.Start();

            Assert.Empty(Modal.Answer(DialogResult.OK, () => host.Buttons()["ServerSignature"].Click()));

            var mail = (Outlook.MailItem)host.Outlook().ActiveInspector().CurrentItem;
            Assert.Contains("Kind regards,<br/>Sample Ltd.", mail.HTMLBody);

            OutlookHost.ChooseSignature("New Signature", "Local", "<p>Regards</p>");
            Assert.Empty(Modal.Answer(DialogResult.OK, () => Assert.True(host.Addin().OfficeAddin.DynamicToolbar.ExecuteActionValue("MailSignature", true))));
            mail = (Outlook.MailItem)host.Outlook().ActiveInspector().CurrentItem;
            // The signature's .htm file, inserted in the mail's Word editor, is read as HTML: its text, not its markup.
            Assert.Contains("Kind regards,<br>Sample Ltd.", mail.HTMLBody);
            Assert.DoesNotContain("&lt;", mail.HTMLBody);
            Assert.DoesNotContain("Regards", mail.HTMLBody);
        }
    }
}
