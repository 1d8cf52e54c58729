using System;
using System.Windows.Forms;
using galvaTo.PInvoke;

namespace galvato.MicrosoftOfficeAddin.themed_listview
{
    /// <summary>
    /// A list view drawn in the Explorer theme (its hover and selection highlight) instead of the
    /// classic list look.
    /// </summary>
    public class ThemedListView : ListView
    {
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            UxTheme.SetWindowTheme(Handle, "explorer", null);
        }
    }
}
