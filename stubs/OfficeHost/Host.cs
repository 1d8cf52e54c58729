// Stand-in for the Office application that loads the add-in: starts one host (application and add-in) and raises the add-in's lifecycle.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using AddinExpress.MSO;
using Excel = Microsoft.Office.Interop.Excel;
using Outlook = Microsoft.Office.Interop.Outlook;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Word = Microsoft.Office.Interop.Word;

namespace OfficeHost
{
    /// <summary>
    /// A started host: the Office application stand-in with the add-in loaded into it, as the
    /// host window shows it. Used without the window (tests), messages the add-in posts to itself
    /// are delivered by pumping the message loop, e.g. System.Windows.Forms.Application.DoEvents().
    /// </summary>
    public class Host
    {
        public const string AddinAssemblyName = "galvato.MicrosoftOfficeAddin.dll";

        /// <summary>
        /// Per kind: the ProgId of the host's application class, and the id and kind of the ribbon
        /// of its main window.
        /// </summary>
        private static readonly Dictionary<string, (string ProgId, string RibbonId, ADXRibbons Ribbon)> Kinds =
            new Dictionary<string, (string, string, ADXRibbons)>
            {
                ["word"] = ("Word.Application", "Microsoft.Word.Document", ADXRibbons.msrWordDocument),
                ["excel"] = ("Excel.Application", "Microsoft.Excel.Workbook", ADXRibbons.msrExcelWorkbook),
                ["powerpoint"] = ("PowerPoint.Application", "Microsoft.PowerPoint.Presentation", ADXRibbons.msrPowerPointPresentation),
                ["outlook"] = ("Outlook.Application", "Microsoft.Outlook.Explorer", ADXRibbons.msrOutlookExplorer)
            };

        private Host(string kind)
        {
            Kind = kind;
        }

        public static IEnumerable<string> KindNames => Kinds.Keys;

        /// <summary>
        /// word, excel, powerpoint or outlook.
        /// </summary>
        public string Kind { get; }

        /// <summary>
        /// The application object (the stand-in's ApplicationClass).
        /// </summary>
        public object Application { get; private set; }

        /// <summary>
        /// The add-in's module.
        /// </summary>
        public ADXAddinModule Module { get; private set; }

        public string RibbonId => Kinds[Kind].RibbonId;

        /// <summary>
        /// The host's main window, which the task panes belong to.
        /// </summary>
        public object Window { get; private set; }

        /// <summary>
        /// The ribbon tabs the add-in created for the host's main window.
        /// </summary>
        public IEnumerable<ADXRibbonTab> RibbonTabs =>
            Module.GetContainer().Components.OfType<ADXRibbonTab>().Where(t => t.Ribbons == Kinds[Kind].Ribbon);

        /// <summary>
        /// Starts the host: creates the application and the add-in found by its ProgId attribute in
        /// the add-in's assembly beside the host, connects them (AddinInitialize), loads the main
        /// window's ribbon (OnRibbonBeforeCreate), completes the startup (AddinStartupComplete) and
        /// opens the main window with its task panes. Throws InvalidOperationException when the
        /// kind, the application or the add-in is not found.
        /// </summary>
        public static Host Start(string kind)
        {
            if (kind == null || !Kinds.ContainsKey(kind))
            {
                throw new InvalidOperationException("usage: OfficeHost " + string.Join("|", KindNames));
            }

            // Under Mono an HTTP call made on a thread with a WinForms synchronization context may
            // wait for a continuation posted to that same thread, which the add-in's synchronous
            // server calls block; the host's thread keeps none.
            System.Windows.Forms.WindowsFormsSynchronizationContext.AutoInstall = false;
            System.Threading.SynchronizationContext.SetSynchronizationContext(null);
            var host = new Host(kind);
            var addinType = FindAddinType();
            host.Application = Activator.CreateInstance(FindApplicationType(Kinds[kind].ProgId));
            if (host.Application is Word.Application word)
            {
                // Started by the user, not by automation.
                word.Visible = true;
            }

            host.Module = (ADXAddinModule)Activator.CreateInstance(addinType);
            host.Module.ConnectHost(host.Application);
            host.Module.CreateRibbon(host.RibbonId);
            host.Module.CompleteStartup();
            host.Window = host.OpenWindow();
            host.Module.CreateTaskPanes(host.Window);
            host.CreateTaskPanesOfNewWindows();
            return host;
        }

