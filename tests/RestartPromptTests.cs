using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace galvato.MicrosoftOfficeAddin.Tests
{
    /// <summary>
    /// The prompt to restart the host after the background tasks changed a setting it reads at its
    /// start.
    /// </summary>
    public class RestartPromptTests
    {
        [Fact]
        public void AChangedPowerPointOptionAsksForARestartAndNoKeepsTheHostOpen()
        {
            const string Options = @"Software\Microsoft\Office\16.0\PowerPoint\Options";
            RegistrySettings.DeleteValue(Registry.CurrentUser, Options, "InsertSlideFromFileKeepSourceFormatting");
            // The run's settings (made at their first use) keep the tasks a host queues waiting;
            // this host runs them soon after its start.
            RuntimeHelpers.RunClassConstructor(typeof(AddinHost).TypeHandle);
            var taskDelay = OfficeAddinSettings.SettingTaskDelay;
            RegistrySettings.SetValue(Registry.CurrentUser, AddinHost.ClientKey, "TaskDelay", 50);
            try
            {
                AddinHost.Start("powerpoint", true, @"<?xml version=""1.0"" encoding=""utf-8""?>
<dynamictoolbar><config projectname=""Sample"" majorversion=""1"" minorversion=""0"" culture=""en-US"" hash=""0""><files/></config>
  <application target=""PowerPoint""><definition/></application></dynamictoolbar>");
                using (var window = new Form())
                {
                    window.Show();
                    var asked = false;
                    var shown = Modal.Answer(DialogResult.No, () =>
                    {
                        // The tasks run after their delay; their end is posted to the host.
                        var clock = Stopwatch.StartNew();
                        while (!asked && clock.ElapsedMilliseconds < 5000)
                        {
                            Application.DoEvents();
                            System.Threading.Thread.Sleep(10);
                        }
                    }, form => asked = true);

                    Assert.Contains("Settings have been changed that require PowerPoint to be restarted. Do you wish to close PowerPoint now?", shown.Single());
                    Assert.Equal(1, RegistrySettings.GetIntValue(Registry.CurrentUser, Options, "InsertSlideFromFileKeepSourceFormatting", 0));
                    Assert.True(window.Visible);
                }
            }
            finally
            {
                RegistrySettings.SetValue(Registry.CurrentUser, AddinHost.ClientKey, "TaskDelay", taskDelay);
            }
        }
    }
}
