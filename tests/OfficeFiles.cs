using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using galvato.MicrosoftOfficeAddin.DocumentBuilderApi;
using OfficeHost;
using Excel = Microsoft.Office.Interop.Excel;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace galvato.MicrosoftOfficeAddin.Tests
{
    /// <summary>
    /// Presentations and workbooks in the stand-ins' own file formats, opened as the user opens
    /// them, and the add-in's parts the PowerPoint and Excel jobs go through.
    /// </summary>
    public static class OfficeFiles
    {
        /// <summary>
        /// A presentation with a design of two layouts, tags holding the document variables, and a
        /// chart slide before a title slide.
        /// </summary>
        public const string Deck = @"<presentation>
  <builtInProperties><property name=""Title"" type=""msoPropertyTypeString"">Results</property></builtInProperties>
  <customProperties><property name=""Client"" type=""msoPropertyTypeString"">ACME</property></customProperties>
  <tags>
    <tag name=""Client"">ACME</tag>
    <tag name=""Quarter"">Q3</tag>
    <tag name=""EdbsDocumentInfo"">&lt;documentinfo culture=""de-DE""&gt;&lt;content&gt;&lt;document&gt;&lt;variables&gt;&lt;Client&gt;ACME&lt;/Client&gt;&lt;Sender&gt;&lt;Name&gt;Ann&lt;/Name&gt;&lt;/Sender&gt;&lt;/variables&gt;&lt;/document&gt;&lt;/content&gt;&lt;/documentinfo&gt;</tag>
  </tags>
  <design name=""Corporate"">
    <master>
      <shape name=""Logo"" type=""msoPicture"" left=""860"" top=""10"" width=""80"" height=""40""/>
      <shape name=""Label"" type=""msoTextBox"" left=""20"" top=""500"" width=""300"" height=""30""><text/></shape>
    </master>
    <layout name=""Title Slide"" type=""ppLayoutTitle"">
      <shape name=""Title 1"" placeholder=""ppPlaceholderCenterTitle"" left=""60"" top=""80"" width=""840"" height=""180""><text/></shape>
      <shape name=""Subtitle 2"" placeholder=""ppPlaceholderSubtitle"" left=""60"" top=""280"" width=""840"" height=""120""><text/></shape>
    </layout>
    <layout name=""Chart"" type=""ppLayoutText"">
      <shape name=""Title 1"" placeholder=""ppPlaceholderTitle"" left=""60"" top=""30"" width=""840"" height=""100""><text/></shape>
      <shape name=""Text Placeholder 2"" placeholder=""ppPlaceholderBody"" left=""60"" top=""140"" width=""840"" height=""340""><text/></shape>
    </layout>
  </design>
  <slide layout=""Chart"">
    <shape name=""Title 1"" placeholder=""ppPlaceholderTitle"" left=""60"" top=""30"" width=""840"" height=""100""><text>Revenue</text></shape>
    <shape name=""Text Placeholder 2"" placeholder=""ppPlaceholderBody"" left=""60"" top=""140"" width=""840"" height=""340""><text/></shape>
  </slide>
  <slide layout=""Title Slide"">
    <shape name=""Title 1"" placeholder=""ppPlaceholderCenterTitle"" left=""60"" top=""80"" width=""840"" height=""180""><text>Results</text></shape>
    <shape name=""Subtitle 2"" placeholder=""ppPlaceholderSubtitle"" left=""60"" top=""280"" width=""840"" height=""120""><text/></shape>
  </slide>
</presentation>";

        /// <summary>
        /// A workbook whose first sheet is protected.
        /// </summary>
        public const string Book = @"<workbook>
  <sheet name=""Locked"" protected=""true""><cell ref=""A1"">Rates</cell></sheet>
  <sheet name=""Data""><cell ref=""A1"">Client</cell><cell ref=""B2"" type=""Double"">12.5</cell></sheet>
</workbook>";

        public static PowerPoint.Presentation OpenPresentation(this Host host, string content = Deck)
        {
            var presentation = ((PowerPoint.Application)host.Application).Presentations.Open(Write(content, ".pptx"));
            Application.DoEvents();
            return presentation;
        }

        public static Excel.Workbook OpenWorkbook(this Host host, string content = Book)
        {
            var workbook = ((Excel.Application)host.Application).Workbooks.Open(Write(content, ".xlsx"));
            Application.DoEvents();
            return workbook;
        }

        public static string Write(string content, string extension)
        {
            var file = Path.Combine(AddinHost.ToolbarFolder, Guid.NewGuid().ToString("N") + extension);
            File.WriteAllText(file, content);
            return file;
        }

        /// <summary>
        /// The window.external object of a library page (the page itself can't run here).
        /// </summary>
        public static WebDialogScriptLayer LibraryPage(this Host host)
        {
            var layer = new PresentationLayer(new ServiceLayer(OfficeAddinSettings.SettingDefaultServer), host.Addin().OfficeAddin);
            return new WebDialogScriptLayer(layer, new WebDialogHost(layer, layer.AbsoluteUri("Office/Images"), null));
        }

        /// <summary>
        /// Runs the client commands of a transaction on the document the user works in, as the
        /// transaction loop hands them to the dispatcher.
        /// </summary>
        public static void ExecuteCommands(this Host host, params ClientCommand[] commands)
        {
            var dispatcher = host.Addin().OfficeAddin.DefaultDispatcher;
            dispatcher.SetWorkDocument();
            dispatcher.ExecuteCommands(new ClientCommands { Commands = commands });
        }

        public static ClientCommand Command(string name, params object[] arguments)
        {
            return new ClientCommand { Name = name, Arguments = arguments };
        }

        public static string[] Texts(this PowerPoint.Slide slide)
        {
            return slide.Shapes.Cast<PowerPoint.Shape>().Where(s => s.HasTextFrame == Microsoft.Office.Core.MsoTriState.msoTrue).Select(s => s.TextFrame.TextRange.Text).ToArray();
        }

        public static byte[] Png(int width, int height)
        {
            using (var bitmap = new Bitmap(width, height))
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }
    }
}