        /// <summary>
        /// The host window closes: its task panes go and the add-in is told the host shuts down.
        /// </summary>
        public void Shutdown()
        {
            Module.DestroyTaskPanes(Window);
            Module.BeginShutdown();
        }

        private static Type FindAddinType()
        {
            var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AddinAssemblyName);
            if (!File.Exists(path))
            {
                throw new InvalidOperationException($"the add-in's assembly {path} is missing");
            }

            return Assembly.LoadFrom(path).GetTypes().FirstOrDefault(t => typeof(ADXAddinModule).IsAssignableFrom(t) && GetProgId(t) != null)
                ?? throw new InvalidOperationException($"the add-in class (an ADXAddinModule with a ProgId attribute) was not found in {path}");
        }

        private static Type FindApplicationType(string progId)
        {
            return Assembly.Load("OfficeStandIn").GetTypes().FirstOrDefault(t => GetProgId(t) == progId)
                ?? throw new InvalidOperationException($"no application class with ProgId {progId} in the Office stand-in");
        }

        private static string GetProgId(Type type)
        {
            return ((ProgIdAttribute)Attribute.GetCustomAttribute(type, typeof(ProgIdAttribute)))?.Value;
        }

        /// <summary>
        /// A document window opened later gets its task panes when it is first activated, as in
        /// Office (Outlook's panes belong to its one explorer).
        /// </summary>
        private void CreateTaskPanesOfNewWindows()
        {
            switch (Application)
            {
                case Word.Application word:
                    word.WindowActivate += (document, window) => Module.CreateTaskPanes(window);
                    break;
                case Excel.Application excel:
                    excel.WindowActivate += (workbook, window) => Module.CreateTaskPanes(window);
                    break;
                case PowerPoint.Application powerPoint:
                    powerPoint.WindowActivate += (presentation, window) => Module.CreateTaskPanes(window);
                    break;
            }
        }

        /// <summary>
        /// Opens the host's main window as the application starts with it: a new blank document
        /// (Word, Excel, PowerPoint) or the explorer (Outlook, which later asks for an inspector's
        /// ribbon when the first inspector of its kind opens).
        /// </summary>
        private object OpenWindow()
        {
            switch (Application)
            {
                case Word.Application word:
                    word.Documents.Add();
                    return word.ActiveWindow;
                case Excel.Application excel:
                    excel.Workbooks.Add();
                    return excel.ActiveWindow;
                case PowerPoint.Application powerPoint:
                    powerPoint.Presentations.Add();
                    return powerPoint.ActiveWindow;
                default:
                    var outlook = (Outlook.ApplicationClass)Application;
                    var inspectorRibbons = new HashSet<string>();
                    // Outlook asks for the ribbon of an inspector's kind when the first one opens.
                    outlook.NewInspector += inspector =>
                    {
                        var ribbonId = ((Outlook.MailItem)inspector.CurrentItem).Sent ? "Microsoft.Outlook.Mail.Read" : "Microsoft.Outlook.Mail.Compose";
                        if (inspectorRibbons.Add(ribbonId))
                        {
                            Module.CreateRibbon(ribbonId);
                        }
                    };
                    outlook.Start();
                    return outlook.ActiveExplorer();
            }
        }

        /// <summary>
        /// The content of the active document as the host window shows it: the file the stand-in
        /// would save it to (Word's WordOpenXML, Excel, PowerPoint), or the mails selected in the
        /// explorer (Outlook).
        /// </summary>
        public string GetDocumentText()
        {
            var file = Path.Combine(Path.GetTempPath(), "OfficeHost-" + Guid.NewGuid().ToString("N"));
            switch (Application)
            {
                case Word.Application word:
                    return word.Documents.Count > 0 ? word.ActiveDocument.WordOpenXML : string.Empty;
                case Excel.Application excel:
                    excel.ActiveWorkbook?.SaveCopyAs(file);
                    break;
                case PowerPoint.Application powerPoint when powerPoint.Presentations.Count > 0:
                    powerPoint.ActivePresentation.SaveCopyAs(file);
                    break;
                case Outlook.Application outlook:
                    var selection = outlook.ActiveExplorer()?.Selection.OfType<Outlook.MailItem>() ?? Enumerable.Empty<Outlook.MailItem>();
                    return string.Join(Environment.NewLine + Environment.NewLine, selection.Select(m => m.Subject + Environment.NewLine + m.Body));
            }

            if (!File.Exists(file))
            {
                return string.Empty;
            }

            var text = File.ReadAllText(file);
            File.Delete(file);
            return text;
        }
    }
}
