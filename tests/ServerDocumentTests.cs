/*
 * Runs the add-in's server jobs in Word and Outlook hosts: generating from a template, modifying a
 * generated document, running server objects from a ribbon button, the page and a shortcut,
 * sending to a destination and opening the data view. host.Execute returns an action's result with
 * the texts of the boxes it showed. Dialogs and web pages are answered through Modal.Answer or
 * WebPage.Answer, which also report what appeared. Results are read from Word's documents, the
 * add-in's meta information and the files the jobs write.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace galvato.MicrosoftOfficeAddin.Tests
{
    /// <summary>
    /// The toolbar's and the pages' jobs on documents and objects of the server, against the
    /// server stand-in: generating a document from the template window, viewing data, modifying a
    /// document it generated and running a server object.
    /// </summary>
    public class ServerDocumentTests : ServerTestBase
    {
        [Fact]
        public void ModifyingAGeneratedDocumentRunsItsServerObjectAgainWithItsInfoAndRestoresItsOptions()
        {
            var host = WordDocuments.Start("", @"<event id=""System.AfterModifyDocument"" executeaction=""messagebox:Modified""/>");
            var addin = host.Addin().OfficeAddin;
            // Generates the letter with Name set to Ann; the rest of the test modifies this
            // document.
            Assert.Null(addin.PresentationLayer.Execute(@"\Templates\Letter", "GenerateDocument", new { Name = "Ann" }));
            var document = ((Word.Application)host.Application).ActiveDocument;
            // Word's Protect takes its optional arguments by ref, so they need variables, and
            // Type.Missing passes no value for the password and the last two.
            object noReset = false, password = Type.Missing, missing = Type.Missing;
            document.Protect(Word.WdProtectionType.wdAllowOnlyFormFields, ref noReset, ref password, ref missing, ref missing);
            document.TrackRevisions = true;
            // Protection, revision tracking and a changed variable set up the state ModifyDocument
            // must handle: the variable is expected back as Ann, with protection and tracking as
            // they were.
            document.Variables["Name"].Value = "Bob";
            // The meta information is read before the modify and is expected to differ afterwards.
            var documentInfo = addin.DefaultDispatcher.ReadMetaInformation("eDbsDocumentInfo");

            var (result, shown) = host.Execute("System.ModifyDocument");

            Assert.True(result);
            Assert.Equal("Ann", document.Variables["Name"].Value);
            Assert.NotEqual(documentInfo, addin.DefaultDispatcher.ReadMetaInformation("eDbsDocumentInfo"));
            Assert.Equal(Word.WdProtectionType.wdAllowOnlyFormFields, document.ProtectionType);
            Assert.True(document.TrackRevisions);
            Assert.Contains("Modified", shown.Single());
        }

        [Fact]
        public void AServerObjectRunsFromItsRibbonButtonAndFromThePage()
        {
            var host = WordDocuments.Start(@"<ExecuteObject id=""Letter"" name=""\Templates\Letter""/>",
                @"<ribbon id=""Microsoft.Word.Document""><tab customid=""T""><group customid=""G""><button customid=""NewLetter"" executeaction=""Letter""/></group></tab></ribbon>");
            var word = (Word.Application)host.Application;
            var documents = word.Documents.Count;

            // The button click shows no box and adds one document that holds the letter text.
            Assert.Empty(Modal.Answer(DialogResult.OK, () => host.Buttons()["NewLetter"].Click()));
            Assert.Equal(documents + 1, word.Documents.Count);
            Assert.Contains("Kind regards", word.ActiveDocument.Range().Text);

            var layer = host.Addin().OfficeAddin.PresentationLayer;
            // The page path runs the same server object with JSON arguments, and the new document
            // carries the Name it gave.
            new WebDialogScriptLayer(layer, new WebDialogHost(layer, layer.AbsoluteUri("Web"), null)).ExecuteObject(@"\Templates\Letter", "GenerateDocument", @"{""Name"":""Ann""}");
            Assert.Equal(documents + 2, word.Documents.Count);
            Assert.Equal("Ann", word.ActiveDocument.Variables["Name"].Value);
        }

        [Fact]
        public void AServerObjectTheServerDoesNotKnowShowsTheServersMessage()
        {
            var host = WordDocuments.Start(@"<ExecuteObject id=""Unknown"" name=""\Templates\Unknown""/>",
                @"<ribbon id=""Microsoft.Word.Document""><tab customid=""T""><group customid=""G""><button customid=""Unknown"" executeaction=""Unknown""/></group></tab></ribbon>");
            var documents = ((Word.Application)host.Application).Documents.Count;

            Assert.Contains(@"There is no template '\Templates\Unknown'.", Modal.Answer(DialogResult.OK, () => host.Buttons()["Unknown"].Click()).Single());
            // Braces in the path come back unchanged in the server's message, and neither failure
            // opens a document.
            Assert.Contains(@"There is no template '\Templates\{Unknown}'.", Modal.Answer(DialogResult.OK, () => host.Addin().OfficeAddin.PresentationLayer.Execute(@"\Templates\{Unknown}")).Single());
            Assert.Equal(documents, ((Word.Application)host.Application).Documents.Count);
        }

        [Fact]
        public void DestinationSendSendsTheDocumentAndRunsTheActionOfTheServersAnswer()
        {
            // Unnamed gives a file name of c: with nothing after the prefix, and the test expects
            // its failure action to report that the name is missing.
            var host = WordDocuments.Start(@"<DestinationSend id=""Archive"" name=""Archive"" onsuccessaction=""messagebox:{DestinationSend.ApiResponse}"" onfailureaction=""messagebox:{DestinationSend.ErrorMessage}""/>
                <DestinationSend id=""Unnamed"" name=""Archive"" filename=""c:"" onfailureaction=""messagebox:{DestinationSend.ErrorMessage}""/>
                <ExecuteObject id=""Letter"" name=""\Templates\Letter""/>");
            // A letter is generated first so that there is a document to send.
            Assert.Empty(host.Execute("Letter").Shown);
            var name = ((Word.Application)host.Application).ActiveDocument.Name;
            var sent = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sent", name);
            // Removing an earlier copy makes the content check below prove that this send wrote
            // the file.
            File.Delete(sent);

            var (result, shown) = host.Execute("Archive");
            Assert.True(result);
            // The success box shows the server's response, which names the document's file.
            Assert.Contains(@"""fileName"": """ + name + @"""", shown.Single());
            Assert.Contains("Kind regards", File.ReadAllText(sent));
            Assert.Contains("A document and a file name are needed.", host.Execute("Unnamed").Shown.Single());
        }

        [Fact]
        public void TheDocumentBuilderShortcutOpensTheTemplateWindowAndGeneratesTheChosenTemplate()
        {
            var host = WordDocuments.Start();
            var word = (Word.Application)host.Application;
            var documents = word.Documents.Count;
            Uri url = null;

            Assert.Empty(WebPage.Answer(
                (dialog, page) =>
                {
                    url = dialog.Url();
                    page.CloseWindow(@"\Templates\Letter");
                },
                () => Assert.True(host.Module.HandleKey(Keys.Control | Keys.Shift | Keys.Alt | Keys.D))));

            Assert.Equal($"http://127.0.0.1:{AddinHost.ServerPort}/DocumentBuilder/Web/Index", url.GetLeftPart(UriPartial.Path));
            Assert.Contains("callback=void", url.Query);
            Assert.Equal(documents + 1, word.Documents.Count);
            Assert.Contains("Kind regards", word.ActiveDocument.Range().Text);
            // The generated document records the template path as eDbsPath.
            Assert.Equal(@"\Templates\Letter", host.Addin().OfficeAddin.DefaultDispatcher.ReadMetaInformation("eDbsPath"));
        }

        [Fact]
        public void ViewDataOpensTheDataViewAndThenUpdatesOutlooksSettingsFromTheServer()
        {
            var host = OutlookHost.Start();
            Uri url = null;
            var size = Size.Empty;

            Assert.Empty(WebPage.Answer(
                (dialog, page) =>
                {
                    url = dialog.Url();
                    size = dialog.Size;
                    page.CloseWindow();
                },
                () => Assert.True(host.Addin().OfficeAddin.DynamicToolbar.ExecuteActionValue("System.ViewData", true))));

            Assert.Equal($"http://127.0.0.1:{AddinHost.ServerPort}/DocumentBuilder/Web/Index", url.GetLeftPart(UriPartial.Path));
            Assert.Contains("callback=void&views=viewData", url.Query);
            // The data view is expected at 900 by 600, with views=viewData in its query.
            Assert.Equal(new Size(900, 600), size);
            // The queued update runs on a thread of its own and ends in the prompt to restart
            // Outlook for the options it set.
            var prompted = false;
            // Waits up to 100 tries of 100 ms, about ten seconds, pumping messages between sleeps
            // so the restart prompt can show; the callback marks it as seen and it is answered No.
            var restart = Modal.Answer(DialogResult.No, () =>
            {
                for (var tries = 0; tries < 100 && !prompted; tries++)
                {
                    Thread.Sleep(100);
                    Application.DoEvents();
                }
            }, form => prompted = true);
            Assert.Contains("require Outlook to be restarted", restart.Single());
            // The settings update is expected to have written the Company signature into Outlook's
            // signature folder.
            Assert.True(File.Exists(Path.Combine(OutlookHost.SignatureFolder, "Company.htm")));
        }
    }
}
