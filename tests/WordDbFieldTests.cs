using System;
using System.Linq;
using System.Windows.Forms;
using OfficeHost;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace galvato.MicrosoftOfficeAddin.Tests
{
    /// <summary>
    /// Database fields inserted as the template editor's page asks through the dialog's script layer.
    /// </summary>
    public class WordDbFieldTests
    {
        private static WebDialogScriptLayer ScriptLayer(Host host)
        {
            var presentationLayer = new PresentationLayer(new ServiceLayer(OfficeAddinSettings.SettingDefaultServer), host.Addin().OfficeAddin);
            return new WebDialogScriptLayer(presentationLayer, new WebDialogHost(presentationLayer, new Uri(OfficeAddinSettings.SettingDefaultServer), null));
        }

        private static string[] Codes(Word.Document document)
        {
            return document.Fields.Cast<Word.Field>().Select(f => f.Code.Text).ToArray();
        }

        [Fact]
        public void InsertDbFieldPutsALockedMarkerAfterTheSelection()
        {
            var host = WordDocuments.Start();
            var document = host.Open("<document><body>Dear Sir</body></document>");
            document.Select(0, 4);

            Assert.Empty(Modal.Answer(DialogResult.OK, () => ScriptLayer(host).InsertDbField("Text", "Customer.Name", "Name")));
            var field = document.Fields.Cast<Word.Field>().Single();
            Assert.Equal(" REF DB:TEXT Customer.Name ", field.Code.Text);
            Assert.True(field.Locked);
            Assert.StartsWith("[", field.Result.Text);
            Assert.EndsWith("Name]", field.Result.Text);
            Assert.Equal(1, field.Result.InlineShapes.Count);
            Assert.StartsWith("Dear[", document.Range().Text);
        }

        [Fact]
        public void InsertDbSelectPutsItsCasesInOrderWithTheCursorInTheFirstCase()
        {
            var host = WordDocuments.Start();
            var document = host.Open("<document><body>Dear Sir</body></document>");
            document.Select(0, 0);

            ScriptLayer(host).InsertDbSelect("Customer.Kind", "Kind", new[] { "A", "B" }, true);
            Assert.Equal(new[] { " REF DB:SELECT Customer.Kind ", " REF DB:CASE A ", " REF DB:CASE B ", " REF DB:DEFAULT Kind ", " REF DB:ENDSELECT Kind " }, Codes(document));
            Assert.Equal(document.Fields[2].Result.End + 1, document.ActiveWindow.Selection.Start);
        }

        [Fact]
        public void InsertDbFieldWrapsTheSelectionInAConditionAndIgnoresUnknownTypes()
        {
            var host = WordDocuments.Start();
            var document = host.Open("<document><body>Dear Sir</body></document>");
            document.Select(5, 8);
            var layer = ScriptLayer(host);

            layer.InsertDbField("IfElseEndIf", "Customer.IsMale", null);
            Assert.Equal(new[] { " REF DB:IF Customer.IsMale ", " REF DB:ELSE Customer.IsMale ", " REF DB:ENDIF Customer.IsMale " }, Codes(document));
            var selection = document.ActiveWindow.Selection;
            Assert.Equal("Sir", selection.Range.Text);
            Assert.True(document.Fields[1].Result.End < selection.Start && selection.End < document.Fields[2].Code.Start);

            layer.InsertDbField("Unknown", "Customer.Name", null);
            Assert.Equal(3, document.Fields.Count);
        }
    }
}
