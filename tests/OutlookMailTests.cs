using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using galvato.MicrosoftOfficeAddin.DocumentBuilderApi;
using OfficeHost;
using Xunit;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace galvato.MicrosoftOfficeAddin.Tests
{
    public class OutlookMailTests
    {
        private const string CompanySignature = "<html><body><p>Kind regards, Company</p></body></html>";

        [Fact]
        public void ReplyMailAnswersTheSelectedMailWithTheGeneratedContentInPlaceOfTheSignature()
        {
            var host = OutlookHost.Start();
            var outlook = host.Outlook();
            var offer = host.Received("Offer", "Please send an offer.");
            OutlookHost.ChooseSignature("Reply-Forward Signature", "Company", CompanySignature);
            ((Outlook.ExplorerClass)outlook.ActiveExplorer()).AddToSelection(offer);

            // The generator's result is a whole HTML document.
            var shown = Modal.Answer(DialogResult.Cancel, () => host.Buttons()["Reply"].Click(), window => Generate(host, window, "<html><body><p>Our offer</p></body></html>"));

            Assert.Contains("galvato | Template Manager", shown.Single());
            var reply = (Outlook.MailItem)outlook.ActiveInspector().CurrentItem;
            Assert.Equal("RE: Offer", reply.Subject);
            Assert.Contains("<p>Our offer</p>", reply.HTMLBody);
            Assert.Single(Regex.Matches(reply.HTMLBody, "<body").Cast<Match>());
            Assert.DoesNotContain("Kind regards", reply.HTMLBody);
            Assert.Contains("Please send an offer.", reply.HTMLBody);
            Assert.Equal("Display RE: Offer", outlook.Recorded.Last());
        }

        [Fact]
        public void ReplyMailFillsAnUnsentMailInPlaceAndNeedsOneSelectedMailOrAGeneratedFile()
        {
            var host = OutlookHost.Start();
            var outlook = host.Outlook();
            var explorer = (Outlook.ExplorerClass)outlook.ActiveExplorer();
            explorer.AddToSelection(host.Received("Offer", "Please send an offer."));
            explorer.AddToSelection(host.Received("Order", "We order."));
            Assert.Empty(Modal.Answer(DialogResult.Cancel, () => host.Buttons()["Reply"].Click()));

            explorer.ClearSelection();
            explorer.AddToSelection(host.Received("Offer", "Please send an offer."));
            Assert.Single(Modal.Answer(DialogResult.Cancel, () => host.Buttons()["Reply"].Click()));
            Assert.DoesNotContain(outlook.Recorded, r => r.StartsWith("Display"));
            Assert.Null(host.Addin().OfficeAddin.PresentationLayer.TransactionFileInformationHandler);

            OutlookHost.ChooseSignature("New Signature", "Company", CompanySignature);
            var draft = (Outlook.MailItemClass)outlook.CreateItem(Outlook.OlItemType.olMailItem);
            draft.Subject = "Offer";
            draft.Display();
            Modal.Answer(DialogResult.Cancel, () => host.Buttons()["Reply"].Click(), window => Generate(host, window, "<p>Our offer</p>"));
            Assert.Contains("<p>Our offer</p>", draft.HTMLBody);
            Assert.DoesNotContain("Kind regards", draft.HTMLBody);
            Assert.Same(draft, outlook.ActiveInspector().CurrentItem);
        }

        [Fact]
        public void CompanySignatureOpensANewMailWithTheLocalSignatureAndItsPictures()
        {
            var host = OutlookHost.Start();
            Directory.CreateDirectory(Path.Combine(OutlookHost.SignatureFolder, "Company_files"));
            File.WriteAllBytes(Path.Combine(OutlookHost.SignatureFolder, "Company_files", "logo.png"), new byte[] { 137, 80, 78, 71 });
            File.WriteAllText(Path.Combine(OutlookHost.SignatureFolder, "Company.htm"), "<html><body><p>Kind regards</p><img src=\"Company_files/logo.png\"><img src=\"http://example.com/banner.png\"></body></html>");

            host.Buttons()["CompanySignature"].Click();

            var mail = (Outlook.MailItem)host.Outlook().ActiveInspector().CurrentItem;
            Assert.StartsWith("<html><body><p style=\"margin:0.01pt; padding:0.01pt;\"><br/></p>", mail.HTMLBody);
            Assert.Contains("<p>Kind regards</p>", mail.HTMLBody);
            Assert.Contains("src=\"file://" + Path.Combine(OutlookHost.SignatureFolder, "Company_files/logo.png") + "\"", mail.HTMLBody);
            Assert.Contains("src=\"http://example.com/banner.png\"", mail.HTMLBody);
        }

        [Fact]
        public void LocalSignaturesMayBeHtmlFilesAndWithoutOneNoMailOpensWhileDefaultLeavesTheSignatureToOutlook()
        {
            var host = OutlookHost.Start();
            var outlook = host.Outlook();
            File.WriteAllText(Path.Combine(OutlookHost.SignatureFolder, "Company.html"), "<html><body><p>Regards</p></body></html>");
            host.Buttons()["CompanySignature"].Click();
            Assert.Contains("<p>Regards</p>", ((Outlook.MailItem)outlook.ActiveInspector().CurrentItem).HTMLBody);

            File.Delete(Path.Combine(OutlookHost.SignatureFolder, "Company.html"));
            var shown = Modal.Answer(DialogResult.OK, () => host.Buttons()["CompanySignature"].Click());
            Assert.Empty(shown);
            Assert.Single(outlook.Recorded);

            OutlookHost.ChooseSignature("New Signature", "Company", CompanySignature);
            host.Buttons()["OutlookSignature"].Click();
            Assert.Contains("Kind regards, Company", ((Outlook.MailItem)outlook.ActiveInspector().CurrentItem).HTMLBody);
        }

        [Fact]
        public void ServerSignatureWithoutAServerTellsWhichActionFailed()
        {
            var host = OutlookHost.Start();

            var shown = Modal.Answer(DialogResult.OK, () => host.Buttons()["ServerSignature"].Click());

            Assert.Contains("An error occured during execution of action 'ServerSignature'", shown.Single());
            Assert.Empty(host.Outlook().Recorded);
        }

        [Fact]
        public void AMailFileFromTheServerOpensAsANewMailWithItsPicturesAttached()
        {
            var host = OutlookHost.Start();
            var mhtml = "MIME-Version: 1.0\r\nContent-Type: multipart/related; boundary=\"part\"\r\n\r\n" +
                "--part\r\nContent-Type: text/html; charset=\"utf-8\"\r\n\r\n<html><body><p>Kind regards</p><img src=\"cid:logo@company\"></body></html>\r\n" +
                "--part\r\nContent-Type: image/png\r\nContent-Transfer-Encoding: base64\r\nContent-ID: <logo@company>\r\n\r\niVBORw==\r\n--part--\r\n";

            host.Addin().OfficeAddin.OutlookDispatcher.New(new FileInformation { FileData = Encoding.UTF8.GetBytes(mhtml) });

            var mail = (Outlook.MailItem)host.Outlook().ActiveInspector().CurrentItem;
            Assert.Equal("<html><body><p>Kind regards</p><img src=\"cid:logo@company\"></body></html>", mail.HTMLBody);
            var attachment = (Outlook.AttachmentClass)mail.Attachments[1];
            Assert.Equal("logo@company", attachment.FileName);
            Assert.Equal("logo@company", attachment.PropertyAccessor.GetProperty("http://schemas.microsoft.com/mapi/proptag/0x3712001F"));
        }

        /// <summary>
        /// The generator's result, handed to the add-in as the server hands it in while the
        /// generator's window is open.
        /// </summary>
        private static void Generate(Host host, Form window, string html)
        {
            if (window.Text.Contains("Template Manager"))
            {
                host.Addin().OfficeAddin.PresentationLayer.TransactionFileInformationHandler(new FileInformation { FileData = Encoding.UTF8.GetBytes(html) });
            }
        }
    }
}
