using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using AddinExpress.MSO;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace galvato.MicrosoftOfficeAddin.Tests
{
    /// <summary>
    /// The Word commands: fields and indexes, paste, lists, page orientation, content update,
    /// saving and content-type properties.
    /// </summary>
    public class WordCommandTests
    {
        private static string Body(Word.Document document)
        {
            return Regex.Match(document.WordOpenXML, "<body>.*</body>", RegexOptions.Singleline).Value;
        }

        [Fact]
        public void UpdateIndexesIsEnabledOnlyForADocumentWithIndexes()
        {
            var host = WordDocuments.Start(definition: @"
<ribbon id=""Microsoft.Word.Document""><tab customid=""Tab"" caption=""Tab""><group customid=""Group"" caption=""Group"">
  <button customid=""Indexes"" caption=""Indexes"" executeaction=""System.Word.UpdateIndexes""/>
</group></tab></ribbon>");
            var button = host.RibbonTabs.Single().Controls.OfType<ADXRibbonGroup>().Single().Controls.OfType<ADXRibbonButton>().Single();
            host.Open(@"<document><body>Contents<field code="" TOC \o "">old</field><p/>Text</body></document>");
            Assert.True(button.Enabled);
            host.Open(@"<document><body>Date <field code="" DATE "">1.1.2000</field></body></document>");
            Assert.False(button.Enabled);
        }

        [Fact]
        public void PasteAsPlainTextLeavesTheCopiedFormattingBehind()
        {
            var host = WordDocuments.Start();
            var document = host.Open(@"<document><body>Title<p style=""Heading 1""/>Body</body></document>");
            document.Select(0, 6);
            document.ActiveWindow.Selection.Range.Copy();
            document.Select(10, 10);

            Assert.True(host.Execute("System.Word.PasteAsPlainText").Result);
            Assert.StartsWith("Title\rBodyTitle", document.Range().Text);
            Assert.Single(Regex.Matches(Body(document), "Heading 1"));

            Clipboard.SetText("Outside Source");
            Assert.True(host.Execute("System.Word.PasteAsPlainText").Result);
            Assert.Contains("Outside Source", document.Range().Text);
        }

        [Fact]
        public void ToggleContinuePreviousListSwitchesBetweenContinuingAndRestarting()
        {
            var host = WordDocuments.Start();
            var document = host.Open(@"<document><body>one<p list=""L""/>two<p list=""L""/>Note<p/>three<p list=""L"" restart=""true""/></body></document>");
            document.Select(14, 14);
            var item = document.ActiveWindow.Selection.Range.ListFormat;
            Assert.Equal(1, item.ListValue);

            Assert.True(host.Execute("System.Word.ToggleContinuePreviousList").Result);
            Assert.Equal(3, document.ActiveWindow.Selection.Range.ListFormat.ListValue);
            Assert.True(host.Execute("System.Word.ToggleContinuePreviousList").Result);
            Assert.Equal(1, document.ActiveWindow.Selection.Range.ListFormat.ListValue);
        }

        private const string Rotate = @"<WordChangePageOrientation id=""Rotate"" allowfrom=""b:from"" allowto=""b:to"" adjustmargins=""false"" onlandscapeaction=""messagebox:Landscape""/>";

        private const string Appendix = @"<document><body>Letter<p/><bookmarkStart name=""from""/><bookmarkEnd name=""from""/>Appendix<p/>Table<bookmarkStart name=""to""/><bookmarkEnd name=""to""/><p/>End</body></document>";

        [Fact]
        public void ChangePageOrientationStartsALandscapeSectionAtTheCursor()
        {
            var host = WordDocuments.Start(Rotate);
            var document = host.Open(Appendix);
            document.Select(7, 7);

            var (result, shown) = host.Execute("Rotate");
            Assert.True(result);
            Assert.Contains("Landscape", shown.Single());
            Assert.Equal(2, document.Sections.Count);
            Assert.Equal(Word.WdOrientation.wdOrientPortrait, document.Sections[1].PageSetup.Orientation);
            Assert.Equal(Word.WdOrientation.wdOrientLandscape, document.Sections[2].PageSetup.Orientation);
            Assert.StartsWith("Letter\r", document.Sections[1].Range.Text);
            Assert.StartsWith("Appendix", document.Sections[2].Range.Text);
        }

        [Fact]
        public void ChangePageOrientationOutsideTheAllowedPartOnlyWarns()
        {
            var host = WordDocuments.Start(Rotate);
            var document = host.Open(Appendix);
            document.Select(2, 2);

            Assert.Contains("This feature is currently unavailable.", host.Execute("Rotate").Shown.First());
            Assert.Equal(1, document.Sections.Count);
        }

        [Fact]
        public void UpdateContentRunsTheDocumentsServerObject()
        {
            var host = WordDocuments.Start(@"<MessageBox id=""Updating"" text=""Updating""/>", @"<event id=""System.BeforeModifyDocument"" executeaction=""Updating""/>");
            var path = @"\Letters\" + Guid.NewGuid().ToString("N");
            var document = host.Open(WordDocuments.SystemDocument(path).Replace("<document>", @"<document trackRevisions=""true"">"));

            Assert.Contains(host.Execute("System.Word.UpdateContent").Shown, s => s.Contains("Updating"));
            Assert.Contains("Execute: " + path + " UpdateContent ", WordDocuments.Log());
            Assert.True(document.TrackRevisions);
        }

        [Fact]
        public void UpdateContentLeavesProtectedAndNonGeneratedDocumentsAlone()
        {
            var host = WordDocuments.Start(@"<MessageBox id=""Updating"" text=""Updating""/>", @"<event id=""System.BeforeModifyDocument"" executeaction=""Updating""/>");
            var path = @"\Letters\" + Guid.NewGuid().ToString("N");
            host.Open(WordDocuments.SystemDocument(path).Replace("<document>", @"<document protection=""wdAllowOnlyFormFields"" password=""secret"">"));
            var shown = host.Execute("System.Word.UpdateContent").Shown;
            Assert.Contains(shown, s => s.Contains("This feature is currently unavailable."));

            host.Open("<document><body>Letter</body></document>");
            shown.AddRange(host.Execute("System.Word.UpdateContent").Shown);
            Assert.DoesNotContain(shown, s => s.Contains("Updating"));
            Assert.DoesNotContain("Execute: " + path, WordDocuments.Log());
        }

        private const string Properties = @"<customProperties><property name=""Client"" type=""msoPropertyTypeString"">ACME</property><property name=""Project"" type=""msoPropertyTypeString"">Offer</property></customProperties>
  <contentTypeProperties><property name=""Client"">old</property><property name=""Project"">old</property></contentTypeProperties>";

        private static object ContentType(Word.Document document, string name)
        {
            return document.ContentTypeProperties[name].Value;
        }

        [Fact]
        public void SaveDocumentWritesTheDocumentToItsFile()
        {
            var host = WordDocuments.Start();
            var document = host.Open("<document><body>Letter</body></document>");
            document.Variables.Add("Client", "ACME");

            Assert.True(host.Execute("System.SaveDocument").Result);
            Assert.True(document.Saved);
            Assert.Contains(@"<variable name=""Client"">ACME</variable>", File.ReadAllText(document.FullName));
        }

        [Fact]
        public void UpdateContentTypePropertiesCopiesTheCustomProperties()
        {
            var host = WordDocuments.Start();
            var document = host.Open("<document>" + Properties + "<body>Letter</body></document>");

            Assert.True(host.Execute("System.UpdateContentTypeProperties").Result);
            Assert.Equal("ACME", ContentType(document, "Client"));
            Assert.Equal("Offer", ContentType(document, "Project"));
        }

        private const string SaveEvent = @"<event id=""DocumentBeforeSave"" executeaction=""System.Word.Event.DocumentBeforeSave.UpdateContentTypeProperties""/>";

        [Fact]
        public void SavingANewDocumentFillsItsContentTypePropertiesAndSavesItAgain()
        {
            var host = WordDocuments.Start(definition: SaveEvent);
            var word = (Word.ApplicationClass)host.Application;
            object template = Path.Combine(AddinHost.ToolbarFolder, Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText((string)template, "<document>" + Properties + "<body>Letter</body></document>");
            var document = word.Documents.Add(ref template);

            document.Save();
            Assert.Contains(word.Recorded, r => r.StartsWith("Save As dialog for " + document.Name));
            // The user names the file in the Save As dialog; then the posted actions run.
            var file = Path.Combine(AddinHost.ToolbarFolder, Guid.NewGuid().ToString("N") + ".xml");
            document.SaveAs2(file);
            Modal.Answer(DialogResult.OK, Application.DoEvents);

            Assert.Equal("ACME", ContentType(document, "Client"));
            Assert.True(document.Saved);
            Assert.Contains(@"<property name=""Client"" readOnly=""false"">ACME</property>", File.ReadAllText(file));
        }

        [Fact]
        public void SavingANamedDocumentLeavesItsContentTypePropertiesAsTheyAre()
        {
            var host = WordDocuments.Start(definition: SaveEvent);
            var document = host.Open("<document>" + Properties + "<body>Letter</body></document>");

            Assert.Empty(Modal.Answer(DialogResult.OK, () =>
            {
                document.Save();
                Application.DoEvents();
            }));
            Assert.Equal("old", ContentType(document, "Client"));
        }
    }
}
