using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace galvato.MicrosoftOfficeAddin.Tests
{
    /// <summary>
    /// What the side panel page asks of the client besides documents: the client's version,
    /// culture and theme, images from disk, cookies, stored results, the clipboard and toolbar
    /// actions.
    /// </summary>
    public class PanelUtilityTests
    {
        private static readonly string Image = Path.Combine(AddinHost.ToolbarFolder, "logo.png");

        static PanelUtilityTests()
        {
            using (var bitmap = new Bitmap(200, 100))
            {
                bitmap.Save(Image);
            }
        }

        /// <summary>
        /// Picks the file in the file dialog (the dialog of Mono's WinForms) as the user would.
        /// </summary>
        private static void ChooseFile(Form form, string fileName)
        {
            if (form.GetType().Name == "DialogForm")
            {
                form.Controls.OfType<ComboBox>().Where(c => c.GetType() == typeof(ComboBox)).OrderBy(c => c.Top).First().Text = fileName;
                form.Controls.OfType<Button>().Single(b => b.Text == "Open").PerformClick();
            }
        }

        [Fact]
        public void ThePageReadsTheClientVersionAndSwitchesTheClientsCulture()
        {
            var panel = WordDocuments.Start().Panel();
            var version = panel.GetClientVersionInformation();
            Assert.Equal("127.0.0.1", version.DefaultServer);
            Assert.Equal("1.0", version.DynamicToolbarVersion);
            Assert.Equal("Word 2016", version.OfficeApplication);
            Assert.Equal(OfficeAddinSystemInfo.GetClientInformationalVersion(false), version.ClientVersion);

            try
            {
                panel.UpdateClientCulture("de-DE");
                Assert.Contains(@"culture=""de-DE""", File.ReadAllText(Path.Combine(AddinHost.ToolbarFolder, "DynamicToolbar.xml")));
                Assert.Equal("Bild auswählen", Modal.Answer(DialogResult.Cancel, () => panel.BrowseImageFile()).Single().Split('\n')[0]);
            }
            finally
            {
                panel.UpdateClientCulture("en-US");
            }
        }

        [Fact]
        public void ThePageFollowsTheOfficeThemeUnlessTheDefinitionTurnsDarkModeOff()
        {
            const string Common = @"Software\Microsoft\Office\16.0\Common";
            RegistrySettings.SetValue(Registry.CurrentUser, Common, "UI Theme", 4);
            try
            {
                Assert.True(WordDocuments.Start().Panel().IsDarkModeActive());
                var host = AddinHost.Start("word", true, ToolbarHost.Definition("", "").Replace("<actions>", @"<options><option id=""System.DarkModeSupport"" value=""false""/></options><actions>"));
                Assert.False(host.Panel().IsDarkModeActive());
                host = AddinHost.Start("word", true, ToolbarHost.Definition("", "").Replace("<actions>", @"<options><option id=""System.DarkModeSupport"" value=""no""/></options><actions>"));
                Assert.True(host.Panel().IsDarkModeActive());
            }
            finally
            {
                RegistrySettings.DeleteValue(Registry.CurrentUser, Common, "UI Theme");
            }
        }

        [Fact]
        public void ThePageGetsTheChosenImageWithinItsSizeLimit()
        {
            var panel = WordDocuments.Start().Panel();
            string image = null;

            Modal.Answer(DialogResult.OK, () => image = panel.BrowseImageFile(), form => ChooseFile(form, Image));
            Assert.Equal(File.ReadAllBytes(Image), Convert.FromBase64String(image));

            var shown = Modal.Answer(DialogResult.OK, () => image = panel.BrowseImageFile(100), form => ChooseFile(form, Image));
            Assert.Null(image);
            Assert.Contains("File size cannot exceed 100 bytes.", shown.Last());
        }

        [Fact]
        public void AnImageSmallerThanItsCropIsTakenAfterAWarningFromTheCropWindow()
        {
            var panel = WordDocuments.Start().Panel();
            string image = null;

            var shown = Modal.Answer(DialogResult.OK, () => image = panel.BrowseImageFile(0, 400, 400), form => ChooseFile(form, Image));
            Assert.Contains("The selected image does not meet the requirements of 400 x 400 pixels.", shown[1]);
            using (var cropped = new Bitmap(new MemoryStream(Convert.FromBase64String(image))))
            {
                Assert.Equal(new Size(400, 400), cropped.Size);
            }
        }

        [Fact]
        public void ThePageKeepsCookiesAndItsResultAndUsesTheClipboard()
        {
            var host = WordDocuments.Start();
            var panel = host.Panel();

            panel.RegistryCookies.Write("LastLibrary", "Images");
            Assert.Equal("Images", Registry.CurrentUser.OpenSubKey(AddinHost.ClientKey + @"\Cookies").GetValue("LastLibrary"));
            Assert.Equal("Images", panel.RegistryCookies.Read("LastLibrary"));
            panel.RegistryCookies.Remove("LastLibrary");
            Assert.Equal("none", panel.RegistryCookies.Read("LastLibrary", "none"));

            panel.CustomHandler(Convert.ToBase64String(new byte[] { 1, 2, 3 }), "image/png", "StoreResult");
            panel.CustomHandler(Convert.ToBase64String(new byte[] { 4 }), "image/png", "Other");
            Assert.Equal("image/png", host.Addin().OfficeAddin.StoredLibraryResult.ContentType);
            Assert.Equal(new byte[] { 1, 2, 3 }, host.Addin().OfficeAddin.StoredLibraryResult.Data);

            Clipboard.SetText("Dear customer");
            Assert.Equal(Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("Dear customer")), panel.getClipboardAsBase64("Text"));
            Assert.True(panel.setClipboard("Library Item", new byte[] { 5, 6 }));
            Assert.Equal(new byte[] { 5, 6 }, panel.getClipboard("Library Item"));
        }

        [Fact]
        public void ThePageRunsAToolbarAction()
        {
            var panel = WordDocuments.Start(@"<MessageBox id=""Hello"" text=""Hello from the page""/>").Panel();
            var result = false;

            var shown = Modal.Answer(DialogResult.OK, () => result = panel.ExecuteAction("Hello", false));
            Assert.True(result);
            Assert.Contains("Hello from the page", shown.Single());
        }
    }
}
