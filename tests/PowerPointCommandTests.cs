/*
 * Starts the add-in in PowerPoint with a definition that holds only its config, opens a
 * presentation and runs client commands on it through ExecuteCommands. It then checks slides,
 * layouts, shapes, footers, tags and the saved file through the interop objects. Each test builds
 * its own host. The commands of one call are expected to apply in the order given, since later
 * ones act on slides that earlier ones inserted.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Office.Core;
using Xunit;
using static galvato.MicrosoftOfficeAddin.Tests.OfficeFiles;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace galvato.MicrosoftOfficeAddin.Tests
{
    /// <summary>
    /// The client commands of a server transaction run on the presentation the user works in.
    /// </summary>
    public class PowerPointCommandTests
    {
        private const string Definition = @"<?xml version=""1.0"" encoding=""utf-8""?>
<dynamictoolbar>
  <config projectname=""Sample"" majorversion=""1"" minorversion=""0"" culture=""auto"" hash=""0""><files/></config>
</dynamictoolbar>";

        private static readonly string[] None = new string[0];

        [Fact]
        public void SlideCommandsInsertShowAndDeleteSlides()
        {
            var host = AddinHost.Start("powerpoint", true, Definition);
            var presentation = host.OpenPresentation();

            // Traced from the opened deck of a Chart slide then a Title Slide: the Title insert at
            // Last gives Chart, Title, Title; the Chart insert at First gives Chart, Chart, Title,
            // Title; deleting the first Title Slide leaves Chart, Chart, Title Slide.
            host.ExecuteCommands(
                Command("InsertSlide", "ppLayoutTitle", "Last", true),
                Command("InsertSlide2", "Chart", "First", true, 0, false),
                Command("DeleteSlideByLayout", "Title Slide", "First"),
                Command("GotoSlide", 99));

            Assert.Equal(new[] { "Chart", "Chart", "Title Slide" }, presentation.Slides.Cast<PowerPoint.Slide>().Select(s => ((PowerPoint.CustomLayoutClass)s.CustomLayout).MatchingName));
            Assert.Equal(new[] { "", "" }, presentation.Slides[1].Texts());
            // GotoSlide asks for slide 99 of three, and the window is expected on the last one,
            // index 3.
            Assert.Equal(3, ((PowerPoint.Slide)presentation.Windows[1].View.Slide).SlideIndex);
        }

        [Fact]
        public void TextCommandsFillTheTitleSlidePlaceholdersAndNamedShapes()
        {
            var host = AddinHost.Start("powerpoint", true, Definition);
            var presentation = host.OpenPresentation();

            // SetTitle and SetSubtitle are expected on slide 2, the title slide, while the window
            // shows slide 1; SetPlaceholderText writes placeholder 2 of the slide shown.
            host.ExecuteCommands(
                Command("SetTitle", "Quarterly results"),
                Command("SetSubtitle", "Q3"),
                Command("SetPlaceholderText", 2, "Revenue grew", "CurrentSlide", None),
                Command("SetShapeText", "Label", "Slide <slidenumber/> of <slidecount/>", "SlideMaster"));

            Assert.Equal(new[] { "Quarterly results", "Q3" }, presentation.Slides[2].Texts());
            Assert.Equal(new[] { "Revenue", "Revenue grew" }, presentation.Slides[1].Texts());
            // <slidenumber/> becomes the slide number field, read back as <#>, while <slidecount/>
            // becomes the count at that moment, 2.
            Assert.Equal("Slide <#> of 2", presentation.SlideMaster.Shapes["Label"].TextFrame.TextRange.Text);
        }

        [Fact]
        public void ShapeCommandsSizeHideAndFillTheShapesTheyName()
        {
            var host = AddinHost.Start("powerpoint", true, Definition);
            var presentation = host.OpenPresentation();
            var picture = Png(20, 10);

            host.ExecuteCommands(
                Command("SetShapeBounds", "^Logo$", 800, -1, 120, -1, true, "SlideMaster", None),
                Command("SetShapeVisibility", false, "^Logo$", "SlideMaster", None),
                Command("SetShapeImageFill", picture, "^Title", "Slides", None));

            var logo = presentation.SlideMaster.Shapes["Logo"];
            // Left and width take the given 800 and 120; top and height, passed as -1, are not
            // taken as given and end at the expected 10 and 60.
            Assert.Equal(new[] { 800f, 10f, 120f, 60f }, new[] { logo.Left, logo.Top, logo.Width, logo.Height });
            Assert.Equal(MsoTriState.msoFalse, logo.Visible);
            // Splitting the document text on the fill element gives one more piece than there are
            // matches, so 2 means two shapes whose names start with Title got the picture.
            Assert.Equal(2, host.GetDocumentText().Split(new[] { "<fill>" + Convert.ToBase64String(picture) + "</fill>" }, StringSplitOptions.None).Length - 1);
        }

        [Fact]
        public void FooterTagAndSaveAsCommandsChangeAndSaveThePresentation()
        {
            var host = AddinHost.Start("powerpoint", true, Definition);
            var presentation = host.OpenPresentation();
            var file = Path.Combine(AddinHost.ToolbarFolder, "Results.pptx");

            host.ExecuteCommands(
                Command("SetHeadersFooters", "Confidential", "Footer", "Slides, SlideMaster", true),
                Command("SetTag", "Client", "Globex"),
                Command("SaveAs", file, "pptx", false));

            Assert.All(presentation.Slides.Cast<PowerPoint.Slide>().Select(s => s.HeadersFooters.Footer).Append(presentation.SlideMaster.HeadersFooters.Footer), footer =>
            {
                Assert.Equal("Confidential", footer.Text);
                Assert.Equal(MsoTriState.msoTrue, footer.Visible);
            });
            Assert.Equal("Globex", presentation.Tags["Client"]);
            Assert.Equal(file, presentation.FullName);
            Assert.Contains("<tag name=\"Client\">Globex</tag>", File.ReadAllText(file));

            // An empty presentation has no slide for CurrentSlide or TitleSlide to reach, yet the
            // SlideMaster part of the scope is still expected to take the footer.
            presentation = host.OpenPresentation("<presentation/>");
            host.ExecuteCommands(Command("SetHeadersFooters", "Draft", "Footer", "CurrentSlide, TitleSlide, SlideMaster", true));
            Assert.Equal("Draft", presentation.SlideMaster.HeadersFooters.Footer.Text);
        }
    }
}
