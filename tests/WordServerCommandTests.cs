using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using galvato.MicrosoftOfficeAddin.DocumentBuilderApi;
using OfficeHost;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace galvato.MicrosoftOfficeAddin.Tests
{
    /// <summary>
    /// The client commands of a server transaction, run by the add-in's Word dispatcher on the
    /// document it works on, as the transaction loop hands them over.
    /// </summary>
    public class WordServerCommandTests
    {
        private const string Letter = @"<document><body>To: <bookmarkStart name=""Name""/>someone<bookmarkEnd name=""Name""/><p/>Items:<bookmarkStart name=""Items""/><bookmarkEnd name=""Items""/></body></document>";

        private static ClientCommand Command(string name, params object[] arguments)
        {
            return new ClientCommand { Name = name, Arguments = arguments };
        }

        private static void Execute(Host host, params ClientCommand[] commands)
        {
            var dispatcher = host.Addin().OfficeAddin.DefaultDispatcher;
            dispatcher.SetWorkDocument();
            dispatcher.ExecuteCommands(new ClientCommands { Commands = commands });
        }

        private static string Bookmark(Word.Document document, string name)
        {
            return document.Bookmarks.Cast<Word.Bookmark>().Single(b => b.Name == name).Range.Text;
        }

        [Fact]
        public void BookmarkAndFieldCommandsFillTheDocument()
        {
            var host = WordDocuments.Start();
            var document = host.Open(Letter);
            document.Select(0, 0);

            Execute(host,
                Command("ReplaceBookmark", "Name", "Mrs Smith"),
                Command("AddTextToBookmark", "Items", "one", true, "Heading 1", "First"),
                Command("AddTextToBookmark", "Items", " two", true, null, null),
                Command("InsertField", (int)Word.WdFieldType.wdFieldDocVariable, "Title", false));

            Assert.Equal("Mrs Smith", Bookmark(document, "Name"));
            Assert.Equal("one two", Bookmark(document, "Items"));
            Assert.Equal("one", Bookmark(document, "First"));
            Assert.Contains(@"<p style=""Heading 1"" />", document.WordOpenXML);
            Assert.Equal(" DOCVARIABLE Title ", document.Fields[1].Code.Text);
        }

        [Fact]
        public void VariableAndMetaInformationCommandsStoreValuesOfAnyLength()
        {
            var host = WordDocuments.Start();
            var document = host.Open(Letter);
            var information = new string('x', 40000) + "end";

            Execute(host,
                Command("SetVariableValue", "Customer", "ACME"),
                Command("WriteMetaInformation", "eDbsDocumentInfo", information));
            var dispatcher = host.Addin().OfficeAddin.WordDispatcher;
            Assert.Equal("ACME", dispatcher.GetVariableValue("Customer"));
            Assert.Equal(information, dispatcher.ReadMetaInformation("eDbsDocumentInfo"));
            Assert.Equal(3, document.Variables.Count);

            Execute(host, Command("WriteMetaInformation", "eDbsDocumentInfo", "short"));
            Assert.Equal("short", dispatcher.ReadMetaInformation("eDbsDocumentInfo"));
            Assert.Equal(2, document.Variables.Count);
        }

        [Fact]
        public void ProtectionAndRevisionCommandsSwitchThemOnAndOff()
        {
            var host = WordDocuments.Start();
            var document = host.Open(Letter);

            Execute(host, Command("EnableProtection", "wdAllowOnlyFormFields", true, "secret"), Command("EnableTrackRevisions"));
            Assert.Equal(Word.WdProtectionType.wdAllowOnlyFormFields, document.ProtectionType);
            Assert.True(document.TrackRevisions);

            Execute(host, Command("DisableProtection", "wrong"));
            Assert.Equal(Word.WdProtectionType.wdAllowOnlyFormFields, document.ProtectionType);
            Execute(host, Command("DisableProtection", "secret"), Command("DisableTrackRevisions"));
            Assert.Equal(Word.WdProtectionType.wdNoProtection, document.ProtectionType);
            Assert.False(document.TrackRevisions);
        }

        [Fact]
        public void PaperAndStyleCommandsSetUpTheDocument()
        {
            var host = WordDocuments.Start();
            var document = host.Open(@"<document><body>Letter<p/>Text<sectionBreak/>Appendix</body></document>");
            document.Select(0, 0);

            Execute(host,
                Command("SetPaperSettings", "2", "3"),
                Command("SetPaperSettings", 2, 4, 5L),
                Command("SetStyle", "@heading2"));
            Assert.Equal(new[] { 2, 3, 4, 5 }, new[]
            {
                (int)document.Sections[1].PageSetup.FirstPageTray, (int)document.Sections[1].PageSetup.OtherPagesTray,
                (int)document.Sections[2].PageSetup.FirstPageTray, (int)document.Sections[2].PageSetup.OtherPagesTray
            });
            Assert.Contains(@"<body>Letter<p style=""Heading 2"" />Text<sectionBreak />", document.WordOpenXML);
        }

        [Fact]
        public void DocumentCommandsInsertAndAppendServerFilesAndSaveTheResult()
        {
            var host = WordDocuments.Start();
            var document = host.Open(Letter);
            var data = Encoding.UTF8.GetBytes("<document><body>Inserted part</body></document>");
            var file = new FileInformation { FileData = data, Hash = new HexHashConverter().GetString(SHA1.Create().ComputeHash(data)), Extension = "xml" };
            var target = Path.Combine(AddinHost.ToolbarFolder, Guid.NewGuid().ToString("N") + ".txt");

            Execute(host,
                Command("InsertDocument", file, "Name"),
                Command("AppendDocument", file),
                Command("SaveAs", target, "txt", false));

            Assert.Equal(2, document.Sections.Count);
            Assert.StartsWith("To: someoneInserted part", document.Sections[1].Range.Text);
            Assert.StartsWith("Inserted part", document.Sections[2].Range.Text);
            Assert.Equal(target, document.FullName);
            Assert.StartsWith("To: someoneInserted part", File.ReadAllText(target));
        }

        [Fact]
        public void ACommandTheDispatcherCannotRunStopsTheCommandsAfterIt()
        {
            var host = WordDocuments.Start();
            host.Open(Letter);
            var dispatcher = host.Addin().OfficeAddin.WordDispatcher;

            Assert.Throws<MissingMethodException>(() => Execute(host,
                Command("SetVariableValue", "First", "1"),
                Command("SetPaperSettings", "two", 3),
                Command("SetVariableValue", "Second", "2")));
            Assert.Throws<MissingMethodException>(() => Execute(host, Command("FormatHardDisk")));
            Assert.Equal("1", dispatcher.GetVariableValue("First"));
            Assert.False(dispatcher.VariableExists("Second"));
        }
    }
}
