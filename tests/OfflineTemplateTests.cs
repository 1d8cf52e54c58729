using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace galvato.MicrosoftOfficeAddin.Tests
{
    /// <summary>
    /// Documents made from the templates kept for offline use, chosen in the offline templates
    /// window.
    /// </summary>
    public class OfflineTemplateTests
    {
        [Fact]
        public void TheChosenOfflineTemplateBecomesADocumentWithTheCursorAtItsStart()
        {
            var host = WordDocuments.Start();
            var word = (Word.Application)host.Application;
            var folder = OfficeAddinSettings.FolderOfflineTemplates;
            var files = new[] { "Memo.dotx", "Letter.dotx", "~$Letter.dotx", "Notes.txt" }.Select(name => Path.Combine(folder, name)).ToArray();
            foreach (var file in files)
            {
                File.WriteAllText(file, @"<document><body>Dear <bookmarkStart name=""dpStart""/><bookmarkEnd name=""dpStart""/>Sir</body></document>");
            }

            try
            {
                string[] listed = null;
                var result = false;
                Modal.Answer(DialogResult.OK, () => result = host.Addin().OfficeAddin.DynamicToolbar.ExecuteActionValue("System.ExecuteOfflineTemplates"), form =>
                {
                    if (form is Offline.OfflineTemplatesForm)
                    {
                        var templates = form.Controls.Find("listViewTemplates", true).OfType<ListView>().Single();
                        listed = templates.Items.Cast<ListViewItem>().Select(item => item.Text).ToArray();
                        templates.Items[1].Selected = true;
                    }
                });

                Assert.True(result);
                Assert.Equal(new[] { "Letter", "Memo" }, listed);
                Assert.Equal(2, word.Documents.Count);
                Assert.Equal("Dear Sir\r", word.ActiveDocument.Range().Text);
                Assert.Equal(5, word.Selection.Start);
                Assert.Equal("Normal.dotm", ((Word.Template)word.ActiveDocument.AttachedTemplate).Name);
            }
            finally
            {
                foreach (var file in files)
                {
                    File.Delete(file);
                }
            }
        }

        [Fact]
        public void WithoutOfflineTemplatesTheWindowSaysSoAndNothingIsCreated()
        {
            var host = WordDocuments.Start();
            var result = true;
            var executeEnabled = true;

            var shown = Modal.Answer(DialogResult.OK, () => result = host.Addin().OfficeAddin.DynamicToolbar.ExecuteActionValue("System.ExecuteOfflineTemplates"), form =>
            {
                if (form is Offline.OfflineTemplatesForm)
                {
                    executeEnabled = form.Controls.Find("toolStrip", true).OfType<ToolStrip>().Single().Items["toolStripButtonExecute"].Enabled;
                }
            });

            Assert.False(result);
            Assert.False(executeEnabled);
            Assert.Contains("We didn't find anything to show here.", shown.Last());
            Assert.Equal(1, ((Word.Application)host.Application).Documents.Count);
        }
    }
}
