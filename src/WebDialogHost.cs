/*
 * Hosts a web page in a dialog whose size and border the page itself chooses. When the form is
 * shown, the browser loads about:blank first. The first DocumentCompleted then sets the script
 * object and navigates to the stored URI with the post data, and later DocumentCompleted events
 * read the page's dialog.width, dialog.height and dialog.style meta tags until a size has been
 * applied. Sizes are passed around in default-DPI units, scaled to the current DPI in SetSize or
 * RestoreSize, and capped to 90% of the screen's working area. While Hidden, requested sizes are
 * only stored, and a timer guard later gives a still borderless window a real size and border.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace galvato.MicrosoftOfficeAddin
{
    public class WebDialogHost : System.Windows.Forms.Form
    {       
        private byte[] _postData;       
        private PresentationLayer _presentationLayer;       
        private WebBrowser2UIHandler _ui;
        private Uri _uri;
        /// <summary>
        /// Set by the first DocumentCompleted, which is the about:blank load from Shown, so only
        /// later loads go on to size checking.
        /// </summary>
        private bool _initialized;
        /// <summary>
        /// Becomes true once the page's meta tags have applied a size, after which
        /// ValidateBrowserSize does nothing.
        /// </summary>
        private bool _browserSet = false;
        /// <summary>
        /// Size requested through SetSize while Hidden, kept in the units SetSize received; a
        /// dimension of 0 means none was requested.
        /// </summary>
        private Size HiddenSize;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer tiDelayedShowGuard;
        public WebBrowser2 webBrowser;

        public WebDialogHost(PresentationLayer presentationLayer, Uri uri, byte[] postData)
        {            
            InitializeComponent();
            _ui = new WebBrowser2UIHandler(webBrowser);
            this.Icon = Properties.Resources.galvato; 
           
            _postData = postData;           
            _presentationLayer = presentationLayer;
            _uri = uri;
            // Replaces the designer's 3500 ms interval with the configured timeout.
            tiDelayedShowGuard.Interval = OfficeAddinSettings.SettingDelayedShowTimeout;
        }       

        public bool Hidden { get; set; } = false;

        protected override void DestroyHandle()
        {
            // While the form is modal and not being disposed, its window handle is kept rather
            // than destroyed.
            if (!this.Modal || this.Disposing)
            {
                base.DestroyHandle();
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            // Cleared on each load, so a ConnectionLostException left by an earlier showing is not
            // reported again.
            WindowResult = null;
            base.OnLoad(e);
        }

        public object WindowResult { get; internal set; }

        public string SizeName { get; set; }
        public bool SizeRestored { get; set; } = false;

        public void PrepareDelayedShow()
        {
            // Starts at -3000 and only moves further up. A screen whose top is -3000 with a 500 px
            // form gives -3000 - 600 = -3600, which puts the form above every screen.
            var minTop = -3000;
            foreach(var screen in Screen.AllScreens)
            {
                minTop = Math.Min(minTop, screen.Bounds.Top - (this.Height + 100));                
            }
            this.Top = minTop;
            // Manual start position keeps the off-screen Top from being replaced by centering when
            // the form is shown.
            this.StartPosition = FormStartPosition.Manual;
            tiDelayedShowGuard.Enabled = true;
        }

        protected int ConvertToSize(string name, float parentSize)
        {
            // Accepts a plain integer such as "600", or a percentage of parentSize. With
            // parentSize 1200, "50%" gives 600 and "150%" is clamped to 100% and gives 1200. Text
            // that parses as neither leaves value at 0, and any negative result is returned as 0,
            // which callers read as keep the current dimension.
            name = name.Trim();
            var value = 0;

            if (!int.TryParse(name, out value))
            {
                if (name.EndsWith("%"))
                {
                    if (int.TryParse(name.Substring(0, name.Length - 1), out value))
                    {
                        if (value < 0 || value > 100)
                        {
                            value = 100;
                        }

                        value = Convert.ToInt32(parentSize * value / 100);
                    }
                }
            }

            if (value <= 0)
            {
                return 0;
            }

            return value;
        }

        protected int ApplicationWidth
        {
            get            
            {
                return WindowSizeHelper.GetCurrentMainWindowSize().Width;
            }
        }

        public int ApplicationHeight
        {
            get
            {
                return WindowSizeHelper.GetCurrentMainWindowSize().Height;
            }
        }

        protected Rectangle ApplicationBounds
        {
            get
            {
                // A rectangle at the origin with the main window's width and height, fetching the
                // main window size once for each dimension.
                return new Rectangle(0, 0, WindowSizeHelper.GetCurrentMainWindowSize().Width, WindowSizeHelper.GetCurrentMainWindowSize().Height);
            }
        }

        protected int ConvertToWidth(string name)
        {
            // Percentages are taken against the main application window, not the screen.
            return ConvertToSize(name, ApplicationWidth);
        }
        protected int ConvertToHeight(string name)
        {
            return ConvertToSize(name, ApplicationHeight);
        }

        protected void ValidateBrowserSize()
        {
            if (_browserSet)
            {
                return;
            }

            if (webBrowser.Document == null)
            {
                return;
            }

            this.SuspendLayout();
            try
            {

                var metaTags = webBrowser.Document.GetElementsByTagName("meta");
                if (metaTags.Count == 0)
                {
                    return;
                }


                // Starts from the stored hidden size when there is one, otherwise from the form's
                // current size, converted to default-DPI units so a page that sets only one
                // dimension keeps the other.
                var height = (Hidden && HiddenSize.Height > 0) ? HiddenSize.Height : this.Height;
                var width = (Hidden && HiddenSize.Width > 0) ? HiddenSize.Width : this.Width;
                var style = string.Empty;
                var sizeFound = false;
                DPITools.ScaleToDefault(ref width, ref height);

                foreach (HtmlElement tag in metaTags)
                {
                    var name = tag.GetAttribute("name");
                    var content = tag.GetAttribute("content");

                    if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(content))
                    {
                        if (string.Compare(name, "dialog.width", true) == 0)
                        {
                            sizeFound = true;
                            width = ConvertToWidth(content);
                        }
                        else if (string.Compare(name, "dialog.height", true) == 0)
                        {
                            sizeFound = true;
                            height = ConvertToHeight(content);
                        }
                        else if (string.Compare(name, "dialog.style", true) == 0)
                        {
                            style = content;
                        }
                    }
                }

                // Style is applied only when the page also set a width or height. A page with only
                // dialog.style is left alone and can be checked again on a later load.
                if (sizeFound)
                {
                    SetSize(width, height);
                    SetStyle(style);
                    _browserSet = true;
                }
            }
            finally
            {
                this.ResumeLayout();
            }
        }

        public void SetSize(int width, int height, bool useDpi = true)
        {
            // Once a saved size has been restored, page or caller sizes are ignored until
            // UpdateWindow clears SizeRestored.
            if (SizeRestored) return;
            if (Hidden)
            {
                // While hidden the size is only recorded, unscaled; the delayed-show guard applies
                // it later.
                HiddenSize.Width = width;
                HiddenSize.Height = height;
                return;
            }
            

            var size = new Size(this.Width, this.Height);
            if (width > 0)
            {
                size.Width = width;
            }
            if (height > 0)
            {
                size.Height = height;
            }

            // Positive inputs are in default-DPI units and are rescaled. Dimensions left at the
            // current size are already in device pixels and are not scaled again.
            if (useDpi)
            {
                var dpi = DPITools.GetDPI();
                if (width > 0) size.Width = DPITools.Scale(width, DPITools.DefaultDPI, dpi.X);
                if (height > 0) size.Height = DPITools.Scale(height, DPITools.DefaultDPI, dpi.Y);
            }

            ValidatedDialogSize(size.Width, size.Height);
        }

        public void ValidatedDialogSize(int width, int height)
        {            
            this.SuspendLayout();
            try
            {
                // Caps each dimension to 90% of the working area of the screen holding the form. A
                // 1920x1040 area allows at most 1728x936.
                var mainWindowBounds = Screen.FromControl(this).WorkingArea;
                if (width > mainWindowBounds.Width * 0.9)
                {
                    width = Convert.ToInt32(mainWindowBounds.Width * 0.9);
                }
                if (height > mainWindowBounds.Height * 0.9)
                {
                    height = Convert.ToInt32(mainWindowBounds.Height * 0.9);
                }

                // The state is set back to Normal before the size is assigned. Centering runs
                // after ResumeLayout so that it uses the final size.
                this.WindowState = System.Windows.Forms.FormWindowState.Normal;
                this.Width = width;
                this.Height = height;
            }
            finally
            {
                this.ResumeLayout();
            }
            
            this.CenterToParent();
        }

        public void SetStyle(string name)
        {
            // An empty style leaves a hidden window's border unchanged; otherwise it means fixed.
            if (string.IsNullOrWhiteSpace(name))
            {
                if (Hidden)
                {
                    return;
                }
                name = "fixed";
            }

            if (string.Compare(name, "fixed", true) == 0)
            {
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            }
            else if (string.Compare(name, "none", true) == 0)
            {
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            }
            else
            {
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            }
        }

        public void UpdateWindow(string caption, int width, int height)
        {
            if (caption != null)
            {
                this.Text = caption;
            }

            // Clears the restored flag so that this explicit request is not blocked by SetSize.
            SizeRestored = false;

            // Width and height are client sizes in default-DPI units. They are scaled to device
            // pixels so the border and caption thickness can be added, then scaled back, because
            // SetSize scales again. A value of 0 or less keeps the current outer size.
            DPITools.ScaleFromDefault(ref width, ref height);
            var dWidth = this.Width - this.ClientSize.Width;
            var dHeight = this.Height - this.ClientSize.Height;
            width = width <= 0 ? this.Width : width + dWidth;
            height = height <= 0 ? this.Height : height + dHeight; 
            DPITools.ScaleToDefault(ref width, ref height); 

            SetSize(width, height);
        }        

        private void webBrowser_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            switch (e.KeyData)
            {
                case Keys.Escape:
                    // Setting DialogResult closes the form when it is shown modally.
                    this.DialogResult = DialogResult.Cancel;
                    break;

                case Keys.F5:
                case Keys.Shift | Keys.F10:
                case Keys.Control | Keys.F:
                case Keys.Control | Keys.L:
                case Keys.Control | Keys.N:
                case Keys.Control | Keys.O:
                case Keys.Control | Keys.P:
                case Keys.Control | Keys.Add:
                case Keys.Control | Keys.Subtract:
                case Keys.Control | Keys.F5:
                case Keys.Control | Keys.Oemplus:
                case Keys.Control | Keys.OemMinus:
                    // Marks these combinations as input keys for the browser control, so the form
                    // does not preprocess them as dialog keys.
                    e.IsInputKey = true;
                    break;
            }
        }
        /// <summary>
        /// Disabled first so the guard fires once. It acts only while the border is still None and
        /// the window is hidden or its page set no style, and then shows the window at no less than
        /// 500x400.
        /// </summary>
        private void tiDelayedShowGuard_Tick(object sender, EventArgs e)
        {
            tiDelayedShowGuard.Enabled = false;
            if (this.FormBorderStyle == FormBorderStyle.None && (Hidden || !_browserSet))
            {
                this.SuspendLayout();
                try {
                    // Any missing or smaller hidden dimension is raised to at least 500x400.
                    int height = HiddenSize.Height < 400 ? 400 : HiddenSize.Height;
                    int width = HiddenSize.Width < 500 ? 500 : HiddenSize.Width;
                    // Hidden must be cleared first, or SetSize would only store the size in
                    // HiddenSize again.
                    Hidden = false;
                    SetSize(width, height);
                    this.FormBorderStyle = FormBorderStyle.FixedDialog;
                }
                finally
                { 
                    this.ResumeLayout();
                }
            }
        }

        private void webBrowser_NavigateError(object sender, WebBrowserNavigateErrorEventArgs e)
        {
                // Recorded for the caller to read after the dialog closes; the window itself stays
                // open.
                WindowResult = new ConnectionLostException();
        }

        private void WebBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // The UI handler is attached to each loaded document, because each navigation creates
            // a new DOM.
            var customDoc = webBrowser.Document.DomDocument as ICustomDoc;
            if (customDoc != null)
            {
                customDoc.SetUIHandler(_ui);
            }

            if (_initialized)
            {
                ValidateBrowserSize();
                return;
            }
            _initialized = true;            

            this.Navigate();
        }

        public void Navigate()
        {
            webBrowser.IsWebBrowserContextMenuEnabled = OfficeAddinSettings.SettingBrowserContextMenu;
            webBrowser.AllowWebBrowserDrop = false;
            // The script object is given the presentation layer and this form, so page script can
            // reach both.
            webBrowser.ObjectForScripting = new WebDialogScriptLayer(_presentationLayer, this);
            webBrowser.Navigate(_uri, string.Empty, _postData, string.Empty);
        }       

        /// <summary>
        /// The size is saved in default-DPI units, and only for named dialogs with a sizable border.
        /// </summary>
        private void WebDialogHost_ResizeEnd(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(SizeName))
            {
                return;
            }

            if (this.FormBorderStyle != FormBorderStyle.Sizable)
            {
                return;
            }            

            var width = Width;
            var height = Height;
            // Stored in default-DPI units so that RestoreSize can rescale it for the current DPI.
            DPITools.ScaleToDefault(ref width, ref height);
            OfficeAddinSettings.SetDialogSize(SizeName, width, height);            
        }

        public void RestoreSize(bool dpiAware = true)
        {
            if (string.IsNullOrEmpty(SizeName)) return;
            var size = OfficeAddinSettings.GetDialogSize(SizeName);
            // Nothing was saved if either dimension is 0. With dpiAware false, the stored values
            // are used as device pixels.
            if(size.Width == 0 || size.Height == 0) return;
            if (dpiAware)
            { 
                var dpi = DPITools.GetDPI();
                size.Width = DPITools.Scale(size.Width, DPITools.DefaultDPI, dpi.X);
                size.Height = DPITools.Scale(size.Height, DPITools.DefaultDPI, dpi.Y);
            }            
            ValidatedDialogSize(size.Width, size.Height);
            // Set after applying, so that later size requests from the page's meta tags are
            // ignored.
            SizeRestored = true;
        }

        private void WebDialogHost_Shown(object sender, EventArgs e)
        {
            if (Hidden)
            {
                // A hidden dialog shrinks to 1x1 while its page loads.
                Width = 1;
                Height = 1;
            }

            // Starts the about:blank load whose completion triggers the real navigation.
            webBrowser.Url = new Uri("about:blank");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code


        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tiDelayedShowGuard = new System.Windows.Forms.Timer(this.components);
            this.webBrowser = new galvato.MicrosoftOfficeAddin.WebBrowser2();
            this.SuspendLayout();
            // 
            // tiDelayedShowGuard
            // 
            this.tiDelayedShowGuard.Enabled = true;
            this.tiDelayedShowGuard.Interval = 3500;
            this.tiDelayedShowGuard.Tick += new System.EventHandler(this.tiDelayedShowGuard_Tick);
            // 
            // webBrowser
            // 
            this.webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser.Location = new System.Drawing.Point(0, 0);
            this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.Size = new System.Drawing.Size(860, 479);
            this.webBrowser.TabIndex = 2;
            this.webBrowser.NavigateError += new galvato.MicrosoftOfficeAddin.WebBrowserNavigateErrorEventHandler(this.webBrowser_NavigateError);
            this.webBrowser.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.WebBrowser_DocumentCompleted);
            this.webBrowser.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.webBrowser_PreviewKeyDown);
            // 
            // WebDialogHost
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(860, 479);
            this.Controls.Add(this.webBrowser);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WebDialogHost";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "galvato | Template Manager";
            this.Shown += new System.EventHandler(this.WebDialogHost_Shown);
            this.ResizeEnd += new System.EventHandler(this.WebDialogHost_ResizeEnd);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
