using System.Linq;
using System.Windows.Forms;
using AddinExpress.MSO;
using Microsoft.Office.Core;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace galvato.MicrosoftOfficeAddin.Tests
{
    /// <summary>
    /// The logo commands and the configurable shape actions.
    /// </summary>
    public class WordShapeTests
    {
        private const string LogoButtons = @"
<ribbon id=""Microsoft.Word.Document"">
  <tab customid=""Letter"" caption=""Letter"">
    <group customid=""Logo"" caption=""Logo"">
      <button customid=""Show"" caption=""Show"" executeaction=""System.Word.Logo.Show""/>
      <button customid=""Hide"" caption=""Hide"" executeaction=""System.Word.Logo.Hide""/>
    </group>
  </tab>
</ribbon>";

        private static MsoTriState Visible(Word.Document document, string name)
        {
            return document.Shapes.Cast<Word.Shape>()
                .Concat(document.Sections.First.Headers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].Shapes.Cast<Word.Shape>())
                .Single(s => s.Name == name).Visible;
        }

        [Fact]
        public void LogoShowAndHideReachTheFirstSectionHeaderAndFollowTheLogoState()
        {
            var host = WordDocuments.Start(definition: LogoButtons);
            var document = host.Open(@"<document>
  <section><header type=""wdHeaderFooterPrimary""><shape name=""dbImage_002"" visible=""false""/></header></section>
  <body>Letter<shape name=""dbImage_001"" visible=""false""/><shape name=""dbImage_0012"" visible=""false""/></body>
</document>");
            var buttons = host.RibbonTabs.Single().Controls.OfType<ADXRibbonGroup>().Single().Controls.OfType<ADXRibbonButton>().ToDictionary(b => b.Id);
            Assert.True(buttons["Show"].Visible && buttons["Show"].Enabled);
            Assert.False(buttons["Hide"].Enabled);

            buttons["Show"].Click();
            Application.DoEvents();
            Assert.Equal(MsoTriState.msoTrue, Visible(document, "dbImage_001"));
            Assert.Equal(MsoTriState.msoTrue, Visible(document, "dbImage_002"));
            Assert.Equal(MsoTriState.msoFalse, Visible(document, "dbImage_0012"));
            Assert.False(buttons["Show"].Enabled);
            Assert.True(buttons["Hide"].Enabled);

            buttons["Hide"].Click();
            Application.DoEvents();
            Assert.Equal(MsoTriState.msoFalse, Visible(document, "dbImage_001"));
            Assert.Equal(MsoTriState.msoFalse, Visible(document, "dbImage_002"));
            Assert.True(buttons["Show"].Enabled);
        }

        [Fact]
        public void WithoutALogoShapeTheLogoCommandsAreHidden()
        {
            var host = WordDocuments.Start(definition: LogoButtons);
            host.Open(@"<document><body>Letter<shape name=""dbImage_01""/><shape name=""Logo""/></body></document>");
            var buttons = host.RibbonTabs.Single().Controls.OfType<ADXRibbonGroup>().Single().Controls.OfType<ADXRibbonButton>();
            Assert.All(buttons, b => Assert.False(b.Visible));
            Assert.False(host.Execute("System.Word.Logo.IsAvailable").Result);
        }

        [Fact]
        public void ConfiguredShapeActionsFindShapesByTheirTextMatchAndToggleThemAlike()
        {
            var host = WordDocuments.Start(@"
<WordToggleShapeVisibility id=""Stamp"" name=""stamp"" textmatch=""Partial""/>
<WordSetShapeVisibility id=""StampByButton"" name=""draft"" usepressed=""true""/>
<WordGetShapeVisibility id=""StampShown"" name=""Draft""/>
<WordHasShape id=""HasStamp"" name=""Draft""/>
<WordToggleShapeVisibility id=""Missing"" name=""Seal""/>");
            var document = host.Open(@"<document><body>Draft<shape name=""Draft stamp""/><shape name=""Copy stamp"" visible=""false""/><shape name=""No seal""/></body></document>");

            Assert.True(host.Execute("HasStamp").Result);
            Assert.True(host.Execute("Stamp$Enabled").Result);
            Assert.True(host.Execute("Stamp$Pressed").Result);
            Assert.True(host.Execute("Stamp").Result);
            Assert.Equal(MsoTriState.msoFalse, Visible(document, "Draft stamp"));
            Assert.Equal(MsoTriState.msoFalse, Visible(document, "Copy stamp"));
            Assert.False(host.Execute("StampShown").Result);
            Assert.True(host.Execute("Stamp").Result);
            Assert.Equal(MsoTriState.msoTrue, Visible(document, "Copy stamp"));

            Assert.True(host.Execute("StampByButton", false).Result);
            Assert.Equal(MsoTriState.msoFalse, Visible(document, "Draft stamp"));
            Assert.Equal(MsoTriState.msoTrue, Visible(document, "Copy stamp"));

            Assert.False(host.Execute("Missing").Result);
            Assert.Equal(MsoTriState.msoTrue, Visible(document, "No seal"));
        }
    }
}
