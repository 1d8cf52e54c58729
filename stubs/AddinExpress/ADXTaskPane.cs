// Stand-in for the Add-in Express framework (AddinExpress.MSO): custom task panes, one instance per host window.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace AddinExpress.MSO
{
    /// <summary>
    /// The Outlook windows a task pane is shown in.
    /// </summary>
    public enum ADXCTPOutlookWindow
    {
        ctpOLExplorer
    }

    public delegate void ADXCustomTaskPane_EventHandler(object sender, object taskPaneInst);

    public delegate void ADXTaskPaneBeforeCreate_EventHandler(object sender, ADXTaskPaneCreateEventArgs e);

    public delegate void ADXTaskPaneAfterCreate_EventHandler(object sender, ADXTaskPane.ADXCustomTaskPaneInstance instance, object control);

    public delegate void ADXTaskPaneBeforeDestroy_EventHandler(object sender, ADXTaskPane.ADXCustomTaskPaneInstance instance);

    public class ADXTaskPaneCreateEventArgs : ADXCancelEventArgs
    {
    }

    public class ADXTaskPane : Component
    {
        private readonly List<ADXCustomTaskPaneInstance> _instances = new List<ADXCustomTaskPaneInstance>();
        private bool _visible;

        public ADXTaskPane(IContainer container)
        {
            container?.Add(this);
        }

        /// <summary>
        /// Raised when an instance is shown or hidden.
        /// </summary>
        public event ADXCustomTaskPane_EventHandler VisibleStateChange;

        /// <summary>
        /// The ProgId of the pane's control class: its ProgId attribute, else its full name.
        /// </summary>
        public string ControlProgID { get; set; }
        public ADXCTPOutlookWindow OutlookWindows { get; set; }
        public ADXOfficeHostApp SupportedApps { get; set; }
        public string Title { get; set; }
        public int Width { get; set; }

        /// <summary>
        /// Shows or hides the pane in every host window; new instances start so.
        /// </summary>
        public bool Visible
        {
            get => _visible;
            set
            {
                _visible = value;
                foreach (var instance in _instances.ToArray())
                {
                    instance.Visible = value;
                }
            }
        }

        /// <summary>
        /// The instance in the host window, or null.
        /// </summary>
        public ADXCustomTaskPaneInstance this[object window] => _instances.FirstOrDefault(i => Equals(i.Window, window));

        internal ADXCustomTaskPaneInstance AddInstance(object window, Assembly addinAssembly)
        {
            var controlType = addinAssembly.GetTypes().First(t =>
                ControlProgID == (((ProgIdAttribute)Attribute.GetCustomAttribute(t, typeof(ProgIdAttribute)))?.Value ?? t.FullName));
            var control = (Control)Activator.CreateInstance(controlType);
            control.Width = Width;
            var instance = new ADXCustomTaskPaneInstance(this, window, control);
            _instances.Add(instance);
            return instance;
        }

        internal void RemoveInstance(ADXCustomTaskPaneInstance instance)
        {
            _instances.Remove(instance);
            instance.Control.Dispose();
        }

        public class ADXCustomTaskPaneInstance
        {
            private readonly ADXTaskPane _taskPane;
            private bool _visible;

            internal ADXCustomTaskPaneInstance(ADXTaskPane taskPane, object window, Control control)
            {
                _taskPane = taskPane;
                Window = window;
                Control = control;
                Control.Visible = false;
            }

            /// <summary>
            /// The pane's control, made from the pane's ControlProgID.
            /// </summary>
            public Control Control { get; }

            /// <summary>
            /// The host window the instance belongs to.
            /// </summary>
            public object Window { get; }

            public bool Visible
            {
                get => _visible;
                set
                {
                    if (_visible == value)
                    {
                        return;
                    }

                    _visible = value;
                    Control.Visible = value;
                    ADXAddinModule.Run(() => _taskPane.VisibleStateChange?.Invoke(_taskPane, this));
                }
            }
        }
    }
}
