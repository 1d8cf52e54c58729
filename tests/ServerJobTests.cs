using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvaTo.Encryption;
using Microsoft.Win32;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace galvato.MicrosoftOfficeAddin.Tests
{
    /// <summary>
    /// The jobs that go through the server, against the server stand-in.
    /// </summary>
    public class ServerJobTests : ServerTestBase
    {
        private static readonly string DataFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");

        [Fact]
        public void SignInIsSilentAndThenWithTheCertificateTheServerWasGiven()
        {
            var addin = AddinHost.Start("word", false).Addin().OfficeAddin;
            // A layer of its own on the default server keeps its session apart from the add-in's.
            var layer = new PresentationLayer(new ServiceLayer(OfficeAddinSettings.SettingDefaultServer), addin);
            Assert.True(layer.Authenticate(addin.ApplicationKind, false, true));
            var silentToken = layer.ServiceLayer.SessionToken;
            Assert.False(string.IsNullOrEmpty(silentToken));

            // As after a sign-in in the logon dialog: a certificate for the user, registered and kept.
            var certificates = new CertificateManager();
            var certificate = certificates.IssueCertificate(OfficeAddinSettings.SettingDefaultUserName);
            Assert.True(layer.ServiceLayer.Certify(certificate.Id, certificate.AsXml));
            // The file name carries the server's host and port joined by $.
            var certificateFile = Path.Combine(OfficeAddinSettings.FolderCertificates, $"127.0.0.1${AddinHost.ServerPort}.xml");
            certificates.SaveToFile(certificateFile, false);

            var client = Registry.CurrentUser.OpenSubKey(AddinHost.ClientKey, true);
            // With SingleSignOn off, the second sign-in has to use the certificate. The finally
            // block restores the key and file for the other tests.
            client.SetValue("SingleSignOn", 0);
            try
            {
                Assert.True(layer.Authenticate(addin.ApplicationKind, false, true));
            }
            finally
            {
                client.DeleteValue("SingleSignOn");
                File.Delete(certificateFile);
            }

            Assert.NotEqual(silentToken, layer.ServiceLayer.SessionToken);
            Assert.True(layer.ServiceLayer.GetUserClientSettings().SidePanelAllowed);
        }

        [Fact]
        public void TheToolbarDefinitionIsDownloadedWithItsFilesAndThenKnownToBeCurrent()
        {
            var addin = AddinHost.Start("word", false).Addin().OfficeAddin;
            // A file the project doesn't list must be removed by the update.
            var obsolete = Path.Combine(AddinHost.ToolbarFolder, "Obsolete_32.png");
            File.WriteAllText(obsolete, "an image the project no longer has");

            // The first download is a major update. Asking again finds the definition current.
            Assert.Equal(DynamicToolbarUpdateResult.MajorUpdateApplied, addin.DynamicToolbar.UpdateDefinition(false));

            var definition = XDocument.Load(Path.Combine(AddinHost.ToolbarFolder, "DynamicToolbar.xml")).Root;
            Assert.Equal("Sample", (string)definition.Element("config").Attribute("projectname"));
            Assert.Equal(new[] { "Word", "PowerPoint", "Excel", "Outlook" }, definition.Elements("application").Select(a => (string)a.Attribute("target")));
            Assert.Equal(File.ReadAllBytes(Path.Combine(DataFolder, "DynamicToolbar", "Images", "Letter_32.png")), File.ReadAllBytes(Path.Combine(AddinHost.ToolbarFolder, "Letter_32.png")));
            Assert.False(File.Exists(obsolete));

            Assert.Equal(DynamicToolbarUpdateResult.NoUpdateAvailable, addin.DynamicToolbar.UpdateDefinition(false));
        }

        [Fact]
        public void AGenerateTransactionEndsInANewDocumentFromTheTemplateWithTheVariables()
        {
            var host = AddinHost.Start("word", false);
            var addin = host.Addin().OfficeAddin;
            var word = (Word.Application)host.Application;
            var documents = word.Documents.Count;

            Assert.Null(addin.PresentationLayer.Execute(@"\Templates\Letter", "GenerateDocument", new { Name = "Ann" }));

            Assert.Equal(documents + 1, word.Documents.Count);
            Assert.Contains("Kind regards", word.ActiveDocument.Range().Text);
            // The work document is set before its variables are read.
            addin.WordDispatcher.SetWorkDocument();
            Assert.Equal("Ann", addin.WordDispatcher.GetVariableValue("Name"));
            Assert.Equal(@"\Templates\Letter", addin.DefaultDispatcher.ReadMetaInformation("eDbsPath"));
            Assert.Contains("<Name>Ann</Name>", addin.DefaultDispatcher.ReadMetaInformation("eDbsDocumentInfo"));
        }

        [Fact]
        public void ACallWithASessionTheServerNoLongerKnowsSignsInOnceMoreAndSucceeds()
        {
            var host = AddinHost.Start("word", false);
            var layer = host.Addin().OfficeAddin.PresentationLayer;
            var token = layer.ServiceLayer.SessionToken;
            var documents = ((Word.Application)host.Application).Documents.Count;

            // A restarted server knows no sessions.
            StopServer(Server);
            Server = StartServer();
            Assert.Null(layer.Execute(@"\DefaultDocument", null, null, true));

            Assert.NotEqual(token, layer.ServiceLayer.SessionToken);
            Assert.Equal(documents + 1, ((Word.Application)host.Application).Documents.Count);
        }
    }
}
