/*
 * A WinForms user control that places a TaskPaneHost window inside itself, creating it lazily on
 * the first paint. A URL requested before that paint is stored and navigated once the host exists,
 * and the callback then sends a focus message to the window of the active document. Becoming
 * visible triggers navigation to a fixed path. Activating the host makes ActiveDocument the work
 * document and, in Word or Excel, activates it. When the control is disposed, ActiveDocument is
 * released as a COM object.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Diagnostics;

namespace galvato.MicrosoftOfficeAddin
{
    [System.Runtime.InteropServices.ComVisible(true)]
    public class OfficeAddinTaskPane : UserControl
    {
        /// <summary>
        /// Becomes true once the host window exists; OnPaint, OnResize and Navigate test it before
        /// touching _taskPaneHost.
        /// </summary>
        bool _isFormReady;
        /// <summary>
        /// Holds the URL from a Navigate call made before the host existed; OnPaint navigates to it
        /// and clears it.
        /// </summary>
        string _url;
        [DllImport("user32.dll", SetLastError = true)]
        static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);
        TaskPaneHost _taskPaneHost;
        public OfficeAddinTaskPane()
        {
            InitializeComponent();
            ActiveDocument = null;
        }
        public object ActiveDocument
        {
            get; set;
        }
        /// <summary>
        /// This is a plain cast, so a T that does not match the stored object throws
        /// InvalidCastException.
        /// </summary>
        public T GetActiveDocument<T>()
        {
            return (T)ActiveDocument;
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            if (!_isFormReady)
            {
                this.SuspendLayout();
                _taskPaneHost = new TaskPaneHost();
                _taskPaneHost.TaskPane = this;
                // SetParent from user32 makes the host window a child of this control's window
                // handle.
                SetParent(_taskPaneHost.Handle, Handle);
                _taskPaneHost.Dock = DockStyle.Fill;
                _taskPaneHost.Width = Width;
                _taskPaneHost.Height = Height;
                _taskPaneHost.Activated += _TaskPaneHost_Activated; ;
                _taskPaneHost.Show();
                _isFormReady = true;
                this.ResumeLayout();
                // Width and Height are applied again after ResumeLayout, so the host ends at the
                // control's current size.
                _taskPaneHost.Width = Width;
                _taskPaneHost.Height = Height;

                if (!String.IsNullOrEmpty(_url))
                {
                    // The callback looks up the window handle for ActiveDocument and sends
                    // FocusContentArea to that handle.
                    _taskPaneHost.Navigate(_url, () => {
                        IntPtr hWnd = OfficeAddin.Instance.GetWindowHandleFromDocument(ActiveDocument);
                        Trace.WriteLine(String.Format("GetWindowHandleFromDocument = {0}", hWnd));
                        OfficeAddin.Instance.SendMessage(OfficeAddinMessage.FocusContentArea, hWnd);
                    });
                    _url = null;
                }
            }
            base.OnPaint(e);
        }

        private void _TaskPaneHost_Activated(object sender, EventArgs e)
        {
            // This runs before the null check, so a null ActiveDocument is also passed to
            // SetWorkDocument.
            OfficeAddin.Instance.DefaultDispatcher.SetWorkDocument(ActiveDocument);
            if (ActiveDocument != null)
            {
                if (OfficeAddin.Instance.IsWord || OfficeAddin.Instance.IsExcel)
                {
                    //for embedded button picture excel crashes unexpectedly
                    try
                    {
                        // This is a late-bound call through dynamic, and any exception it throws
                        // is ignored.
                        dynamic document = ActiveDocument;
                        document.Activate();
                    }
                    catch
                    {
                    }
                }
            }
        }
        /// <summary>
        /// Before the first paint there is no host to resize; OnPaint copies the size when it
        /// creates the host.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (_isFormReady)
            {
                _taskPaneHost.Width = Width;
                _taskPaneHost.Height = Height;
            }
        }
        /// <summary>
        /// Before the first paint only the last URL is kept, since each call overwrites _url. A
        /// call made after the host exists navigates without the focus callback.
        /// </summary>
        public void Navigate(String url)
        {
            if (_isFormReady)
            {
                _taskPaneHost.Navigate(url);
            } else
            {
                _url = url;
            }
        }
        /// <summary>
        /// This runs on every visibility change, but only becoming visible triggers navigation.
        /// Because it goes through Navigate, before the first paint the path is only stored.
        /// </summary>
        private void TaskPaneBrowser_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible)
            {
                Navigate("/DocumentBuilder/o365");
            }
        }

        protected override void WndProc(ref Message m)
        {
            // WM_PARENTNOTIFY (0x0210) reaches a parent when a child window is created or
            // destroyed, or gets a mouse click. Activity in the hosted child window therefore
            // moves focus to this control.
            const int WM_PARENTNOTIFY = 528;

            if (m.Msg == WM_PARENTNOTIFY && !Focused)
            {
                this.Focus();
            }

            base.WndProc(ref m);
        }
        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The COM release and clearing happen only on explicit disposal, not on the finalizer
            // path.
            if (disposing && ActiveDocument !=null)
            {
                ActiveDocument.TryReleaseComObject();
                ActiveDocument = null;
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // OfficeAddinTaskPane
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.Name = "OfficeAddinTaskPane";
            this.Size = new System.Drawing.Size(423, 429);
            this.VisibleChanged += new System.EventHandler(this.TaskPaneBrowser_VisibleChanged);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
