using System;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using UIActionType = galvato.MicrosoftOfficeAddin.DocumentBuilderApi.UIActionType;
using galvato.MicrosoftOfficeAddin.DynamicToolbar;
using Microsoft.Win32;
using Xunit;

namespace galvato.MicrosoftOfficeAddin.Tests
{
    /// <summary>
    /// The web dialogs: the server page each opens for the session, its size, and the protocol its
    /// page speaks through window.external.
    /// </summary>
    public class WebDialogTests
    {
        /// <summary>
        /// Starts Word behind the check; its presentation layer is made at the first use, which
        /// finds the server away.
        /// </summary>
        private static PresentationLayer Start()
        {
            var officeAddin = WordDocuments.Start().Addin().OfficeAddin;
            PresentationLayer presentationLayer = null;
            Modal.Answer(DialogResult.OK, () => presentationLayer = officeAddin.PresentationLayer);
            return presentationLayer;
        }

        [Fact]
        public void ADialogOpensTheServerPageOfTheSessionInItsSavedSizeAndReturnsWhatThePageClosesItWith()
        {
            var presentationLayer = Start();
            // As a sign-in leaves it.
            presentationLayer.ServiceLayer.SessionToken = "session-1";
            using (var saved = Registry.CurrentUser.CreateSubKey(AddinHost.ClientKey + @"\Dialogs\Library"))
            {
                saved.SetValue("Width", 700);
                saved.SetValue("Height", 500);
            }

            string caption = null;
            var border = FormBorderStyle.None;
            var size = Size.Empty;
            Uri url = null;
            object result = null;
            WebPage.Answer(
                (dialog, page) =>
                {
                    caption = dialog.Text;
                    border = dialog.FormBorderStyle;
                    size = dialog.Size;
                    url = dialog.Url();
                    page.CloseWindow("chosen");
                },
                () => result = presentationLayer.ShowDialog(new ShowDialogOptions("/Office/Images?multiSelect=false") { Caption = "Library", Name = "Library", Width = 900, Height = 600, AllowResize = true }));

            Assert.Equal("chosen", result);
            Assert.Equal("Library", caption);
            Assert.Equal(FormBorderStyle.Sizable, border);
            Assert.Equal(new Size(700, 500), size);
            Assert.Equal($"http://127.0.0.1:{AddinHost.ServerPort}/Office/Images", url.GetLeftPart(UriPartial.Path));
            Assert.Contains("multiSelect=false", url.Query);
            Assert.Contains("SessionToken=session-1", url.Query);
            Assert.Contains("applicationKind=Word2016", url.Query);
            Assert.Contains("clientVersion=" + OfficeAddinSystemInfo.ClientVersion, url.Query);
            Assert.DoesNotContain("realm=", url.Query);
        }

