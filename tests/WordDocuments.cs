using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using OfficeHost;
using Word = Microsoft.Office.Interop.Word;

namespace galvato.MicrosoftOfficeAddin.Tests
{
    /// <summary>
    /// Starts Word behind the check with a definition of actions and opens a document of the
    /// stand-in's file format, as the user would have it open when clicking.
    /// </summary>
    public static class WordDocuments
    {
        public static Host Start(string actions = "", string definition = "")
        {
            return AddinHost.Start("word", true, @"<?xml version=""1.0"" encoding=""utf-8""?>
<dynamictoolbar>
  <config projectname=""Sample"" majorversion=""1"" minorversion=""0"" culture=""en-US"" hash=""0""><files/></config>
  <actions>" + actions + @"</actions>
  <application target=""Word""><definition>" + definition + @"</definition></application>
</dynamictoolbar>");
        }

        /// <summary>
        /// A document the server generated for this project, its server object at the path.
        /// </summary>
        public static string SystemDocument(string path)
        {
            return @"<document><variables><variable name=""eDbsPath"">" + path + @"</variable>
  <variable name=""EdbsDocumentInfo"">&lt;documentinfo projectname=""Sample""/&gt;</variable></variables><body>Letter</body></document>";
        }

        /// <summary>
        /// The add-in's log of the run so far, e.g. the server transactions it began.
        /// </summary>
        public static string Log()
        {
            using (var log = new StreamReader(new FileStream(AddinHost.LogFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                return log.ReadToEnd();
            }
        }

        public static Word.Document Open(this Host host, string content)
        {
            var file = Path.Combine(AddinHost.ToolbarFolder, Path.GetRandomFileName() + ".xml");
            File.WriteAllText(file, content);
            var document = ((Word.Application)host.Application).Documents.Open(file);
            host.Addin().OfficeAddin.DynamicToolbar.UpdateState(true);
            Application.DoEvents();
            return document;
        }

        /// <summary>
        /// Places the cursor, or selects the text between the positions.
        /// </summary>
        public static void Select(this Word.Document document, int start, int end)
        {
            object from = start, to = end;
            document.Range(ref from, ref to).Select();
        }

        /// <summary>
        /// Runs an action value as a click would, answering the windows it opens (by default with
        /// OK): the action's result and the texts of those windows.
        /// </summary>
        public static (bool Result, List<string> Shown) Execute(this Host host, string actionValue, bool pressed = true, DialogResult answer = DialogResult.OK)
        {
            var result = false;
            var shown = Modal.Answer(answer, () => result = host.Addin().OfficeAddin.DynamicToolbar.ExecuteActionValue(actionValue, pressed));
            return (result, shown);
        }
    }
}
