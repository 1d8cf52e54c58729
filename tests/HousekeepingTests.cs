using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace galvato.MicrosoftOfficeAddin.Tests
{
    /// <summary>
    /// The housekeeping the add-in queues at its start and after its sign-in, run as the add-in
    /// runs its queued tasks, against the server stand-in.
    /// </summary>
    public class HousekeepingTests : ServerTestBase
    {
        /// <summary>
        /// The finally block deletes this whole key, so nothing planted here outlives the test.
        /// </summary>
        private const string Resiliency = @"Software\Microsoft\Office\16.0\Word\Resiliency";

        [Fact]
        public void TheQueuedTasksKeepTheAddinEnabledEnableTheToolbarsAddinsAndCleanTheCaches()
        {
            var forms = Path.Combine(AddinHost.ToolbarFolder, "Forms.dotm");
            var retired = Path.Combine(AddinHost.ToolbarFolder, "Retired.dot");
            File.WriteAllText(forms, "a toolbar add-in");
            using (var disabled = Registry.CurrentUser.CreateSubKey(Resiliency + @"\DisabledItems"))
            {
                // This entry points at the toolbar's own add-in and is expected to be removed. The
                // entry for an unrelated path must stay, since only value "2" is expected
                // afterwards.
                disabled.SetValue("1", DisabledItem(forms));
                disabled.SetValue("2", DisabledItem(@"C:\Other\Other.dotm"));
            }
            var templates = OfficeAddinSettings.FolderTemplates;
            // The age is set through the last access time. A two-month-old template and a
            // five-hour-old temporary copy are expected to go, while a one-day-old template stays.
            var oldTemplate = Cached(Path.Combine(templates, "1a2b.dotx"), DateTime.Now.AddMonths(-2));
            var oldTemporary = Cached(Path.Combine(templates, "1a2b_3.dotx"), DateTime.Now.AddHours(-5));
            var newTemplate = Cached(Path.Combine(templates, "3c4d.dotx"), DateTime.Now.AddDays(-1));
            var oldContent = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "galvato_Content_" + Guid.NewGuid().ToString("N")));
            // Mono takes the earlier of a folder's access and write times as its creation time.
            oldContent.CreationTime = oldContent.LastWriteTime = DateTime.Now.AddDays(-2);
            var newContent = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "galvato_Content_" + Guid.NewGuid().ToString("N")));

            // No toolbar download of its own.
            RegistrySettings.SetValue(Registry.CurrentUser, AddinHost.ClientKey, "DynamicToolbarUpdateDefinition", 0);
            try
            {
                var host = AddinHost.Start("word", true, @"<?xml version=""1.0"" encoding=""utf-8""?>
<dynamictoolbar><config projectname=""Sample"" majorversion=""1"" minorversion=""0"" culture=""en-US"" hash=""0""><files><item>Forms.dotm</item></files></config>
  <application target=""Word""><definition/></application></dynamictoolbar>");
                // An add-in of the toolbar folder that Word keeps listed though no longer installed.
                File.WriteAllText(retired, "an add-in the toolbar dropped");
                object install = false;
                var addIns = ((Word.Application)host.Application).AddIns;
                // With install set to false, Word lists the file without loading it; the test
                // expects this stale entry to be dropped.
                addIns.Add(retired, ref install);

                var asked = false;
                var shown = Modal.Answer(DialogResult.No, () =>
                {
                    // As the add-in's timer does once the run's delay (kept endless here) is over;
                    // the tasks queued while they run, as those after the sign-in, follow them.
                    var tasks = typeof(OfficeAddin).GetField("_taskHandler", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(host.Addin().OfficeAddin);
                    ((OfficeAddinTaskHandler)tasks).RunTasks();
                    var clock = Stopwatch.StartNew();
                    // The loop waits until the prompt has appeared and both old items are gone,
                    // capped at 15 seconds. DoEvents keeps the modal timer and posted work moving.
                    while (!(asked && !Directory.Exists(oldContent.FullName) && !File.Exists(oldTemplate)) && clock.ElapsedMilliseconds < 15000)
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(10);
                    }
                    // Waiting here lets any still-running task finish before the assertions read
                    // the registry and files.
                    host.Addin().OfficeAddin.WaitForRunningTasks();
                }, form => asked = true);

                // The prompt is answered No, so Word stays open for the checks that follow.
                Assert.Contains("Settings have been changed that require Word to be restarted. Do you wish to close Word now?\n\nCode=1", shown.Single());
                Assert.Equal(1, Registry.GetValue(@"HKEY_CURRENT_USER\" + Resiliency + @"\DoNotDisableAddinList", "DocumentBuilderMicrosoftOfficeAddin.AddinModule", null));
                Assert.Equal(new[] { "2" }, Registry.CurrentUser.OpenSubKey(Resiliency + @"\DisabledItems").GetValueNames());
                // Only the toolbar's add-in is expected to remain in Word's list.
                Assert.Equal(new[] { forms }, addIns.Cast<Word.AddIn>().Select(a => Path.Combine(a.Path, a.Name)));
                Assert.False(File.Exists(oldTemplate));
                Assert.False(File.Exists(oldTemporary));
                Assert.True(File.Exists(newTemplate));
                Assert.False(Directory.Exists(oldContent.FullName));
                Assert.True(Directory.Exists(newContent.FullName));
            }
            finally
            {
                RegistrySettings.DeleteValue(Registry.CurrentUser, AddinHost.ClientKey, "DynamicToolbarUpdateDefinition");
                Registry.CurrentUser.DeleteSubKeyTree(Resiliency, false);
                File.Delete(forms);
                File.Delete(retired);
                File.Delete(newTemplate);
                newContent.Delete();
            }
        }

        /// <summary>
        /// A DisabledItems value as Office writes it: sizes around the add-in's path in UTF-16.
        /// </summary>
        private static byte[] DisabledItem(string path)
        {
            var name = Encoding.Unicode.GetBytes(path + "\0");
            // The value has three 4-byte integers (1, the name's byte length, 0), then the name.
            // For example, "C:\a" plus its NUL is 5 UTF-16 chars, which is 10 bytes, so the value
            // is 12 + 10 = 22 bytes.
            return BitConverter.GetBytes(1).Concat(BitConverter.GetBytes(name.Length)).Concat(BitConverter.GetBytes(0)).Concat(name).ToArray();
        }

        private static string Cached(string file, DateTime used)
        {
            File.WriteAllText(file, "a cached template");
            // The cache cleanup is expected to judge age by this access time.
            File.SetLastAccessTime(file, used);
            return file;
        }
    }
}
