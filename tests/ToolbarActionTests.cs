using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AddinExpress.MSO;
using galvato.MicrosoftOfficeAddin.Forms;
using galvato.MicrosoftOfficeAddin.Services;
using Microsoft.Win32;
using OfficeHost;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace galvato.MicrosoftOfficeAddin.Tests
{
    /// <summary>
    /// The toolbar's generic actions in Word: state and diagnostic actions, the configurable
    /// actions, the events bound in the definition, and how events reach the user and the log.
    /// </summary>
    public class ToolbarActionTests
    {
        /// <summary>
        /// A document of this project (its info names the project of the toolbar), protected, with
        /// properties, variables, a bookmark and a style.
        /// </summary>
        private const string SystemDocument = @"<document protection=""wdAllowOnlyFormFields"">
  <properties><property name=""Title"" type=""msoPropertyTypeString"">Offer 2024</property></properties>
  <customProperties><property name=""Client"" type=""msoPropertyTypeString"">ACME</property></customProperties>
  <variables>
    <variable name=""EdbsDocumentInfo"">&lt;documentinfo projectname=""Sample""&gt;&lt;content&gt;&lt;document&gt;&lt;variables&gt;&lt;Sender&gt;Jane&lt;/Sender&gt;&lt;/variables&gt;&lt;/document&gt;&lt;/content&gt;&lt;/documentinfo&gt;</variable>
    <variable name=""eDbsPath"">\Letters\Offer</variable>
  </variables>
  <styles><style name=""Quote"" type=""wdStyleTypeParagraph"" size=""11""/></styles>
  <body><bookmarkStart name=""Start""/>Dear Sir<bookmarkEnd name=""Start""/>, thank you.</body>
</document>";

        private static Word.Document Open(Host host, string content)
        {
            var file = Path.Combine(AddinHost.ToolbarFolder, Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(file, content);
            var document = ((Word.Application)host.Application).Documents.Open(file);
            host.Toolbar().UpdateState(true);
            return document;
        }

        private static bool[] Run(Host host, params string[] actionValues)
        {
            return actionValues.Select(value => host.Toolbar().ExecuteActionValue(value)).ToArray();
        }

        [Fact]
        public void EventsAreShownToTheUserAndWrittenToTheLogFile()
        {
            var host = ToolbarHost.Start(ToolbarHost.Definition("", ""), out _);

            var shown = Modal.Answer(DialogResult.OK, () => host.Toolbar().ExecuteActionValue("System.Missing"));

            Assert.Equal("galvato\nAction 'System.Missing' could not be found.\nOK", shown.Single());
            using (var log = new StreamReader(new FileStream(AddinHost.LogFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                Assert.Contains("Event 11202 raised with message Action 'System.Missing' could not be found.", log.ReadToEnd());
            }
        }

        [Fact]
        public void AServiceIsFoundByItsName()
        {
            var host = ToolbarHost.Start(ToolbarHost.Definition("", ""), out _);

            var service = Assert.IsType<DocumentInfoService>(host.Addin().GetService("DocumentInfo"));
            Assert.Same(service, host.Addin().GetService("documentinfo"));
            Assert.IsType<SystemService>(host.Addin().GetService("System"));
            Assert.Null(host.Addin().GetService("Unknown"));
        }

        [Fact]
        public void StateActionsFollowTheHostAndTheActiveDocument()
        {
            var host = ToolbarHost.Start(ToolbarHost.Definition("", ""), out _);
            var states = new[]
            {
                "System.Dummy.True", "System.Dummy.False", "System.IsOfficeWord", "System.IsOfficeExcel", "System.IsOfficeOutlook", "System.IsOfficePowerPoint",
                "System.HasActiveDocument", "System.IsProtectedDocument", "System.Word.IsProtectedDocument", "System.IsEditableDocument", "System.IsEditableSelection",
                "System.IsSystemDocument", "System.IsNonSystemDocument", "System.IsEditableSystemDocument", "System.IsEditableNonSystemSelection", "System.IsProtectedView"
            };

            Assert.Equal(new[] { true, false, true, false, false, false, true, false, false, true, true, false, true, false, true, false }, Run(host, states));
            Open(host, SystemDocument);
            Assert.Equal(new[] { true, false, true, false, false, false, true, true, true, false, false, true, false, false, false, false }, Run(host, states));
        }

        [Fact]
        public void OfficeStateActionsAndRibbonImagesFollowTheOfficeSettings()
        {
            var host = ToolbarHost.Start(ToolbarHost.Definition("", @"<ribbon id=""Microsoft.Word.Document""><tab customid=""T""><group customid=""G""/></tab></ribbon>"), out _);
            Assert.Same(Properties.Resources.galvato, host.Control<ADXRibbonGroup>("G").Glyph);
            Assert.Equal(new[] { false, false }, Run(host, "System.Office.IsSimplifiedRibbon", "System.IsDarkModeActive"));

            using (var preferences = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Office\16.0\Word\Preferences"))
            using (var common = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Office\16.0\Common"))
            {
                preferences.SetValue("EnableSingleLineRibbon", 1);
                common.SetValue("UI Theme", 4);
                try
                {
                    Assert.Equal(new[] { true, true }, Run(host, "System.Office.IsSimplifiedRibbon", "System.IsDarkModeActive"));
                    host.Toolbar().UpdateRibbonControlImages();
                    Assert.Same(Properties.Resources.galvato_Dark, host.Control<ADXRibbonGroup>("G").Glyph);
                }
                finally
                {
                    preferences.DeleteValue("EnableSingleLineRibbon");
                    common.DeleteValue("UI Theme");
                }
            }
        }

        [Fact]
        public void DiagnosticActionsUpdateTheControlsAndRunAPickedAction()
        {
            var host = ToolbarHost.Start(ToolbarHost.Definition(
                @"<WordHasBookmark id=""HasStart"" name=""Start"" cachelevel=""Document""/>",
                @"<ribbon id=""Microsoft.Word.Document""><tab customid=""T""><group customid=""G"">
                    <button customid=""Start"" executeaction=""System.Dummy.True"" enabledaction=""HasStart""/>
                  </group></tab></ribbon>"), out _);
            var button = host.Control<ADXRibbonButton>("Start");
            host.Toolbar().UpdateState(true);
            Assert.False(button.Enabled);

            object selection = Type.Missing;
            ((Word.Application)host.Application).ActiveDocument.Bookmarks.Add("Start", ref selection);
            host.Toolbar().ExecuteActionValue("System.Dummy.True");
            Assert.False(button.Enabled);
            host.Toolbar().ExecuteActionValue("System.DynamicToolbar.UpdateControls");
            Assert.True(button.Enabled);

            var shown = Modal.Answer(
                DialogResult.OK,
                () => host.Toolbar().ExecuteActionValue("System.DynamicToolbar.ExecuteAction"),
                form =>
                {
                    if (form is ExecuteActionForm picker)
                    {
                        picker.ActionId = "System.IsOfficeExcel";
                    }
                });
            Assert.StartsWith("Execute Action", shown[0]);
            Assert.StartsWith("galvato\nSystem.IsOfficeExcel = False", shown[1]);
        }

        [Fact]
        public void FlowControlActionsRunTheActionsTheirConditionsChoose()
        {
            var host = ToolbarHost.Start(ToolbarHost.Definition(
                @"<Conditional id=""IfWord"" conditionaction=""System.IsOfficeWord"" trueaction=""messagebox:Word"" falseaction=""messagebox:Other""/>
                  <Linked id=""Both"" operator=""And""><item action=""System.Dummy.False"" checkresult=""false""/><item action=""messagebox:Linked""/></Linked>
                  <Linked id=""Either"" operator=""Or""><item action=""System.Dummy.True""/><item action=""messagebox:Skipped""/></Linked>
                  <Select id=""Which"" defaultaction=""messagebox:None""><case conditionaction=""System.IsOfficeExcel"" executeaction=""messagebox:Excel""/><case conditionaction=""System.IsOfficeWord"" executeaction=""System.Dummy.False""/></Select>
                  <AddinVersionDependent id=""Newer"" action=""System.Word.Future""/>
                  <AddinVersionDependent id=""Present"" action=""System.Dummy.True""/>
                  <MessageBox id=""InExcel"" text=""Excel only""><condition action=""System.IsOfficeWord""/><condition action=""System.IsOfficeExcel""/></MessageBox>",
                ""), out _);

            var results = new bool[0];
            var shown = Modal.Answer(DialogResult.OK, () => results = Run(host, "IfWord", "Both", "Either", "Which", "Newer", "Present", "InExcel"));

            Assert.Equal(new[] { true, true, true, false, false, true, false }, results);
            Assert.Equal(new[] { "Word", "Linked", "The installed version of galvato is outdated and does not support this functionality" }, shown.Select(text => text.Split('\n', '.')[1]));
        }

        [Fact]
        public void MessageBoxActionsTellWhetherTheUserGaveTheExpectedAnswer()
        {
            var host = ToolbarHost.Start(ToolbarHost.Definition(
                @"<MessageBox id=""Warn"" caption=""Careful"" text=""Really?"" buttons=""OKCancel"" successresult=""Cancel""/>
                  <MessageBoxYesNo id=""Ask"" text=""Go on?""/>",
                ""), out _);

            var answers = new bool[0];
            Assert.Equal("Careful\nReally?\nOK\nCancel", Modal.Answer(DialogResult.Cancel, () => answers = Run(host, "Warn")).Single());
            Assert.Equal(new[] { true }, answers);
            Modal.Answer(DialogResult.No, () => answers = Run(host, "Ask"));
            Assert.Equal(new[] { false }, answers);
            Modal.Answer(DialogResult.Yes, () => answers = Run(host, "Ask"));
            Assert.Equal(new[] { true }, answers);
        }

        [Fact]
        public void MsoActionsRunTheBuiltInCommandWhileItIsEnabled()
        {
            var host = ToolbarHost.Start(ToolbarHost.Definition(
                @"<MsoExecute id=""Save"" name=""FileSave""/>",
                @"<ribbon id=""Microsoft.Word.Document""><tab customid=""T""><group customid=""G"">
                    <button customid=""Save"" executeaction=""Save""/>
                    <button customid=""Quick"" executeaction=""System.Dummy.True"" enabledaction=""msogetenabled:FilePrintQuick"" pressedaction=""msogetpressed:FilePrintQuick"" visibleaction=""msogetvisible:FilePrintQuick""/>
                  </group></tab></ribbon>"), out _);
            var document = Open(host, "<document><body>Draft</body></document>");
            object value = "final";
            document.Variables.Add("State", ref value);

            host.Control<ADXRibbonButton>("Save").Click();

            Assert.True(host.Control<ADXRibbonButton>("Save").Enabled);
            Assert.Contains("ExecuteMso FileSave", ((Word.ApplicationClass)host.Application).Recorded);
            Assert.Contains("<variable name=\"State\">final</variable>", File.ReadAllText(document.FullName));
            var quick = host.Control<ADXRibbonButton>("Quick");
            Assert.Equal((true, false, true), (quick.Enabled, quick.Pressed, quick.Visible));
        }

        [Fact]
        public void RunMacroRunsTheMacroWithThePressedStateFirst()
        {
            var host = ToolbarHost.Start(ToolbarHost.Definition(
                @"<RunMacro id=""Fill"" name=""Project.Fill"" param1=""a"" param2=""b""/>",
                @"<ribbon id=""Microsoft.Word.Document""><tab customid=""T""><group customid=""G"">
                    <button customid=""Fill"" togglebutton=""true"" executeaction=""Fill""/>
                  </group></tab></ribbon>"), out _);
            var recorded = ((Word.ApplicationClass)host.Application).Recorded;
            recorded.Clear();

            host.Control<ADXRibbonButton>("Fill").Click();
            host.Control<ADXRibbonButton>("Fill").Click();

            Assert.Equal(new[] { "Run Project.Fill(True, a, b)", "Run Project.Fill(False, a, b)" }, recorded);
        }

        [Fact]
        public void ConditionActionsCompareTheDataOfTheDocumentAndTheRegistry()
        {
            var host = ToolbarHost.Start(ToolbarHost.Definition(
                @"<DocumentProperty id=""Offer"" name=""Title"" value=""offer"" textmatch=""StartsWith""/>
                  <CustomDocumentProperty id=""Acme"" name=""Client"" value=""ACME""/>
                  <Variable id=""Jane"" name=""Sender"" value=""Jane""/>
                  <WordDocumentVariable id=""Letter"" name=""eDbsPath"" value=""\\Letters\\.*"" textmatch=""Regex""/>
                  <WordHasBookmark id=""Start"" name=""Start""/>
                  <WordHasStyle id=""Quote"" name=""Quote""/>
                  <Registry id=""Beta"" name=""Beta"" defaultvalue=""false""/>",
                ""), out _);
            var conditions = new[] { "Offer", "Acme", "Jane", "Letter", "Start", "Quote", "Beta" };
            Assert.Equal(new bool[7], Run(host, conditions));

            Open(host, SystemDocument);
            using (var project = Registry.CurrentUser.CreateSubKey(AddinHost.ClientKey + @"\Project Settings\Sample"))
            {
                project.SetValue("Beta", "yes");
                try
                {
                    Assert.Equal(Enumerable.Repeat(true, 7), Run(host, conditions));
                }
                finally
                {
                    project.DeleteValue("Beta");
                }
            }
        }

        [Fact]
        public void SetActionsWriteTheValueOfTheirSource()
        {
            var host = ToolbarHost.Start(ToolbarHost.Definition(
                @"<SetDocumentProperty id=""Subject"" name=""Subject"" value=""dv:eDbsPath""/>
                  <SetDocumentProperty id=""Client"" name=""Client"" value=""const:Globex""/>
                  <WordSetDocumentVariable id=""Greeting"" name=""Greeting"" value=""b:Start""/>
                  <WordSetDocumentVariable id=""Title"" name=""Title"" value=""dp:Title""/>
                  <WordSetDocumentVariable id=""Sender"" name=""Sender"" value=""v:Sender""/>
                  <WordSetDocumentVariable id=""User"" name=""User"" value=""i:userName""/>
                  <WordSetDocumentVariable id=""Plain"" name=""Plain"" value=""c:a:b""/>",
                ""), out _);
            var document = Open(host, SystemDocument);

            Assert.All(Run(host, "Subject", "Client", "Greeting", "Title", "Sender", "User", "Plain"), Assert.True);

            dynamic properties = document.BuiltInDocumentProperties;
            dynamic custom = document.CustomDocumentProperties;
            Assert.Equal((@"\Letters\Offer", "Globex"), ((string)properties["Subject"].Value, (string)custom["Client"].Value));
            Assert.Equal(
                new[] { "Dear Sir", "Offer 2024", "Jane", Environment.UserName, "a:b" },
                new[] { "Greeting", "Title", "Sender", "User", "Plain" }.Select(name => document.Variables[name].Value));
        }

        [Fact]
        public void OpenUrlRefusesALinkThatIsNoWebOrMailLink()
        {
            var host = ToolbarHost.Start(ToolbarHost.Definition(@"<OpenUrl id=""Local"" url=""file:///etc/hosts""/>", ""), out _);

            var results = new bool[0];
            var shown = Modal.Answer(DialogResult.OK, () => results = Run(host, "Local"));

            Assert.Equal(new[] { false }, results);
            Assert.Equal("galvato\nInvalid parameter: url\nOK", shown.Single());
        }

        [Fact]
        public void AnActionThatFailsIsReportedWithItsErrorAndDisabled()
        {
            var host = ToolbarHost.Start(ToolbarHost.Definition(@"<MessageBox id=""Path"" text=""Saved in C:\quotes""/>", ""), out _);

            var shown = Modal.Answer(DialogResult.OK, () => host.Toolbar().ExecuteActionValue("Path"));

            Assert.Contains("An error occured during execution of action 'Path':\n\nparsing \"Saved in C:\\quotes\" - Unrecognized escape sequence \\q.\n\nThis action will be disabled", shown.Single());
            Assert.Empty(Modal.Answer(DialogResult.OK, () => Assert.False(host.Toolbar().ExecuteActionValue("Path"))));
        }

        [Fact]
        public void SystemEventsRunTheirActionsAroundOthersAndMayVetoThem()
        {
            Host host = null;
            var shown = Modal.Answer(DialogResult.OK, () => host = AddinHost.Start("word", true, ToolbarHost.Definition(
                @"<MessageBox id=""Guarded"" text=""Running""/>",
                @"<event id=""System.AfterInitialize"" executeaction=""messagebox:Ready""/>
                  <event id=""System.DynamicToolbar.BeforeAction"" target=""Guarded"" executeaction=""MessageBoxYesNo""/>
                  <event id=""System.DynamicToolbar.AfterAction"" target=""Guarded"" executeaction=""messagebox:Done""/>")
                .Replace("<actions>", @"<actions><MessageBoxYesNo id=""MessageBoxYesNo"" text=""Run it?""/>")));
            Assert.Equal(new[] { "Ready" }, shown.Select(text => text.Split('\n')[1]));

            shown = Modal.Answer(DialogResult.No, () => Assert.False(host.Toolbar().ExecuteActionValue("Guarded")));
            Assert.Equal(new[] { "Run it?" }, shown.Select(text => text.Split('\n')[1]));
            shown = Modal.Answer(DialogResult.Yes, () => host.Toolbar().ExecuteActionValue("Guarded"));
            Assert.Equal(new[] { "Run it?", "Running", "Done" }, shown.Select(text => text.Split('\n')[1]));
        }

        [Fact]
        public void HostEventsBoundInTheDefinitionRunTheirAction()
        {
            var host = ToolbarHost.Start(ToolbarHost.Definition(
                @"<WordSetDocumentVariable id=""Mark"" name=""Opened"" value=""c:yes""/>",
                @"<event id=""DocumentOpen"" executeaction=""messagebox:Opened""/><event id=""DocumentChange"" executeaction=""Mark""/>"), out _);

            Word.Document document = null;
            var shown = Modal.Answer(DialogResult.OK, () => document = Open(host, "<document><body>Letter</body></document>"));

            Assert.Equal("galvato\nOpened\nOK", shown.Single());
            Assert.Equal("yes", document.Variables["Opened"].Value);
        }
    }
}
