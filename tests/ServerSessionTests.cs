using System;
using System.Dynamic;
using System.IO;
using System.Net;
using System.Reflection;
using Microsoft.Win32;
using Newtonsoft.Json;
using Xunit;

namespace galvato.MicrosoftOfficeAddin.Tests
{
    /// <summary>
    /// The subscription refresh and what the side panel page does with the session and the server's
    /// objects, against the server stand-in, started anew for each test.
    /// </summary>
    public class ServerSessionTests : ServerTestBase
    {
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

        [Fact]
        public void WithoutSingleSignOnTheLoginDialogSignsInAndTheCertificateItLeavesSignsInWithoutUi()
        {
            var addin = AddinHost.Start("word", false).Addin().OfficeAddin;
            var layer = new PresentationLayer(new ServiceLayer(OfficeAddinSettings.SettingDefaultServer), addin);
            var certificateFile = Path.Combine(OfficeAddinSettings.FolderCertificates, $"127.0.0.1${AddinHost.ServerPort}.xml");
            var client = Registry.CurrentUser.OpenSubKey(AddinHost.ClientKey, true);
            client.SetValue("SingleSignOn", 0);
            try
            {
                Uri url = null;
                string caption = null;
                var signedIn = false;
                var shown = WebPage.Answer(
                    (dialog, page) =>
                    {
                        url = dialog.Url();
                        caption = dialog.Text;
                        // The login page signs the user in on the server and hands back its answer.
                        var json = new WebClient().DownloadString(url + "&format=json");
                        page.CloseWindow(JsonConvert.DeserializeObject<LoginResult>(json));
                    },
                    () => signedIn = layer.Authenticate(addin.ApplicationKind, true, true));

                Assert.Empty(shown);
                Assert.True(signedIn);
                Assert.Equal("/DocumentBuilder/Web/Logon", url.AbsolutePath);
                Assert.Contains("realm=disable-sso", url.Query);
                Assert.Equal("Login", caption); // no subscription is set here
                var token = layer.ServiceLayer.SessionToken;
                Assert.True(layer.ServiceLayer.GetUserClientSettings().SidePanelAllowed);
                Assert.True(File.Exists(certificateFile));

                Assert.True(layer.Authenticate(addin.ApplicationKind, false, true));
                Assert.NotEqual(token, layer.ServiceLayer.SessionToken);
            }
            finally
            {
                client.DeleteValue("SingleSignOn");
                File.Delete(certificateFile);
            }
        }

        /// <summary>
        /// The login page's answer as the add-in reads a script object: through IReflect.
        /// </summary>
        private class LoginResult : IReflect
        {
            public string Token { get; set; }

            public string Username { get; set; }

            public Type UnderlyingSystemType => GetType();

            public PropertyInfo GetProperty(string name, BindingFlags bindingAttr) => GetType().GetProperty(name);

            public PropertyInfo GetProperty(string name, BindingFlags bindingAttr, Binder binder, Type returnType, Type[] types, ParameterModifier[] modifiers) => GetType().GetProperty(name);

            public PropertyInfo[] GetProperties(BindingFlags bindingAttr) => GetType().GetProperties();

            public MethodInfo GetMethod(string name, BindingFlags bindingAttr) => null;

            public MethodInfo GetMethod(string name, BindingFlags bindingAttr, Binder binder, Type[] types, ParameterModifier[] modifiers) => null;

            public MethodInfo[] GetMethods(BindingFlags bindingAttr) => new MethodInfo[0];

            public FieldInfo GetField(string name, BindingFlags bindingAttr) => null;

            public FieldInfo[] GetFields(BindingFlags bindingAttr) => new FieldInfo[0];

            public MemberInfo[] GetMember(string name, BindingFlags bindingAttr) => GetType().GetMember(name);

            public MemberInfo[] GetMembers(BindingFlags bindingAttr) => GetType().GetMembers();

            public object InvokeMember(string name, BindingFlags invokeAttr, Binder binder, object target, object[] args, ParameterModifier[] modifiers, System.Globalization.CultureInfo culture, string[] namedParameters) => null;
        }
    }
}
