using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using OfficeHost;

namespace galvato.MicrosoftOfficeAddin.Tests
{
    /// <summary>
    /// Plays the server's web pages, which the browser here cannot load (it has no engine): the
    /// page calls the window.external its window made, as the page's script would.
    /// </summary>
    public static class WebPage
    {
        /// <summary>
        /// Runs an action; each web dialog it opens is loaded as by its browser (the blank page
        /// completed, it navigates to the server's page) and handed with its window.external to
        /// the page's script, which may close it. Other modal windows are recorded with their texts
        /// and closed with the answer, as Modal does.
        /// </summary>
        public static List<string> Answer(Action<WebDialogHost, WebDialogScriptLayer> page, Action action, DialogResult answer = DialogResult.OK)
        {
            var shown = new List<string>();
            var handled = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal && handled.Add(f)).ToList())
                    {
                        if (form is WebDialogHost dialog)
                        {
                            // Posted, not run in the tick, so that the windows the page opens are
                            // answered too.
                            dialog.BeginInvoke((Action)(() =>
                            {
                                dialog.Navigate();
                                page(dialog, (WebDialogScriptLayer)dialog.webBrowser.ObjectForScripting);
                            }));
                        }
                        else
                        {
                            shown.Add(string.Join("\n", Modal.Texts(form)));
                            form.DialogResult = answer;
                        }
                    }
                };
                timer.Start();
                action();
            }
            return shown;
        }

        /// <summary>
        /// The server page the dialog's browser was sent to (the engineless browser keeps none).
        /// </summary>
        public static Uri Url(this WebDialogHost dialog)
        {
            return (Uri)typeof(WebDialogHost).GetField("_uri", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
        }

        /// <summary>
        /// Shows the task pane of a host window (by default the main one) as the host docks it and
        /// returns the window.external of the side panel page it loads. The page is loaded for the
        /// session; without one, the add-in tries to sign in first, and says the server is away.
        /// </summary>
        public static WebPanelScriptLayer Panel(this Host host, object window = null)
        {
            var pane = host.Addin().OfficeAddinTaskPane[window ?? host.Window];
            using (var hostWindow = new Form())
            {
                hostWindow.Controls.Add(pane.Control);
                hostWindow.Show();
                pane.Visible = true;
                Modal.Answer(DialogResult.OK, Application.DoEvents);
                hostWindow.Controls.Remove(pane.Control);
            }

            var taskPaneHost = Application.OpenForms.OfType<TaskPaneHost>().Last(h => h.TaskPane == pane.Control);
            return (WebPanelScriptLayer)taskPaneHost.Controls.OfType<WebBrowser>().Single().ObjectForScripting;
        }
    }
}
