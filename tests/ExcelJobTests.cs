using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Xunit;
using static galvato.MicrosoftOfficeAddin.Tests.OfficeFiles;
using Excel = Microsoft.Office.Interop.Excel;

namespace galvato.MicrosoftOfficeAddin.Tests
{
    /// <summary>
    /// The add-in in Excel: its ribbon and states, its actions on the workbook, the library page's
    /// inserts and the client commands of a server transaction.
    /// </summary>
    public class ExcelJobTests
    {
        private const string Definition = @"<?xml version=""1.0"" encoding=""utf-8""?>
<dynamictoolbar>
  <config projectname=""Sample"" majorversion=""1"" minorversion=""0"" culture=""auto"" hash=""0""><files/></config>
  <actions><SetDocumentProperty id=""SetClient"" name=""Client"" value=""c:ACME""/></actions>
  <application target=""Excel"">
    <definition>
      <ribbon id=""Microsoft.Excel.Workbook"">
        <tab customid=""Workbook"" caption=""galvato"">
          <group customid=""Library"" caption=""Library"">
            <button customid=""Images"" executeaction=""System.Library.Images""/>
            <button customid=""SetClient"" executeaction=""SetClient""/>
            <button customid=""Save"" executeaction=""System.SaveDocument""/>
          </group>
        </tab>
      </ribbon>
    </definition>
  </application>
</dynamictoolbar>";

        [Fact]
        public void TheRibbonIsBuiltAtTheStartAndItsStatesFollowTheSheetShown()
        {
            var host = AddinHost.Start("excel", true, Definition);
            var buttons = host.Buttons();
            Assert.True(buttons["Images"].Enabled);

            var workbook = host.OpenWorkbook();
            Assert.False(buttons["Images"].Enabled);

            workbook.Worksheets["Data"].Activate();
            Application.DoEvents();
            Assert.True(buttons["Images"].Enabled);
        }

        [Fact]
        public void SetDocumentPropertyAndSaveDocumentWriteTheWorkbook()
        {
            var host = AddinHost.Start("excel", true, Definition);
            var workbook = host.OpenWorkbook();
            host.Buttons()["SetClient"].Click();
            host.Buttons()["Save"].Click();

            Assert.True(workbook.Saved);
            Assert.Contains("<property name=\"Client\" type=\"msoPropertyTypeString\">ACME</property>", File.ReadAllText(workbook.FullName));
        }

        [Fact]
        public void LibraryPicturesAndTextFieldsGoToTheActiveCell()
        {
            var host = AddinHost.Start("excel", true, Definition);
            var workbook = host.OpenWorkbook();
            workbook.Worksheets["Data"].Activate();
            var page = host.LibraryPage();

            Assert.True(page.InsertTextField("Client"));
            Assert.True(page.InsertPictureFromBase64(Convert.ToBase64String(Png(200, 100)), "200", "100"));

            Assert.Equal("<[Client]>", workbook.Worksheets["Data"].Range["A1"].Value);
            Assert.Contains("<picture left=\"0\" top=\"0\" width=\"150\" height=\"75\">", host.GetDocumentText());
        }

        [Fact]
        public void WorksheetCommandsAddASheetFillItsCellsAndHeadersAndSaveTheWorkbook()
        {
            var host = AddinHost.Start("excel", true, Definition);
            var workbook = host.OpenWorkbook();
            var file = Path.Combine(AddinHost.ToolbarFolder, "Results.xlsx");

            host.ExecuteCommands(
                Command("AddWorkSheet", "Summary"),
                Command("InsertValue", "A1", "Total"),
                Command("InsertValue", "B1", 42),
                Command("InsertRow", 1),
                Command("InsertColumn", 1),
                Command("SetHeader", 1, "Q3"),
                Command("SetFooter", 2, "Confidential"),
                Command("SaveAs", file, "xlsx"));

            var summary = (Excel.Worksheet)workbook.ActiveSheet;
            Assert.Equal("Summary", summary.Name);
            Assert.Equal(new object[] { null, "Total", 42 }, new[] { "A2", "B2", "C2" }.Select(cell => summary.Range[cell].Value));
            Assert.Equal(new[] { "Q3", "Confidential" }, new[] { summary.PageSetup.CenterHeader, summary.PageSetup.RightFooter });
            Assert.Equal(file, workbook.FullName);
            Assert.Contains("<sheet name=\"Summary\"", File.ReadAllText(file));

            var shown = Modal.Answer(DialogResult.OK, () => host.ExecuteCommands(Command("SaveAs", Path.Combine(AddinHost.ToolbarFolder, "missing", "Results.xlsx"), "xlsx")));
            Assert.Contains("Error Saving file", shown.Single());
            Assert.Equal(file, workbook.FullName);
        }
    }
}
