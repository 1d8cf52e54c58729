using System;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace galvato.MicrosoftOfficeAddin.Tests
{
    /// <summary>
    /// The toolbar's and the pages' jobs on documents and objects of the server, against the
    /// server stand-in: modifying a document it generated and running a server object.
    /// </summary>
    public class ServerDocumentTests : IDisposable
    {
        private readonly Process _server = ServerJobTests.StartServer();

        public void Dispose()
        {
            ServerJobTests.StopServer(_server);
        }

        [Fact]
        public void ModifyingAGeneratedDocumentRunsItsServerObjectAgainWithItsInfoAndRestoresItsOptions()
        {
            var host = WordDocuments.Start("", @"<event id=""System.AfterModifyDocument"" executeaction=""messagebox:Modified""/>");
            var addin = host.Addin().OfficeAddin;
            Assert.Null(addin.PresentationLayer.Execute(@"\Templates\Letter", "GenerateDocument", new { Name = "Ann" }));
            var document = ((Word.Application)host.Application).ActiveDocument;
            object noReset = false, password = Type.Missing, missing = Type.Missing;
            document.Protect(Word.WdProtectionType.wdAllowOnlyFormFields, ref noReset, ref password, ref missing, ref missing);
            document.TrackRevisions = true;
            document.Variables["Name"].Value = "Bob";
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

            Assert.Empty(Modal.Answer(DialogResult.OK, () => host.Buttons()["NewLetter"].Click()));
            Assert.Equal(documents + 1, word.Documents.Count);
            Assert.Contains("Kind regards", word.ActiveDocument.Range().Text);

            var layer = host.Addin().OfficeAddin.PresentationLayer;
            new WebDialogScriptLayer(layer, new WebDialogHost(layer, layer.AbsoluteUri("Web"), null)).ExecuteObject(@"\Templates\Letter", "GenerateDocument", @"{""Name"":""Ann""}");
            Assert.Equal(documents + 2, word.Documents.Count);
            Assert.Equal("Ann", word.ActiveDocument.Variables["Name"].Value);
        }
    }
}
