/*
 * Starts the add-in in PowerPoint with a definition whose ribbon has a library group of six
 * System.Library buttons. It also has a presentation group whose enabled and pressed states come
 * from layout and tag conditions, one slide event and two property writers. Each test opens a
 * presentation, then reads button states from the host's button dictionary, clicks buttons or
 * changes PowerPoint itself. It checks the outcome on the interop objects or in the dialog texts
 * that Modal.Answer collects.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Xunit;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace galvato.MicrosoftOfficeAddin.Tests
{
    /// <summary>
    /// The add-in in PowerPoint: its ribbon and states, the conditions on layouts and tags, and
    /// the actions writing and saving the presentation.
    /// </summary>
    public class PowerPointJobTests
    {
        /// <summary>
        /// PowerPointHasLayout tests the presentation's layouts and PowerPointIsLayout the layout
        /// of the slide shown; PowerPointTag matches a presentation tag by value, by Regex or by
        /// NotEmpty, and the c: prefix on the property values marks the constant text written.
        /// </summary>
        private const string Definition = @"<?xml version=""1.0"" encoding=""utf-8""?>
<dynamictoolbar>
  <config projectname=""Sample"" majorversion=""1"" minorversion=""0"" culture=""auto"" hash=""0""><files/></config>
  <actions>
    <PowerPointHasLayout id=""HasChart"" name=""Chart""/>
    <PowerPointHasLayout id=""HasAgenda"" name=""Agenda""/>
    <PowerPointIsLayout id=""IsChart"" name=""Chart""/>
    <PowerPointIsLayout id=""IsTitle"" name=""Title Slide""/>
    <PowerPointTag id=""ForAcme"" name=""Client"" value=""acme""/>
    <PowerPointTag id=""InAQuarter"" name=""Quarter"" value=""^Q[1-4]$"" textmatch=""Regex""/>
    <PowerPointTag id=""Approved"" name=""Approved"" textmatch=""NotEmpty""/>
    <SetDocumentProperty id=""SetTitle"" name=""Title"" value=""c:Quarterly results""/>
    <SetDocumentProperty id=""SetRegion"" name=""Region"" value=""c:North""/>
  </actions>
  <application target=""PowerPoint"">
    <definition>
      <event id=""PresentationNewSlide"" executeaction=""messagebox:A slide was added""/>
      <ribbon id=""Microsoft.PowerPoint.Presentation"">
        <tab customid=""Slides"" caption=""galvato"">
          <group customid=""Library"" caption=""Library"">
            <button customid=""Images"" executeaction=""System.Library.Images""/>
            <button customid=""Icons"" executeaction=""System.Library.Icons""/>
            <button customid=""Charts"" executeaction=""System.Library.Charts""/>
            <button customid=""Shapes"" executeaction=""System.Library.Shapes""/>
            <button customid=""SlideLibrary"" executeaction=""System.Library.Slides""/>
            <button customid=""Layouts"" executeaction=""System.Library.Layouts""/>
          </group>
          <group customid=""Presentation"" caption=""Presentation"">
            <button customid=""Chart"" executeaction=""System.Dummy.True"" enabledaction=""HasChart"" pressedaction=""IsChart""/>
            <button customid=""Agenda"" executeaction=""System.Dummy.True"" enabledaction=""HasAgenda"" pressedaction=""IsTitle""/>
            <button customid=""Acme"" executeaction=""System.Dummy.True"" enabledaction=""ForAcme""/>
            <button customid=""Quarter"" executeaction=""System.Dummy.True"" enabledaction=""InAQuarter""/>
            <button customid=""Approved"" executeaction=""System.Dummy.True"" enabledaction=""Approved""/>
            <button customid=""SetTitle"" executeaction=""SetTitle""/>
            <button customid=""SetRegion"" executeaction=""SetRegion""/>
            <button customid=""Save"" executeaction=""System.SaveDocument""/>
          </group>
        </tab>
      </ribbon>
    </definition>
  </application>
</dynamictoolbar>";

        [Fact]
        public void TheRibbonIsBuiltAtTheStartAndItsStatesFollowThePresentationOpened()
        {
            var host = AddinHost.Start("powerpoint", true, Definition);
            // The dictionary is read again after the presentation opens, so the test relies on its
            // entries giving the current state rather than a snapshot.
            var buttons = host.Buttons();
            // The new presentation has no slide yet to put a picture on.
            Assert.False(buttons["Images"].Enabled);
            Assert.True(buttons["SlideLibrary"].Enabled);

            host.OpenPresentation();
            Assert.True(buttons["Images"].Enabled);
        }

        [Fact]
        public void AGeneratedPresentationGetsItsDocumentsCultureAsLanguageWhenItsWindowIsActivated()
        {
            var host = AddinHost.Start("powerpoint", true, Definition);
            var presentation = host.OpenPresentation();
            // The definition's culture is auto, so the expected language ID comes from the
            // generated presentation rather than from the toolbar config.
            Assert.Equal(1031, (int)presentation.DefaultLanguageID);
        }

        [Fact]
        public void AnEventOfTheDefinitionRunsItsActionWhenPowerPointRaisesIt()
        {
            var host = AddinHost.Start("powerpoint", true, Definition);
            var presentation = host.OpenPresentation();

            // Adding a slide raises PresentationNewSlide, whose messagebox action is answered with
            // OK; exactly one box, holding the event's text, is expected.
            var shown = Modal.Answer(DialogResult.OK, () => presentation.Slides.Add(3, PowerPoint.PpSlideLayout.ppLayoutText));
            Assert.Contains("A slide was added", shown.Single());
        }

        [Fact]
        public void PicturesChartsIconsAndShapesNeedTheSlideViewWhileSlidesAndLayoutsDoNot()
        {
            var host = AddinHost.Start("powerpoint", true, Definition);
            host.OpenPresentation();
            var buttons = host.Buttons();
            var library = new[] { "Images", "Icons", "Charts", "Shapes", "SlideLibrary", "Layouts" };
            // In the normal view of an opened presentation, all six library buttons are enabled.
            Assert.All(library, id => Assert.True(buttons[id].Enabled));

            ((PowerPoint.Application)host.Application).ActiveWindow.ViewType = PowerPoint.PpViewType.ppViewSlideSorter;
            // States are computed again after the view change, so the next read reflects slide
            // sorter, where only the slide and layout libraries stay enabled.
            host.Addin().OfficeAddin.DynamicToolbar.UpdateState(true);
            Assert.Equal(new[] { "SlideLibrary", "Layouts" }, library.Where(id => buttons[id].Enabled));
        }

        [Fact]
        public void LayoutAndTagConditionsReadThePresentationAndTheSlideShown()
        {
            var host = AddinHost.Start("powerpoint", true, Definition);
            host.OpenPresentation();
            var buttons = host.Buttons();

            // The opened deck has a Chart layout and shows a Chart slide, so Chart is both enabled
            // and pressed; it has no Agenda layout and the shown slide is not a Title Slide, so
            // Agenda is neither.
            Assert.True(buttons["Chart"].Enabled);
            Assert.True(buttons["Chart"].Pressed);
            Assert.False(buttons["Agenda"].Enabled);
            Assert.False(buttons["Agenda"].Pressed);
            // Acme and Quarter are enabled by the presentation's Client and Quarter tags, the
            // latter matched against ^Q[1-4]$.
            Assert.True(buttons["Acme"].Enabled);
            Assert.True(buttons["Quarter"].Enabled);
            // A tag the presentation doesn't have matches nothing.
            Assert.False(buttons["Approved"].Enabled);
        }

        [Fact]
        public void SetDocumentPropertyWritesTheBuiltInPropertyOfThatNameOrElseACustomOne()
        {
            var host = AddinHost.Start("powerpoint", true, Definition);
            var presentation = host.OpenPresentation();
            // Title is a built-in property name, so the value goes there; Region is not, so it
            // becomes a custom property beside the Client one the deck already has, and each value
            // is the text after c:.
            host.Buttons()["SetTitle"].Click();
            host.Buttons()["SetRegion"].Click();

            var builtIn = ((DocumentProperties)presentation.BuiltInDocumentProperties).Cast<DocumentProperty>().ToDictionary(p => p.Name, p => p.Value);
            var custom = ((DocumentProperties)presentation.CustomDocumentProperties).Cast<DocumentProperty>().ToDictionary(p => p.Name, p => p.Value);
            Assert.Equal("Quarterly results", builtIn["Title"]);
            Assert.Equal(new[] { "Client", "Region" }, custom.Keys);
            Assert.Equal("North", custom["Region"]);
        }

        [Fact]
        public void SaveDocumentWritesThePresentationToItsFileButNotOverAReadOnlyOne()
        {
            var host = AddinHost.Start("powerpoint", true, Definition);
            var presentation = host.OpenPresentation();
            presentation.Slides[1].Shapes[1].TextFrame.TextRange.Text = "Revenue 2024";
            // Saving writes the edited text to the presentation's own file and leaves it marked as
            // saved.
            host.Buttons()["Save"].Click();
            Assert.Equal(MsoTriState.msoTrue, presentation.Saved);
            Assert.Contains("Revenue 2024", File.ReadAllText(presentation.FullName));

            // A second copy of the deck is opened read-only and edited, and it is the one the next
            // Save click is expected to leave alone.
            var file = OfficeFiles.Write(OfficeFiles.Deck, ".pptx");
            var readOnly = ((PowerPoint.Application)host.Application).Presentations.Open(file, MsoTriState.msoTrue);
            readOnly.Slides[1].Shapes[1].TextFrame.TextRange.Text = "Revenue 2024";
            // Save on the read-only presentation shows no box, leaves it unsaved and leaves the
            // file text equal to the deck that was written.
            var shown = Modal.Answer(DialogResult.OK, () => host.Buttons()["Save"].Click());
            Assert.Empty(shown);
            Assert.Equal(MsoTriState.msoFalse, readOnly.Saved);
            Assert.Equal(OfficeFiles.Deck, File.ReadAllText(file));
        }
    }
}
