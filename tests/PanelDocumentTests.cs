using System;
using System.Text;
using System.Windows.Forms;
using OfficeHost;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace galvato.MicrosoftOfficeAddin.Tests
{
    /// <summary>
    /// The side panel page's document round trip: documents it creates for an id, and the content,
    /// properties and parts of its pane's document it reads and writes.
    /// </summary>
    public class PanelDocumentTests
    {
        private const string Offer = "<document><body>Offer</body></document>";

        private static string Base64(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        /// <summary>
        /// The page of the main window's panel opens the offer for editing; returns the page of
        /// the offer's own panel.
        /// </summary>
        private static WebPanelScriptLayer CreateOffer(Host host)
        {
            host.Panel().createDocument(Base64(Offer), "offer-7", "nl-NL", "docx", "Offer 7");
            return host.Panel(((Word.Application)host.Application).ActiveWindow);
        }

        [Fact]
        public void APageCreatesADocumentOnceForItsIdAndMarksItForEditing()
        {
            var host = WordDocuments.Start();
            var word = (Word.Application)host.Application;
            var first = word.ActiveDocument;

            var offerPanel = CreateOffer(host);
            var offer = word.ActiveDocument;
            Assert.NotSame(first, offer);
            Assert.Equal("Offer\r", offer.Range().Text);
            Assert.Equal("Offer 7", offer.ActiveWindow.Caption);
            Assert.True(host.Addin().OfficeAddinTaskPane[offer.ActiveWindow].Visible);
            Assert.Equal("offer-7", offerPanel.getCustomProperty("galvato.id"));
            Assert.Equal("nl-NL", offerPanel.getCustomProperty("galvato.culture"));
            Assert.Equal(2, offerPanel.DocumentCount);

            first.Activate();
            host.Panel().createDocument(Base64(Offer), "offer-7", "nl-NL", "docx", "Offer 7");
            Assert.Equal(2, word.Documents.Count);
            Assert.Same(offer, word.ActiveDocument);
            Assert.Equal(offer.FullName, offerPanel.FileName);
        }

        [Fact]
        public void ThePanelHandsBackItsDocumentWithoutTheEditMarksAndReplacesItsContent()
        {
            var host = WordDocuments.Start();
            var word = (Word.Application)host.Application;
            var offerPanel = CreateOffer(host);
            var offer = word.ActiveDocument;

            offerPanel.insertOoxml(Base64("<document><body>Dear customer</body></document>"), true);
            Assert.Equal("Dear customer\rOffer\r", offer.Range().Text);
            offerPanel.ExecuteMso("SelectAll");
            Assert.Contains("<body>Dear customer<p />Offer<p /></body>", offerPanel.getOoxml());
            var file = Encoding.UTF8.GetString(Convert.FromBase64String(offerPanel.getDocument()));
            Assert.Contains("<body>Dear customer<p />Offer<p /></body>", file);
            Assert.DoesNotContain("galvato.id", file);
            Assert.Equal("offer-7", offerPanel.getCustomProperty("galvato.id"));
            object editMode = host.Addin().OfficeAddin.DefaultDispatcher.GetCustomDocumentProperty("galvato.editmode");
            Assert.Equal(true, editMode);
            Assert.True(offerPanel.Saved);

            Assert.True(offerPanel.SetSavedState(false));
            Assert.False(offer.Saved);
            offerPanel.clearDocument();
            Assert.Equal("\r", offer.Range().Text);
            Modal.Answer(DialogResult.No, () => offerPanel.closeDocument());
            Assert.Equal(1, word.Documents.Count);
        }

        [Fact]
        public void PropertiesPartsAndVariablesAreThoseOfThePanesDocument()
        {
            var host = WordDocuments.Start();
            var word = (Word.Application)host.Application;
            var part = @"<customer xmlns=""urn:sample"">Acme</customer>";
            host.Open(@"<document>
  <customProperties><property name=""galvato.data"" type=""msoPropertyTypeString"">{7D1C0C1E-1111-4A5B-9C2D-000000000001}</property></customProperties>
  <variables><variable name=""Customer"">Acme</variable></variables>
  <customXml><part id=""{7D1C0C1E-1111-4A5B-9C2D-000000000001}"">" + System.Security.SecurityElement.Escape(part) + @"</part></customXml>
  <body>Contract</body></document>");
            var panel = host.Panel(word.ActiveWindow);

            Assert.Equal("Acme", panel.getDocumentVariable("Customer"));
            Assert.Contains("Acme</customer>", panel.getCustomXmlPartById("{7D1C0C1E-1111-4A5B-9C2D-000000000001}"));
            Assert.Equal(panel.getCustomXmlPartById("{7D1C0C1E-1111-4A5B-9C2D-000000000001}"), panel.getCustomXmlPartByName("galvato.data"));
            Assert.Equal(string.Empty, panel.getCustomXmlPartByName("galvato.missing"));
            panel.SetCustomProperty("Status", "Signed");
            Assert.Equal("Signed", panel.getCustomProperty("Status"));
            Assert.Null(host.Panel().getCustomProperty("Status"));
            Assert.Null(panel.getCustomProperty("galvato.missing"));
        }
    }
}
