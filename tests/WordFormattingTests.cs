using System.Linq;
using System.Windows.Forms;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace galvato.MicrosoftOfficeAddin.Tests
{
    /// <summary>
    /// The configurable Word formatting actions: styles, symbols, document fixes and images.
    /// </summary>
    public class WordFormattingTests
    {
        private const string Styles = @"<styles>
  <style name=""Letter Quote""/><style name=""Old""/><style name=""Kept""/>
  <style name=""Numbers"" type=""wdStyleTypeList""/><style name=""Outline"" type=""wdStyleTypeList""/>
</styles>";

        private static string StyleOfParagraph(Word.Document document, int position)
        {
            document.Select(position, position);
            return ((Word.Style)document.ActiveWindow.Selection.Range.get_Style()).NameLocal;
        }

        [Fact]
        public void WordStyleSetsTheStyleWhenPressedAndNormalWhenReleased()
        {
            var host = WordDocuments.Start(@"<WordStyle id=""Quote"" name=""Letter Quote""/><WordStyle id=""Heading"" name=""heading2""/>");
            var document = host.Open("<document>" + Styles + "<body>Quoted<p/>Title</body></document>");

            Assert.True(host.Execute("Quote$Enabled").Result);
            document.Select(1, 1);
            Assert.True(host.Execute("Quote").Result);
            Assert.Equal("Letter Quote", StyleOfParagraph(document, 1));
            Assert.True(host.Execute("Quote", false).Result);
            Assert.Equal("Normal", StyleOfParagraph(document, 1));

            document.Select(8, 8);
            Assert.True(host.Execute("Heading").Result);
            Assert.Equal("Heading 2", StyleOfParagraph(document, 8));
        }

        [Fact]
        public void WordStyleOfAStyleTheDocumentLacksIsDisabledAndReportsTheStyle()
        {
            var host = WordDocuments.Start(@"<WordStyle id=""Quote"" name=""Letter Quote""/>");
            var document = host.Open("<document><body>Quoted</body></document>");

            Assert.False(host.Execute("Quote$Enabled").Result);
            Assert.Contains("(Letter Quote).", host.Execute("Quote").Shown.Single());
            Assert.Equal("Normal", StyleOfParagraph(document, 1));
        }

        [Fact]
        public void WordInsertSymbolInsertsTheCharacterOfTheCode()
        {
            var host = WordDocuments.Start(@"<WordInsertSymbol id=""Euro"" value=""20AC""/><WordInsertSymbol id=""Copyright"" value=""169"" hex=""false""/>");
            var document = host.Open("<document><body>Price </body></document>");
            document.Select(6, 6);

            Assert.True(host.Execute("Euro").Result);
            Assert.True(host.Execute("Copyright").Result);
            Assert.StartsWith("Price €©", document.Range().Text);
        }

        [Fact]
        public void WordApplyDocumentFixesAppliesTheEnabledFixesInOrder()
        {
            var host = WordDocuments.Start(@"
<WordApplyDocumentFixes id=""Fix"">
  <DeleteStyle stylename=""Old""/>
  <DeleteStyle stylename=""Kept"" enabledaction=""System.Dummy.False""/>
  <ReplaceLinkedListStyles stylename=""Numbers"" level1=""Letter Quote"" level2=""#"" level3=""@heading3""/>
  <ReplaceLinkedHeadingListStyles stylename=""Outline"" level9=""Letter Quote""/>
</WordApplyDocumentFixes>");
            var document = host.Open("<document>" + Styles + "<body>Text</body></document>");

            Assert.True(host.Execute("Fix").Result);
            var names = document.Styles.Cast<Word.Style>().Select(s => s.NameLocal).ToList();
            Assert.DoesNotContain("Old", names);
            Assert.Contains("Kept", names);
            var numbers = document.Styles["Numbers"].ListTemplate.ListLevels;
            Assert.Equal("Letter Quote", numbers[1].LinkedStyle);
            Assert.Equal(string.Empty, numbers[2].LinkedStyle ?? string.Empty);
            Assert.Equal("Heading 3", numbers[3].LinkedStyle);
            var outline = document.Styles["Outline"].ListTemplate.ListLevels;
            Assert.Equal("Heading 1", outline[1].LinkedStyle);
            Assert.Equal("Letter Quote", outline[9].LinkedStyle);
        }

        [Fact]
        public void WordReplaceImageFromAFileAsksForTheFileAndKeepsThePictureWhenNoneIsChosen()
        {
            var host = WordDocuments.Start(@"<WordReplaceImage id=""Photo"" name=""Photo"" imagesource=""File""/>");
            var document = host.Open(@"<document><body>Letter<shape name=""Photo"" autoShapeType=""msoShapeRectangle"" picture=""old.png""/></body></document>");

            Assert.True(host.Execute("Photo$Visible").Result);
            var run = host.Execute("Photo", answer: DialogResult.Cancel);
            Assert.False(run.Result);
            Assert.StartsWith("Select Image", run.Shown.Single());
            Assert.Contains(@"picture=""old.png""", document.WordOpenXML);
        }

        [Fact]
        public void WordReplaceImageWithoutItsShapeIsHiddenAndOnlyWarns()
        {
            var host = WordDocuments.Start(@"<WordReplaceImage id=""Photo"" name=""Photo"" imagesource=""File""/>
                <WordReplaceImage id=""Marked"" name=""Mark"" namesource=""Bookmark"" imagesource=""File""/>");
            host.Open(@"<document><body>Letter<bookmarkStart name=""Mark""/><bookmarkEnd name=""Mark""/><shape name=""Photo 2""/></body></document>");

            Assert.False(host.Execute("Photo$Visible").Result);
            Assert.Contains("This feature is currently unavailable.", host.Execute("Photo").Shown.Single());
            Assert.False(host.Execute("Marked$Visible").Result);
            Assert.Contains("This feature is currently unavailable.", host.Execute("Marked").Shown.Single());
        }
    }
}
