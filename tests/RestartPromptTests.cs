using System;
using System.Diagnostics;
using System.Linq;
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
            Registry.CurrentUser.CreateSubKey(Options).DeleteValue("InsertSlideFromFileKeepSourceFormatting", false);
            var client = Registry.CurrentUser.CreateSubKey(AddinHost.ClientKey);
            client.SetValue("TaskDelay", 50);
            try
            {
                AddinHost.Start("powerpoint", true, @"<?xml version=""1.0"" encoding=""utf-8""?>
<dynamictoolbar><config projectname=""Sample"" majorversion=""1"" minorversion=""0"" culture=""en-US"" hash=""0""><files/></config>
  <application target=""PowerPoint""><definition/></application></dynamictoolbar>");
                using (var window = new Form())
                {
                    window.Show();
                    var shown = Modal.Answer(DialogResult.No, () =>
                    {
                        // The tasks run after their delay; their end is posted to the host.
                        var clock = Stopwatch.StartNew();
                        while (clock.ElapsedMilliseconds < 1000)
                        {
                            Application.DoEvents();
                            System.Threading.Thread.Sleep(10);
                        }
                    });

                    Assert.Contains("Settings have been changed that require PowerPoint to be restarted. Do you wish to close PowerPoint now?", shown.Single());
                    Assert.Equal(1, Registry.CurrentUser.OpenSubKey(Options).GetValue("InsertSlideFromFileKeepSourceFormatting"));
                    Assert.True(window.Visible);
                }
            }
            finally
            {
                client.DeleteValue("TaskDelay", false);
                client.Dispose();
            }
        }
    }
}
