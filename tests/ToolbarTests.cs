using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AddinExpress.MSO;
using galvato.MicrosoftOfficeAddin.DynamicToolbar;
using Microsoft.Win32;
using OfficeHost;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace galvato.MicrosoftOfficeAddin.Tests
{
    /// <summary>
    /// Starts Word behind the check with a toolbar definition written for a test.
    /// </summary>
    internal static class ToolbarHost
    {
        /// <summary>
        /// A Word toolbar definition with the given actions, the given content of its definition
        /// and the given attributes of its root and config elements.
        /// </summary>
        internal static string Definition(string actions, string definition, string root = "", string config = @"culture=""auto""")
        {
            return $@"<?xml version=""1.0"" encoding=""utf-8""?>
<dynamictoolbar {root}>
  <config projectname=""Sample"" majorversion=""1"" minorversion=""0"" hash=""0"" {config}><files/></config>
  <actions>{actions}</actions>
  <application target=""Word""><definition>{definition}</definition></application>
</dynamictoolbar>";
        }

        /// <summary>
        /// Starts Word behind the check with the definition; returns the messages its start showed.
        /// </summary>
        internal static Host Start(string definition, out string[] shown)
        {
            Host host = null;
            shown = Modal.Answer(DialogResult.OK, () => host = AddinHost.Start("word", true, definition)).ToArray();
            return host;
        }

        internal static DynamicToolbarClient Toolbar(this Host host)
        {
            return host.Addin().OfficeAddin.DynamicToolbar;
        }

        internal static T Control<T>(this Host host, string id)
            where T : class
        {
            return host.Addin().GetContainer().Components.OfType<IADXRibbonComponent>().SingleOrDefault(c => c.Id == id) as T;
        }
    }

    /// <summary>
    /// The dynamic toolbar of a Word definition: the rules of its action values, the caching of
    /// their results, the ribbon controls, commands and shortcuts it builds, and the template
    /// add-ins it loads.
    /// </summary>
    public class ToolbarTests
    {
        [Fact]
        public void ActionValuesInvertAndUseShorthandsAndUnknownOnesAreReported()
        {
            var host = ToolbarHost.Start(ToolbarHost.Definition(
                @"<MessageBox id=""Hello"" text=""Hello""/>",
                @"<ribbon id=""Microsoft.Word.Document""><tab customid=""T""><group customid=""G"">
                    <button customid=""Short"" executeaction=""messagebox:Hi there""/>
                    <button customid=""Lost"" executeaction=""Hello"" visibleaction=""Missing""/>
                    <button customid=""Odd"" executeaction=""nonsense:x""/>
                  </group></tab></ribbon>"), out var shown);

            Assert.Equal(2, shown.Length);
            Assert.Contains("nonsense:x", shown[0]);
            Assert.Contains("- Missing", shown[1]);
            Assert.True(host.Toolbar().ExecuteActionValue("!System.Dummy.False"));
            Assert.False(host.Toolbar().ExecuteActionValue("!System.Dummy.True"));
            Assert.Contains("Hi there", Modal.Answer(DialogResult.OK, () => host.Control<ADXRibbonButton>("Short").Click()).Single());

            var unknown = false;
            Assert.Contains("'Nope'", Modal.Answer(DialogResult.OK, () => unknown = host.Toolbar().ExecuteActionValue("Nope")).Single());
            Assert.False(unknown);
        }

        [Fact]
        public void ExecuteOnlyActionsAreRefusedAsStateActions()
        {
            var host = ToolbarHost.Start(ToolbarHost.Definition(
                @"<AddinVersionDependent id=""Newer"" action=""System.Dummy.False""/>",
                @"<ribbon id=""Microsoft.Word.Document""><tab customid=""T""><group customid=""G"">
                    <button customid=""B"" executeaction=""System.Dummy.True"" enabledaction=""Newer"" visibleaction=""System.DynamicToolbar.UpdateControls""/>
                  </group></tab></ribbon>"), out var shown);

            Assert.Equal(2, shown.Length);
            Assert.Contains("Newer", shown[0]);
            Assert.Contains("EnabledAction", shown[0]);
            Assert.Contains("VisibleAction", shown[1]);
            host.Toolbar().UpdateState(true);
            Assert.True(host.Control<ADXRibbonButton>("B").Enabled);
        }

        [Fact]
        public void ActionResultsAreCachedPerRunAndPerDocumentAsTheirCacheLevelSays()
        {
            var host = ToolbarHost.Start(ToolbarHost.Definition(
                @"<RunMacro id=""Never"" name=""Never"" cachelevel=""None""/>
                  <RunMacro id=""Once"" name=""Once"" cachelevel=""Run""/>
                  <RunMacro id=""Kept"" name=""Kept"" cachelevel=""Document""/>",
                @"<ribbon id=""Microsoft.Word.Document""><tab customid=""T""><group customid=""G"">
                    <button customid=""A"" executeaction=""System.Dummy.True"" enabledaction=""Never"" pressedaction=""Once"" visibleaction=""Kept""/>
                    <button customid=""B"" executeaction=""System.Dummy.True"" enabledaction=""Never"" pressedaction=""Once"" visibleaction=""Kept""/>
                  </group></tab></ribbon>"), out _);
            var recorded = ((Word.ApplicationClass)host.Application).Recorded;

            recorded.Clear();
            host.Toolbar().UpdateState(false);
            host.Toolbar().UpdateState(false);
            Assert.Equal(new[] { "Run Never(True)", "Run Once(True)", "Run Never(True)", "Run Never(True)", "Run Once(True)", "Run Never(True)" }, recorded);

            recorded.Clear();
            host.Toolbar().UpdateState(true);
            Assert.Equal("Run Kept(True)", recorded.First());
            Assert.Single(recorded, "Run Kept(True)");
        }

        [Fact]
        public void TheRibbonControlsTakeTheirCaptionsInTheToolbarsCultureTheirImagesAndStates()
        {
            var culture = CultureInfo.CurrentUICulture;
            try
            {
                var host = ToolbarHost.Start(ToolbarHost.Definition(
                    "",
                    @"<ribbon id=""Microsoft.Word.Document"">
                        <tab customid=""T"" caption=""Tab"" keytip=""Y"" insertafter=""TabHome""><caption xml:lang=""de-CH"">Reiter CH</caption><caption xml:lang=""de-DE"">Reiter</caption>
                          <group customid=""G"" caption=""Group""><caption xml:lang=""de"">Gruppe</caption>
                            <button customid=""Toggle"" caption=""Toggle"" size=""large"" togglebutton=""true"" pressedaction=""System.Dummy.True"" executeaction=""System.Dummy.True"" image=""Bold"" screentip=""Tip""><screentip xml:lang=""de-DE"">Hinweis</screentip></button>
                            <button customid=""Hidden"" caption=""Hidden"" executeaction=""System.Dummy.True"" visibleaction=""System.Dummy.False""/>
                            <separator/>
                            <menu customid=""M"" caption=""Menu"" itemsize=""Large"" title=""Title"" executeaction=""System.TaskPane.Toggle"">
                              <button customid=""Inner"" caption=""Inner"" executeaction=""System.Dummy.True""/>
                              <menuseparator caption=""More""><caption xml:lang=""de-DE"">Mehr</caption></menuseparator>
                            </menu>
                            <dialogboxlauncher executeaction=""messagebox:Launched"" screentip=""Launch""/>
                          </group>
                        </tab>
                        <tab customid=""Before"" caption=""Before"" insertbefore=""T""/>
                      </ribbon>",
                    config: @"culture=""de-DE"""), out _);
                host.Toolbar().UpdateState(true);

                Assert.Equal("T", host.Control<ADXRibbonTab>("Before").InsertBeforeId);
                var tab = host.Control<ADXRibbonTab>("T");
                Assert.Equal(("Reiter", "Y", "TabHome"), (tab.Caption, tab.KeyTip, tab.InsertAfterIdMso));
                var group = (ADXRibbonGroup)tab.Controls.Single();
                Assert.Equal("Gruppe", group.Caption);
                Assert.NotNull(group.Glyph);
                Assert.Equal(new[] { "Toggle", "Hidden", "G_Separator", "M", "G_DialogBox" }, group.Controls.Select(c => c.Id));

                var toggle = host.Control<ADXRibbonButton>("Toggle");
                Assert.Equal(("Hinweis", ADXRibbonXControlSize.Large, "Bold", false, true), (toggle.ScreenTip, toggle.Size, toggle.ImageMso, toggle.ShowCaption, toggle.Pressed));
                Assert.False(host.Control<ADXRibbonButton>("Hidden").Visible);
                var menu = host.Control<ADXRibbonMenu>("M");
                Assert.Equal(("Menu", ADXRibbonXItemSize.Large, "Title"), (menu.Caption, menu.ItemSize, menu.Title));
                Assert.NotNull(menu.Glyph);
                Assert.Equal(new[] { "Inner", "Mehr" }, menu.Controls.Select(c => c.Id == "Inner" ? c.Id : ((ADXRibbonMenuSeparator)c).Caption));

                var launcher = host.Control<ADXRibbonDialogBoxLauncher>("G_DialogBox");
                Assert.Equal("Launch", launcher.ScreenTip);
                Assert.Contains("Launched", Modal.Answer(DialogResult.OK, launcher.Click).Single());
            }
            finally
            {
                CultureInfo.DefaultThreadCurrentUICulture = null;
                Thread.CurrentThread.CurrentUICulture = culture;
                OfficeAddinTranslator.LoadTranslations(true);
            }
        }

        [Fact]
        public void CommandsAndKeyboardShortcutsRunTheirActions()
        {
            var host = ToolbarHost.Start(ToolbarHost.Definition(
                @"<MessageBox id=""Saving"" text=""Saving""/>",
                @"<keyboardshortcut shortcuttext=""Ctrl+Shift+K"" executeaction=""messagebox:Key""/>
                  <keyboardshortcut shortcuttext=""Ctrl+Shift+L"" executeaction=""messagebox:Never"" enabledaction=""System.Dummy.False""/>
                  <ribbon id=""Microsoft.Word.Document"">
                    <command id=""FileSave"" executeaction=""Saving""/>
                    <command id=""Copy"" executeaction=""messagebox:Copied"" handleaction=""System.Dummy.False"" enabledaction=""System.Dummy.False""/>
                  </ribbon>",
                root: @"defaultshortcut=""false"""), out _);
            host.Toolbar().UpdateState(true);
            var commands = host.Addin().GetContainer().Components.OfType<ADXRibbonCommand>().ToDictionary(c => c.IdMso);
            var shortcuts = host.Addin().GetContainer().Components.OfType<ADXKeyboardShortcut>().ToDictionary(s => s.ShortcutText);

            var cancelled = false;
            Assert.Contains("Saving", Modal.Answer(DialogResult.OK, () => cancelled = commands["FileSave"].Click(false)).Single());
            Assert.True(cancelled);
            Assert.False(commands["Copy"].Enabled);
            Assert.Empty(Modal.Answer(DialogResult.OK, () => cancelled = commands["Copy"].Click(false)));
            Assert.False(cancelled);
            Assert.Contains("Key", Modal.Answer(DialogResult.OK, () => host.Module.HandleKey(Keys.Control | Keys.Shift | Keys.K)).Single());
            Assert.False(shortcuts["Ctrl+Shift+L"].Enabled);
            Assert.False(shortcuts["Ctrl+Shift+Alt+D"].Enabled);

            host.Toolbar().SetKeyboardShortcutState(true);
            Assert.True(shortcuts["Ctrl+Shift+Alt+D"].Enabled);
        }

        [Fact]
        public void ABuiltInControlRunsItsActionWhenUsed()
        {
            Registry.CurrentUser.CreateSubKey(AddinHost.ClientKey).SetValue("AllowBuiltInControls", 1);
            try
            {
                var host = ToolbarHost.Start(ToolbarHost.Definition("", @"<builtincontrol commandid=""19"" executeaction=""messagebox:Used""/>"), out _);
                var control = host.Addin().GetContainer().Components.OfType<ADXBuiltInControl>().Single(c => c.Id == 19);

                Assert.Contains("Used", Modal.Answer(DialogResult.OK, () => control.Click()).Single());
            }
            finally
            {
                Registry.CurrentUser.CreateSubKey(AddinHost.ClientKey).DeleteValue("AllowBuiltInControls");
            }
        }

        [Fact]
        public void TheDownloadedTemplateAddinsAreLoadedButTheDisabledOnes()
        {
            foreach (var name in new[] { "Tools_v20240101000000.dotm", "Letters_v20240101000000.dotm", "Gone_v20240101000000.dotm" })
            {
                File.WriteAllText(Path.Combine(AddinHost.ToolbarFolder, name), "<document><body>macros</body></document>");
            }

            RegistrySettings.SetValue(Registry.CurrentUser, AddinHost.ClientKey, "DynamicToolbarDisabledAddins", "letters.dotm", RegistryValueKind.String);
            try
            {
                var host = ToolbarHost.Start(ToolbarHost.Definition("", "").Replace("<files/>", "<files><item>Tools_v20240101000000.dotm</item><item>Letters_v20240101000000.dotm</item></files>"), out _);

                var word = (Word.Application)host.Application;
                Assert.Equal(new[] { "Tools_v20240101000000.dotm" }, word.AddIns.Cast<Word.AddIn>().Where(a => a.Installed).Select(a => a.Name));
                Assert.False(File.Exists(Path.Combine(AddinHost.ToolbarFolder, "Gone_v20240101000000.dotm")));
            }
            finally
            {
                RegistrySettings.DeleteValue(Registry.CurrentUser, AddinHost.ClientKey, "DynamicToolbarDisabledAddins");
            }
        }
    }
}
