/*
 * Bridges a WebDialogHost form and the script it hosts, exposed to COM so the page can call in.
 * Form load and closing are forwarded to Show and Close methods looked up on the window site,
 * which lets the script veto closing. The script can in turn close or resize the window, set its
 * result, and read or set the service session token.
 */
using System;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;
using System.Reflection;

namespace galvato.MicrosoftOfficeAddin
{
    [System.Runtime.InteropServices.ComVisible(true)]
    public class WebDialogScriptLayer : ScriptLayerBase
    {
        public WebDialogScriptLayer(PresentationLayer presentationLayer, WebDialogHost form) : base(presentationLayer)
        {
            _form = form;
            _form.FormClosing += _form_FormClosing;
            _form.Load += _form_Load;
        }

        private WebDialogHost _form;
        private readonly bool _forceClose;

        void _form_Load(object sender, EventArgs e)
        {
            var show = GetSiteMethod("Show");
            if (show != null)
                show.Invoke(WindowSite, null);
        }

        void _form_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_forceClose)
            {
                e.Cancel = false;
                return;
            }
            // If the site has no Close method, the close goes ahead untouched.
            var close = GetSiteMethod("Close");
            if (close != null)
            {
                var args = new CloseEventArgs();
                // Seeded with the current cancel state so the script can see it and override it;
                // its decision is copied back onto the form event.
                args.Cancel = (e.Cancel);
                close.Invoke(WindowSite, new object[] {args});
                e.Cancel = args.Cancel;
            }
        }

        public string SessionToken
        {
            get { return PresentationLayer.ServiceLayer.SessionToken; }
            set { PresentationLayer.ServiceLayer.SessionToken = value; }
        }
        public void CloseWindow([System.Runtime.InteropServices.Optional]object windowResult)
        {
            // An omitted COM argument arrives as Missing, in which case any existing window result
            // is kept.
            if (!(windowResult is Missing))
            {
                _form.WindowResult = windowResult;
            }
            _form.Close();
        }  
        [System.Runtime.InteropServices.ComVisible(true)]
        public class CloseEventArgs
        {
            public bool Cancel { get; set; }
        }
        public override void TriggerConnectionError()
        {
            PresentationLayer.Reauthenticate();
        }
        public void UpdateWindow(string caption, int width, int height)
        {
            _form.UpdateWindow(caption, width, height);
        } 
    }
}