        [Fact]
        public void TheAddressTurnsSingleSignOnOffAndNamesTheSubscriptionOnlyWhenTheSettingsSaySo()
        {
            var presentationLayer = Start();
            Func<string, Uri> address = url =>
            {
                using (var dialog = presentationLayer.CreateDialog(new ShowDialogOptions(url)))
                {
                    return dialog.Url();
                }
            };
            try
            {
                RegistrySettings.SetValue(Registry.CurrentUser, AddinHost.ClientKey, "SingleSignOn", false);
                RegistrySettings.SetValue(Registry.CurrentUser, AddinHost.ClientKey, "Subscription", "acme", RegistryValueKind.String);
                var query = address("/DocumentBuilder/Web/Index").Query;
                Assert.Contains("realm=disable-sso", query);
                Assert.Contains("subscription=acme", query);

                RegistrySettings.SetValue(Registry.CurrentUser, AddinHost.ClientKey, "BetaClient", true);
                Assert.DoesNotContain("realm=", address("/DocumentBuilder/Web/Index").Query);
                Assert.Equal(new Uri("https://example.org/help?a=1"), address("https://example.org/help?a=1"));
            }
            finally
            {
                foreach (var name in new[] { "SingleSignOn", "Subscription", "BetaClient" })
                {
                    RegistrySettings.DeleteValue(Registry.CurrentUser, AddinHost.ClientKey, name);
                }
                // The add-in keeps a subscription once read; the other tests run without one.
                typeof(OfficeAddinSettings).GetField("_subscription", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            }
        }

        [Fact]
        public void ThePageSizesItsWindowAndItsCloseHandlerKeepsItOpenUntilItAgrees()
        {
            var presentationLayer = Start();
            var window = new PageWindow { KeepOpen = true };
            string caption = null;
            var clientSize = Size.Empty;
            var keptOpen = false;
            object result = null;
            WebPage.Answer(
                (dialog, page) =>
                {
                    page.SetWindowSite(window);
                    page.UpdateWindow("Choose a template", 300, 200);
                    caption = dialog.Text;
                    clientSize = dialog.ClientSize;
                    page.CloseWindow("letter");
                    keptOpen = dialog.Visible;
                    window.KeepOpen = false;
                    page.CloseWindow();
                },
                () => result = presentationLayer.ShowDialog("/DocumentBuilder/Web/Index", "galvato", 640, 480));

            Assert.Equal("Choose a template", caption);
            Assert.Equal(new Size(300, 200), clientSize);
            Assert.True(keptOpen);
            Assert.Equal(2, window.Closes);
            Assert.Equal("letter", result);
        }

        [Fact]
        public void ThePageAsksTheUserAndOpensFurtherWindowsInItsSession()
        {
            var presentationLayer = Start();
            var dialogId = Guid.NewGuid();
            string confirmed = null;
            Uri remote = null, preview = null;
            var remoteSize = Size.Empty;
            string previewCaption = null;
            var shown = WebPage.Answer(
                (dialog, page) =>
                {
                    if (dialog.Url().AbsolutePath == "/DocumentBuilder/Web/Index")
                    {
                        page.SessionToken = "session-2";
                        confirmed = page.HandleUiRemoteDialog((int)UIActionType.ConfirmBox, "Replace the letter?");
                        page.HandleUiRemoteDialog((int)UIActionType.MessageBox, "The letter was replaced.");
                        page.HandleUiRemoteDialog((int)UIActionType.Dialog, dialogId.ToString());
                        page.OpenWindow("/DocumentBuilder/Web/Preview", "Preview", 400, 300);
                    }
                    else if (dialog.Url().AbsolutePath == "/DocumentBuilder/Web/RemoteDialog")
                    {
                        remote = dialog.Url();
                        remoteSize = dialog.Size;
                    }
                    else
                    {
                        preview = dialog.Url();
                        previewCaption = dialog.Text;
                    }
                    page.CloseWindow();
                },
                () => presentationLayer.ShowDialog("/DocumentBuilder/Web/Index", "galvato", 640, 480),
                DialogResult.Yes);

            Assert.Equal("true", confirmed);
            Assert.Contains("Replace the letter?", shown[0]);
            Assert.Contains("The letter was replaced.", shown[1]);
            Assert.Equal("session-2", presentationLayer.ServiceLayer.SessionToken);
            Assert.Contains("dialogId=" + dialogId.ToString("n"), remote.Query);
            Assert.Contains("transactionId=" + PresentationLayer.TransactionId.ToString("n"), remote.Query);
            Assert.Contains("SessionToken=session-2", remote.Query);
            Assert.Equal(new Size(660, 480), remoteSize);
            Assert.Equal("Preview", previewCaption);
            Assert.Contains("SessionToken=session-2", preview.Query);
        }

        [Fact]
        public void ALostConnectionOnThePageSignsInAgainAndSaysSoWhenTheServerIsAway()
        {
            var presentationLayer = Start();
            var shown = WebPage.Answer(
                (dialog, page) =>
                {
                    page.TriggerConnectionError();
                    page.CloseWindow();
                },
                () => presentationLayer.ShowDialog("/DocumentBuilder/Web/Index", "galvato", 640, 480));

            Assert.Contains("A connection with the server could not be established.", shown[0]);
            Assert.False(presentationLayer.IsValid);
        }

        /// <summary>
        /// The page's window object as the script layer sees it (through IReflect): its Close
        /// handler may keep the dialog open.
        /// </summary>
        private class PageWindow : IReflect
        {
            public bool KeepOpen { get; set; }

            public int Closes { get; private set; }

            public Type UnderlyingSystemType => GetType();

            public void Close(WebDialogScriptLayer.CloseEventArgs e)
            {
                Closes++;
                e.Cancel = KeepOpen;
            }

            public MethodInfo GetMethod(string name, BindingFlags bindingAttr) => GetType().GetMethod(name);

            public MethodInfo GetMethod(string name, BindingFlags bindingAttr, Binder binder, Type[] types, ParameterModifier[] modifiers) => GetType().GetMethod(name);

            public MethodInfo[] GetMethods(BindingFlags bindingAttr) => GetType().GetMethods();

            public FieldInfo GetField(string name, BindingFlags bindingAttr) => null;

            public FieldInfo[] GetFields(BindingFlags bindingAttr) => new FieldInfo[0];

            public PropertyInfo GetProperty(string name, BindingFlags bindingAttr) => null;

            public PropertyInfo GetProperty(string name, BindingFlags bindingAttr, Binder binder, Type returnType, Type[] types, ParameterModifier[] modifiers) => null;

            public PropertyInfo[] GetProperties(BindingFlags bindingAttr) => new PropertyInfo[0];

            public MemberInfo[] GetMember(string name, BindingFlags bindingAttr) => GetType().GetMember(name);

            public MemberInfo[] GetMembers(BindingFlags bindingAttr) => GetType().GetMembers();

            public object InvokeMember(string name, BindingFlags invokeAttr, Binder binder, object target, object[] args, ParameterModifier[] modifiers, CultureInfo culture, string[] namedParameters) => null;
        }
    }
}
