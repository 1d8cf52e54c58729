using System.Linq;
using System.Windows.Forms;
using AddinExpress.MSO;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace galvato.MicrosoftOfficeAddin.Tests
{
    /// <summary>
    /// The side panel: a task pane per host window whose page works on that window's document, and
    /// the ribbon buttons that show and hide it.
    /// </summary>
    public class TaskPaneTests
    {
        [Fact]
        public void EachWindowsPaneLoadsTheSidePanelOnItsOwnDocument()
        {
            var host = WordDocuments.Start();
            var word = (Word.Application)host.Application;
            var first = word.ActiveDocument;
            var pane = host.Addin().OfficeAddinTaskPane[host.Window];
            Assert.Same(first, Assert.IsType<OfficeAddinTaskPane>(pane.Control).ActiveDocument);

            var letter = host.Open(@"<document><customProperties><property name=""Customer"" type=""msoPropertyTypeString"">Acme</property></customProperties><body>Letter</body></document>");
            var letterPanel = host.Panel(word.ActiveWindow);
            var firstPanel = host.Panel();

            Assert.Equal("Acme", letterPanel.getCustomProperty("Customer"));
            Assert.Null(firstPanel.getCustomProperty("Customer"));
            letter.Saved = false;
            Assert.False(letterPanel.Saved);
            Assert.True(firstPanel.Saved);
        }

        [Fact]
        public void WithoutASignedInUserThePaneButtonsAreHiddenAndLeaveThePaneClosed()
        {
            var host = WordDocuments.Start(definition: @"<ribbon id=""Microsoft.Word.Document""><tab customid=""Tab"" caption=""galvato""><group customid=""Group"" caption=""Panel"">
  <button customid=""Show"" caption=""Show"" executeaction=""System.TaskPane.Show""/>
  <button customid=""Hide"" caption=""Hide"" executeaction=""System.TaskPane.Hide""/>
  <button customid=""Toggle"" caption=""Panel"" executeaction=""System.TaskPane.Toggle""/>
</group></tab></ribbon>");
            host.Addin().OfficeAddin.DynamicToolbar.UpdateState(true);
            Application.DoEvents();
            var buttons = new[] { "Show", "Hide", "Toggle" }.Select(id => host.Control<ADXRibbonButton>(id)).ToList();

            Assert.All(buttons, button => Assert.False(button.Visible));
            buttons[0].Click();
            buttons[2].Click();
            Application.DoEvents();
            Assert.False(host.Addin().OfficeAddinTaskPane[host.Window].Visible);
        }
    }
}
