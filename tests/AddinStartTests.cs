using System.IO;
using System.Linq;
using System.Windows.Forms;
using AddinExpress.MSO;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace galvato.MicrosoftOfficeAddin.Tests
{
    public class AddinStartTests
    {
        private const string Definition = @"<?xml version=""1.0"" encoding=""utf-8""?>
<dynamictoolbar defaultshortcut=""true"">
  <config projectname=""Sample"" majorversion=""1"" minorversion=""0"" culture=""auto"" hash=""0""><files/></config>
  <actions><MessageBox id=""Hello"" text=""Hello there""/></actions>
  <application target=""Word"">
    <definition>
      <ribbon id=""Microsoft.Word.Document"">
        <tab customid=""SampleTab"" caption=""galvato"">
          <group customid=""SampleGroup"" caption=""Logo"">
            <button customid=""LogoToggle"" caption=""Logo"" size=""Large"" executeaction=""System.Word.Logo.Toggle""/>
            <button customid=""Greet"" caption=""Greet"" image=""Info"" executeaction=""Hello"" enabledaction=""!System.Dummy.False""/>
            <button customid=""Never"" caption=""Never"" executeaction=""System.Dummy.True"" enabledaction=""System.Dummy.False""/>
          </group>
        </tab>
      </ribbon>
    </definition>
  </application>
</dynamictoolbar>";

        [Fact]
        public void WithoutActivationTheHostShowsNoAddinRibbon()
        {
            var host = AddinHost.Start("word", false, Definition);
            Assert.Empty(host.RibbonTabs);
            Assert.Null(host.Addin().GetService("System"));
        }

        [Fact]
        public void BehindTheCheckTheDefinitionBuildsTheRibbonAndAClickRunsItsAction()
        {
            var host = AddinHost.Start("word", true, Definition);
            var word = (Word.Application)host.Application;
            var file = Path.Combine(AddinHost.ToolbarFolder, "logo.xml");
            File.WriteAllText(file, "<document><body>Letter<shape name=\"dbImage_001\" type=\"msoPicture\"/></body></document>");
            var document = word.Documents.Open(file);
            host.Addin().OfficeAddin.DynamicToolbar.UpdateState(true);
            Application.DoEvents();

            var group = host.RibbonTabs.Single().Controls.OfType<ADXRibbonGroup>().Single();
            Assert.Equal("galvato", host.RibbonTabs.Single().Caption);
            var buttons = group.Controls.OfType<ADXRibbonButton>().ToDictionary(b => b.Id);
            Assert.Equal(new[] { "LogoToggle", "Greet", "Never" }, buttons.Keys);
            Assert.Equal("Logo", buttons["LogoToggle"].Caption);
            Assert.Equal("Info", buttons["Greet"].ImageMso);
            Assert.NotNull(buttons["LogoToggle"].Glyph);
            Assert.True(buttons["LogoToggle"].Visible);
            Assert.True(buttons["LogoToggle"].Pressed);
            Assert.True(buttons["Greet"].Enabled);
            Assert.False(buttons["Never"].Enabled);

            buttons["LogoToggle"].Click();
            Application.DoEvents();
            Assert.Equal(Microsoft.Office.Core.MsoTriState.msoFalse, document.Shapes.Cast<Word.Shape>().Single().Visible);
            Assert.False(buttons["LogoToggle"].Pressed);
            buttons["LogoToggle"].Click();
            Assert.Equal(Microsoft.Office.Core.MsoTriState.msoTrue, document.Shapes.Cast<Word.Shape>().Single().Visible);

            var shown = Modal.Answer(DialogResult.OK, () => buttons["Greet"].Click());
            Assert.Contains("Hello there", shown.Single());
        }
    }
}
