using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace galvato.MicrosoftOfficeAddin.Tests
{
    /// <summary>
    /// Answers the modal windows an action opens, so that no test waits on one: each window shown
    /// while the action runs is recorded with its texts and closed with the given answer, after
    /// <c>fill</c>, when given, has filled it in as the user would.
    /// </summary>
    public static class Modal
    {
        public static List<string> Answer(DialogResult answer, Action action, Action<Form> fill = null)
        {
            var shown = new List<string>();
            var before = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal && !before.Contains(f)).ToList())
                    {
                        fill?.Invoke(form);
                        shown.Add(string.Join("\n", Texts(form)));
                        form.DialogResult = answer;
                    }
                };
                timer.Start();
                action();
            }
            return shown;
        }

        private static IEnumerable<string> Texts(Control control)
        {
            yield return control.Text;
            // Mono's message box draws its text rather than holding it in a label.
            var message = control.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            if (message != null)
            {
                yield return (string)message.GetValue(control);
            }
            foreach (Control child in control.Controls)
            {
                foreach (var text in Texts(child))
                {
                    yield return text;
                }
            }
        }
    }
}
