using System;
using System.Diagnostics;
using System.Dynamic;
using Microsoft.Win32;
using Xunit;

namespace galvato.MicrosoftOfficeAddin.Tests
{
    /// <summary>
    /// The subscription refresh and what the side panel page does with the session and the server's
    /// objects, against the server stand-in, started anew for each test.
    /// </summary>
    public class ServerSessionTests : IDisposable
    {
        private readonly Process _server = ServerJobTests.StartServer();

        public void Dispose()
        {
            ServerJobTests.StopServer(_server);
        }

        [Fact]
        public void TheSubscriptionRefreshFindsNoHostAvailableAndLeavesTheAddinUnactivated()
        {
            AddinHost.Start("word", false);
            var names = new[] { "OfficeWordActive", "OfficeExcelActive", "OfficePowerPointActive", "OfficeOutlookActive" };
            using (var client = Registry.CurrentUser.OpenSubKey(AddinHost.ClientKey, true))
            {
                foreach (var name in names)
                {
                    client.DeleteValue(name, false);
                }

                // The stand-in's subscription has no host available, and no call of a test changes that.
                OfficeAddin.UpdateSubscriptionSetup();

                Assert.False(ServiceLayer.GetSubscriptionSetup().Available);
                Assert.All(names, name => Assert.Null(client.GetValue(name)));
            }
        }

        [Fact]
        public void ThePageSwitchesTheUserAndRereadsTheSidePanelSettingsOfTheNewSession()
        {
            var host = WordDocuments.Start();
            var panel = host.Panel();
            var module = host.Addin();
            var addin = module.OfficeAddin;
            var layer = addin.PresentationLayer;
            var token = layer.ServiceLayer.SessionToken;

            Assert.True(panel.ChangeUser());
            Assert.NotEqual(token, layer.ServiceLayer.SessionToken);
            var settings = panel.GetSidePanelSettings();
            Assert.True(settings.SidePanelAllowed);
            Assert.True(settings.SidePanelEnabled);
            Assert.False(settings.ShareRecordsAllowed);
            Assert.False(settings.SelectEmailRecordsAllowed);

            // Server.xml: the pane is available but not shown.
            module.OfficeAddinTaskPane.Visible = true;
            panel.UpdateSidePanelState();
            Assert.False(module.OfficeAddinTaskPane.Visible);

            Assert.True(panel.DisconnectUser());
            Assert.NotSame(layer, addin.PresentationLayer);
            Assert.NotEqual(layer.ServiceLayer.SessionToken, addin.PresentationLayer.ServiceLayer.SessionToken);
            Assert.True(addin.IsTaskPaneAvailable);
        }

        [Fact]
        public void ThePageRenamesAnObjectThroughTheRenameDialogAndDeletesIt()
        {
            var panel = WordDocuments.Start().Panel();
            Uri url = null;
            var renamed = false;
            WebPage.Answer(
                (dialog, page) =>
                {
                    url = dialog.Url();
                    dynamic answer = new ExpandoObject();
                    answer.Name = "Offer";
                    page.CloseWindow(answer);
                },
                () => renamed = panel.Rename(@"\Templates\Letter"));

            Assert.True(renamed);
            Assert.Contains("originalName=Letter", url.Query);
            Assert.False(panel.Delete(@"\Templates\Letter"));
            Assert.True(panel.Delete(@"\Templates\Offer"));
            Assert.False(panel.Delete(@"\Templates\Offer"));
        }
    }
}
