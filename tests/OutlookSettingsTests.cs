using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using galvato.MicrosoftOfficeAddin.DocumentBuilderApi;
using galvato.MicrosoftOfficeAddin.OfficeOutlook;
using Microsoft.Win32;
using Xunit;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace galvato.MicrosoftOfficeAddin.Tests
{
    public class OutlookSettingsTests
    {
        [Fact]
        public void UpdateSettingsWithoutAServerTellsTheUserOfTheFailure()
        {
            var host = OutlookHost.Start();
            var told = false;

            var shown = Modal.Answer(DialogResult.OK, () =>
            {
                host.Buttons()["Settings"].Click();
                for (var waited = 0; !told && waited < 10000; waited += 20)
                {
                    Application.DoEvents();
                    Thread.Sleep(20);
                }
            }, window => told = true);

            Assert.Contains("EndpointNotFoundException", shown.Single());
        }

        [Fact]
        public void SettingsUpdatesAreSilentInTheBackgroundAndSkippedWhileDelayedOrSwitchedOff()
        {
            var host = OutlookHost.Start();
            var addin = host.Addin().OfficeAddin;
            Assert.Empty(Modal.Answer(DialogResult.OK, () => addin.UpdateOutlookSettings(false, false, true, false)));

            OfficeAddinSettings.SettingOutlookDelayUpdateSettingsUntil = XmlConvert.ToString(DateTime.UtcNow.AddDays(1), XmlDateTimeSerializationMode.Utc);
            Assert.Empty(Modal.Answer(DialogResult.OK, () => addin.UpdateOutlookSettings(false, false, true, true)));
            OfficeAddinSettings.SettingOutlookDelayUpdateSettingsUntil = XmlConvert.ToString(DateTime.UtcNow.AddDays(-1), XmlDateTimeSerializationMode.Utc);
            Assert.Single(Modal.Answer(DialogResult.OK, () => addin.UpdateOutlookSettings(false, false, true, true)));

            Registry.CurrentUser.CreateSubKey(AddinHost.ClientKey).SetValue("OfficeOutlookUpdateSettings", 0);
            try
            {
                Assert.Empty(Modal.Answer(DialogResult.OK, () => addin.UpdateOutlookSettings(false, false, false, true)));
            }
            finally
            {
                Registry.CurrentUser.CreateSubKey(AddinHost.ClientKey).DeleteValue("OfficeOutlookUpdateSettings");
            }
        }

        [Fact]
        public void AnEmailConfigurationWritesTheSignaturesChoosesThemAndSetsTheFontAndOptions()
        {
            var host = OutlookHost.Start();
            var dispatcher = host.Addin().OfficeAddin.OutlookDispatcher;
            var signature = Encoding.UTF8.GetBytes("<html><body><p>Kind regards, Company</p></body></html>");
            var configuration = new GetEmailConfigurationResult
            {
                SignatureFiles = new[]
                {
                    new EmailSignatureFile { Filename = "Company.htm", Data = signature },
                    new EmailSignatureFile { Filename = "Command:DisableRoamingSignaturesTemporaryToggle", Hash = "1" },
                    new EmailSignatureFile { Filename = "command:DelayUpdateSettingsUntil", Hash = "2031-01-01T00:00:00Z" }
                },
                NewMailSignature = "Company",
                ReplySignature = "Company"
            };

            var files = OutlookCommands.ProcessFromSettings(configuration);
            foreach (var file in files)
            {
                dispatcher.GetSignatureRepository().CreateFile(file.Filename, file.Data);
            }
            dispatcher.SetActiveSignature(configuration.NewMailSignature, configuration.ReplySignature);
            dispatcher.SetMailFont(new OutlookFont { Name = "Arial", Size = 11, Bold = true, AutoColor = true });
            dispatcher.SetEnvironmentOptions();

            Assert.True(OutlookCommands.UpdateSettings);
            Assert.Equal(1, Registry.GetValue(@"HKEY_CURRENT_USER\" + OutlookHost.OfficeKey + @"Outlook\Setup", "DisableRoamingSignaturesTemporaryToggle", null));
            Assert.Equal("2031-01-01T00:00:00Z", OfficeAddinSettings.SettingOutlookDelayUpdateSettingsUntil);
            Assert.Equal(signature, File.ReadAllBytes(Path.Combine(OutlookHost.SignatureFolder, "Company.htm")));
            Assert.Equal(new[] { "Company.htm", "FileRepository.xml" }, Directory.GetFiles(OutlookHost.SignatureFolder).Select(Path.GetFileName).OrderBy(n => n));
            var mail = (Outlook.MailItem)host.Outlook().CreateItem(Outlook.OlItemType.olMailItem);
            Assert.Contains("Kind regards, Company", mail.HTMLBody);
            var font = (byte[])Registry.CurrentUser.OpenSubKey(OutlookHost.MailSettingsKey).GetValue("ComposeFontSimple");
            Assert.Equal(new byte[] { 1, 0, 0, 0x40, 220, 0 }, font.Skip(8).Take(6));
            Assert.Equal("Arial", Encoding.ASCII.GetString(font, 0x1a, 5));
            Assert.Equal(font, Registry.CurrentUser.OpenSubKey(OutlookHost.MailSettingsKey).GetValue("ReplyFontSimple"));
            Assert.Equal(1, Registry.CurrentUser.OpenSubKey(OutlookHost.OptionsKey).GetValue("Send Pictures With Document"));
            var restart = Modal.Answer(DialogResult.No, () => host.Addin().OfficeAddin.HandleRestartRequired());
            Assert.Contains("Code=76", restart.Single());
        }

        [Fact]
        public void AChosenSignatureIsKeptAndNothingIsChosenWhileSignaturesAreSwitchedOff()
        {
            var host = OutlookHost.Start();
            var dispatcher = host.Addin().OfficeAddin.OutlookDispatcher;
            OutlookHost.ChooseSignature("New Signature", "Company", "<p>Kind regards</p>");

            dispatcher.SetActiveSignature("COMPANY", null);
            Registry.CurrentUser.CreateSubKey(AddinHost.ClientKey).SetValue("OfficeOutlookSetSignature", 0);
            try
            {
                dispatcher.SetActiveSignature(null, "Company");
            }
            finally
            {
                Registry.CurrentUser.CreateSubKey(AddinHost.ClientKey).DeleteValue("OfficeOutlookSetSignature");
            }

            Assert.Equal("Company", dispatcher.ActiveSignature);
            Assert.Null(dispatcher.ActiveReplySignature);
            Assert.Empty(Modal.Answer(DialogResult.No, () => host.Addin().OfficeAddin.HandleRestartRequired()));
        }
    }
}
