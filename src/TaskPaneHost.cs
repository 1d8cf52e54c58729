/*
 * Shows a server page in a borderless form. Navigate installs a new script layer built from the
 * TaskPane, applies the context menu setting and loads the page's absolute address. When the page
 * finishes loading, the DocumentCompleted handler calls WebBrowser2UIHandler.Register and runs the
 * stored callback. TaskPane is read when Navigate runs, so it should be set before that call.
 */
using System;
using System.Windows.Forms;

namespace galvato.MicrosoftOfficeAddin
{
    /// <summary>
    /// The window OfficeAddinTaskPane docks: a borderless form whose browser shows the server's
    /// task pane page, with a WebPanelScriptLayer as the page's window.external.
    /// </summary>
    public class TaskPaneHost : System.Windows.Forms.Form
    {
        private Action _navigated;
        private WebBrowser2 webBrowser;

        public TaskPaneHost()
        {
            InitializeComponent();
        }

        public OfficeAddinTaskPane TaskPane { get; set; }

        /// <summary>
        /// Shows the server page at the relative url, with the session and client values the
        /// presentation layer adds. navigated runs once, when that page has loaded.
        /// </summary>
        public void Navigate(string url, Action navigated = null)
        {
            var presentationLayer = OfficeAddin.Instance.PresentationLayer;
            // Replaces any callback still waiting from an earlier Navigate, so only the latest one
            // runs.
            _navigated = navigated;
            webBrowser.IsWebBrowserContextMenuEnabled = OfficeAddinSettings.SettingBrowserContextMenu;
            webBrowser.ObjectForScripting = new WebPanelScriptLayer(presentationLayer, TaskPane);
            webBrowser.Navigate(presentationLayer.AbsoluteUri(url));
        }

        private void webBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            WebBrowser2UIHandler.Register(webBrowser);

            // The field is cleared before the call, so a later DocumentCompleted, such as a
            // reload, does not run the callback again, and a Navigate made inside the callback can
            // store a new one.
            var navigated = _navigated;
            _navigated = null;
            navigated?.Invoke();
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.webBrowser = new galvato.MicrosoftOfficeAddin.WebBrowser2();
            this.SuspendLayout();
            // 
            // webBrowser
            // 
            this.webBrowser.AllowWebBrowserDrop = false;
            this.webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser.Location = new System.Drawing.Point(0, 0);
            this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.Size = new System.Drawing.Size(423, 429);
            this.webBrowser.TabIndex = 0;
            this.webBrowser.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.webBrowser_DocumentCompleted);
            // 
            // TaskPaneHost
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(423, 429);
            this.Controls.Add(this.webBrowser);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "TaskPaneHost";
            this.ShowInTaskbar = false;
            this.Text = "TaskPaneHost";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
