using System;
using System.Linq;
using System.Windows.Forms;
using AddinExpress.MSO;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace galvato.MicrosoftOfficeAddin.Tests
{
    /// <summary>
    /// Printing from Word: the repurposed print commands and the DocumentBeforePrint event.
    /// </summary>
    public class WordPrintTests
    {
        private const string Messages = @"<MessageBox id=""Prepare"" text=""Preparing print""/><MessageBox id=""Before"" text=""Before print""/>";

        private static string PrintEvents(string prepare = "Prepare")
        {
            return @"<event id=""System.PrepareForPrint"" executeaction=""" + prepare + @"""/><event id=""System.BeforePrint"" executeaction=""Before""/>";
        }

        [Fact]
        public void ANonSystemDocumentIsPrintedByWordWithItsProtectionAndTrackingKept()
        {
            var host = WordDocuments.Start(Messages, PrintEvents());
            var word = (Word.ApplicationClass)host.Application;
            var document = host.Open(@"<document protection=""wdAllowOnlyFormFields"" password=""pw"" trackRevisions=""true"">
  <variables><variable name=""eDBSDocumentProtectionPassword"">pw</variable></variables><body>Letter</body></document>");

            var filePrint = host.Addin().GetContainer().Components.OfType<ADXRibbonCommand>().Single(c => c.IdMso == "FilePrint");
            Assert.False(filePrint.Click(true));
            Assert.True(host.Execute("System.Word.Print.Normal").Result);

            var shown = Modal.Answer(DialogResult.OK, () => document.PrintOut());
            Assert.Contains(word.Recorded, r => r.StartsWith("PrintOut " + document.Name));
            Assert.Contains(shown, s => s.Contains("Preparing print"));
            Assert.DoesNotContain(shown, s => s.Contains("Before print"));
            Assert.Equal(Word.WdProtectionType.wdAllowOnlyFormFields, document.ProtectionType);
            Assert.True(document.TrackRevisions);
        }

        [Fact]
        public void ASystemDocumentIsPrintedThroughItsServerObjectAndByWordWhenTheServerFails()
        {
            var host = WordDocuments.Start(Messages, PrintEvents());
            var word = (Word.ApplicationClass)host.Application;
            var path = @"\Letters\" + Guid.NewGuid().ToString("N");
            var document = host.Open(WordDocuments.SystemDocument(path));

            var shown = Modal.Answer(DialogResult.OK, () => document.PrintOut());
            Assert.Contains("Execute: " + path + " Print ", WordDocuments.Log());
            Assert.DoesNotContain(shown, s => s.Contains("Before print"));
            Assert.Contains(word.Recorded, r => r.StartsWith("PrintOut " + document.Name));
        }

        [Fact]
        public void APrintPreparationVetoedByItsEventLeavesPrintingToWord()
        {
            var host = WordDocuments.Start(Messages, PrintEvents("System.Dummy.False"));
            var word = (Word.ApplicationClass)host.Application;
            var path = @"\Letters\" + Guid.NewGuid().ToString("N");
            var system = host.Open(WordDocuments.SystemDocument(path));
            var shown = Modal.Answer(DialogResult.OK, () => system.PrintOut());
            Assert.Empty(shown);
            Assert.DoesNotContain("Execute: " + path, WordDocuments.Log());
            Assert.Contains(word.Recorded, r => r.StartsWith("PrintOut " + system.Name));
        }
    }
}
