/*
 * Runs the library page's insert entry points in PowerPoint: the before and after insert events,
 * slides and pictures given as Base64, clipboard content and text fields. A presentation is opened
 * first and the page is taken from the host. Boxes raised by the events are answered through
 * Modal.Answer so that the calls return. Results are read from the slides, the designs and the
 * window's shown slide.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Xunit;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace galvato.MicrosoftOfficeAddin.Tests
{
    /// <summary>
    /// Content the library page inserts into a presentation through its script layer, and the
    /// text fields filled from the document variables.
    /// </summary>
    public class PowerPointLibraryTests
    {
        /// <summary>
        /// Content kinds passed to BeforeInsertContent and AfterInsertContent; the definition's
        /// before event targets Slides only.
        /// </summary>
        private const int Images = 0;
        private const int Slides = 4;

        private const string Definition = @"<?xml version=""1.0"" encoding=""utf-8""?>
<dynamictoolbar>
  <config projectname=""Sample"" majorversion=""1"" minorversion=""0"" culture=""auto"" hash=""0""><files/></config>
  <actions><MessageBoxYesNo id=""AskSlides"" text=""Insert these slides?""/></actions>
  <application target=""PowerPoint"">
    <definition>
      <event id=""System.Library.BeforeInsertContent"" target=""Slides"" executeaction=""AskSlides""/>
      <event id=""System.Library.AfterInsertContent"" executeaction=""messagebox:Inserted""/>
    </definition>
  </application>
</dynamictoolbar>";

        /// <summary>
        /// One Corporate design with a Chart layout, and one slide whose title holds the field
        /// &lt;[Client]&gt;, escaped for XML.
        /// </summary>
        private const string LibrarySlide = @"<presentation>
  <design name=""Corporate"">
    <master/>
    <layout name=""Chart"" type=""ppLayoutText"">
      <shape name=""Title 1"" placeholder=""ppPlaceholderTitle"" left=""60"" top=""30"" width=""840"" height=""100""><text/></shape>
    </layout>
  </design>
  <slide layout=""Chart""><shape name=""Title 1"" placeholder=""ppPlaceholderTitle"" left=""60"" top=""30"" width=""840"" height=""100""><text>Offer for &lt;[Client]&gt;</text></shape></slide>
</presentation>";

        [Fact]
        public void TheLibraryEventsRunAroundAnInsertAndPicturesNeedTheSlideView()
        {
            var host = AddinHost.Start("powerpoint", true, Definition);
            host.OpenPresentation();
            var page = host.LibraryPage();

            var result = true;
            // Answering No to the slide question makes BeforeInsertContent return false, and
            // answering Yes makes it return true.
            Assert.Contains("Insert these slides?", Modal.Answer(DialogResult.No, () => result = page.BeforeInsertContent(Slides)).Single());
            Assert.False(result);
            Modal.Answer(DialogResult.Yes, () => result = page.BeforeInsertContent(Slides));
            Assert.True(result);
            // The after event shows its box only when the insert is reported as done; with false,
            // no box is expected.
            Assert.Contains("Inserted", Modal.Answer(DialogResult.OK, () => page.AfterInsertContent(Slides, true)).Single());
            Assert.Empty(Modal.Answer(DialogResult.OK, () => page.AfterInsertContent(Slides, false)));

            // Pictures pass without a question in the slide view but are refused in slide sorter.
            Assert.True(page.BeforeInsertContent(Images));
            ((PowerPoint.Application)host.Application).ActiveWindow.ViewType = PowerPoint.PpViewType.ppViewSlideSorter;
            Assert.False(page.BeforeInsertContent(Images));
        }

        [Fact]
        public void ALibrarySlideIsInsertedAfterTheSlideShownWithItsFieldsFilledFromTheDocumentVariables()
        {
            var host = AddinHost.Start("powerpoint", true, Definition);
            var presentation = host.OpenPresentation();

            var inserted = false;
            Modal.Answer(DialogResult.OK, () => inserted = host.LibraryPage().InsertSlideFromBase64(Convert.ToBase64String(Encoding.UTF8.GetBytes(LibrarySlide))));

            Assert.True(inserted);

            // The slide goes in after slide 1, the one shown, so it becomes slide 2 of three and
            // the window moves to it.
            Assert.Equal(3, presentation.Slides.Count);
            // The field <[Client]> is expected to be filled from the Client document variable.
            Assert.Equal("Offer for ACME", presentation.Slides[2].Texts()[0]);
            Assert.Equal(2, ((PowerPoint.Slide)presentation.Windows[1].View.Slide).SlideIndex);
        }

        [Fact]
        public void APictureFromTheLibraryIsCentredOnTheSlideShown()
        {
            var host = AddinHost.Start("powerpoint", true, Definition);
            var presentation = host.OpenPresentation();

            var inserted = false;
            Modal.Answer(DialogResult.OK, () => inserted = host.LibraryPage().InsertPictureFromBase64(Convert.ToBase64String(OfficeFiles.Png(200, 100)), "200", "100"));

            Assert.True(inserted);

            var picture = presentation.Slides[1].Shapes.Cast<PowerPoint.Shape>().Single(s => s.Type == MsoShapeType.msoPicture);
            // The expected 150 by 75 is three quarters of the 200 by 100 given, and the position
            // fits centring on a 960 by 540 slide: left (960 − 150) / 2 = 405, top (540 − 75) / 2
            // = 232.5.
            Assert.Equal(new[] { 405f, 232.5f, 150f, 75f }, new[] { picture.Left, picture.Top, picture.Width, picture.Height });
        }

        [Fact]
        public void SlidesFromTheClipboardArePastedAfterTheSlideShownInItsDesignAndTextOntoTheSlideShown()
        {
            var host = AddinHost.Start("powerpoint", true, Definition);
            var presentation = host.OpenPresentation();

            // The field is replaced with Globex before encoding, so the pasted title needs no
            // variable.
            var package = Convert.ToBase64String(Encoding.UTF8.GetBytes(LibrarySlide.Replace("&lt;[Client]&gt;", "Globex")));
            Assert.True(host.LibraryPage().InsertContentFromClipboard(package, "PowerPoint 14.0 Slides Package"));
            Assert.True(host.LibraryPage().InsertContentFromClipboard(Convert.ToBase64String(Encoding.UTF8.GetBytes("Prices on request")), "Text"));

            // The slide package lands after slide 1, keeping Revenue first and Results last, and
            // the deck is expected to hold the single design Corporate.
            Assert.Equal(new[] { "Revenue", "Offer for Globex", "Results" }, presentation.Slides.Cast<PowerPoint.Slide>().Select(s => s.Texts()[0]));
            Assert.Equal(new[] { "Corporate" }, presentation.Designs.Cast<PowerPoint.Design>().Select(d => d.Name));
            // The pasted slide is now the one shown, so the text is expected there as its second
            // text.
            Assert.Equal(new[] { "Offer for Globex", "Prices on request" }, presentation.Slides[2].Texts());
        }

        [Fact]
        public void ATextFieldGoesIntoTheSelectedTextOnly()
        {
            var host = AddinHost.Start("powerpoint", true, Definition);
            var presentation = host.OpenPresentation();
            var page = host.LibraryPage();
            Assert.False(page.InsertTextField("Client"));

            ((PowerPoint.TextRangeClass)presentation.Slides[1].Shapes[1].TextFrame.TextRange).Select();
            Assert.True(page.InsertTextField("Client"));
            // Though the whole title is selected, the field is expected after its text rather than
            // in place of it.
            Assert.Equal("Revenue<[Client]>", presentation.Slides[1].Texts()[0]);
        }
    }
}
