// Stand-in for the Add-in Express framework (AddinExpress.MSO): the add-in module the Office host loads.
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;

namespace AddinExpress.MSO
{
    [Flags]
    public enum ADXOfficeHostApp
    {
        ohaNone = 0,
        ohaWord = 1,
        ohaExcel = 2,
        ohaPowerPoint = 4,
        ohaOutlook = 8
    }

    public enum ADXHostBitness
    {
        htb32,
        htb64
    }

    public enum OfficeColorScheme
    {
        OfficeDefault,
        Dark,
        Auto
    }

    public delegate void ADXEvents_EventHandler(object sender, EventArgs e);

    public delegate void ADXError_EventHandler(ADXErrorEventArgs e);

    public delegate void ADXRibbonBeforeCreate_EventHandler(object sender, string ribbonId);

    public delegate void ADXRibbonBeforeLoad_EventHandler(object sender, ADXRibbonBeforeLoadEventArgs e);

    public delegate void ADXRibbonLoaded_EventHandler(object sender, IRibbonUI ribbon);

    public delegate void ADXSendMessage_EventHandler(object sender, ADXSendMessageEventArgs e);

    public delegate void ADXOfficeColorSchemeChanged_EventHandler(object sender, OfficeColorScheme theme);

    public class ADXCancelEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }

    public class ADXErrorEventArgs : EventArgs
    {
        public ADXErrorEventArgs(Exception error)
        {
            ADXError = error;
        }

        public Exception ADXError { get; }

        /// <summary>
        /// Left false, the error goes on to the caller of the event.
        /// </summary>
        public bool Handled { get; set; }
    }

    public class ADXRibbonBeforeLoadEventArgs : EventArgs
    {
    }

    public class ADXSendMessageEventArgs : EventArgs
    {
        public ADXSendMessageEventArgs(int message, IntPtr wParam, IntPtr lParam)
        {
            Message = message;
            WParam = wParam;
            LParam = lParam;
        }

        public int Message { get; }
        public IntPtr WParam { get; }
        public IntPtr LParam { get; }
    }

    /// <summary>
    /// The add-in's module. The host connects it to its application and raises its lifecycle
    /// through the public methods under "Host calls".
    /// </summary>
    public class ADXAddinModule : Component
    {
        #region Fields

        private const int OfficeMajorVersion = 16;

        private static ADXAddinModule _currentInstance;
        private IContainer _components;
        private readonly Control _messageWindow = new Control();

        #endregion

        public ADXAddinModule()
        {
            _currentInstance = this;
            // The window whose message loop delivers what SendMessage posts; created on the
            // thread that creates the module, as the host's main thread does.
            NativeWindowHandle = _messageWindow.Handle;
        }

        #region Events

        public event ADXEvents_EventHandler AddinInitialize;
        public event ADXEvents_EventHandler AddinStartupComplete;
        public event ADXEvents_EventHandler AddinBeginShutdown;
        public event ADXError_EventHandler OnError;
        public event ADXRibbonBeforeCreate_EventHandler OnRibbonBeforeCreate;
        public event ADXRibbonBeforeLoad_EventHandler OnRibbonBeforeLoad;
        public event ADXRibbonLoaded_EventHandler OnRibbonLoaded;
        public event ADXTaskPaneBeforeCreate_EventHandler OnTaskPaneBeforeCreate;
        public event ADXTaskPaneAfterCreate_EventHandler OnTaskPaneAfterCreate;
        public event ADXTaskPaneBeforeDestroy_EventHandler OnTaskPaneBeforeDestroy;
        public event ADXSendMessage_EventHandler OnSendMessage;
        public event ADXOfficeColorSchemeChanged_EventHandler OfficeColorSchemeChanged;

        #endregion

        #region Properties

        /// <summary>
        /// The module created last.
        /// </summary>
        public static ADXAddinModule CurrentInstance => _currentInstance;

        public string AddinName { get; set; }
        public bool DisplayAlerts { get; set; }
        public bool HandleShortcuts { get; set; }
        public bool RegisterForAllUsers { get; set; }
        public ADXOfficeHostApp SupportedApps { get; set; }
        public List<ADXTaskPane> TaskPanes { get; } = new List<ADXTaskPane>();

        public object HostApplication { get; private set; }
        public ADXOfficeHostApp HostType { get; private set; }
        public string HostName { get; private set; }
        public int HostMajorVersion => OfficeMajorVersion;
        public string HostVersion => OfficeMajorVersion + ".0";
        public ADXHostBitness HostBitness => Environment.Is64BitProcess ? ADXHostBitness.htb64 : ADXHostBitness.htb32;

        /// <summary>
        /// The host has no theme of its own: Office's "UI Theme" setting decides.
        /// </summary>
        public OfficeColorScheme OfficeColorScheme => OfficeColorScheme.OfficeDefault;

        public IntPtr NativeWindowHandle { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Registers the add-in with the Office hosts in SupportedApps, under the keys Office reads
        /// its COM add-ins from.
        /// </summary>
        public static void ADXRegister(Type t)
        {
            using (var module = (ADXAddinModule)Activator.CreateInstance(t))
            {
                foreach (var host in GetHostNames(module.SupportedApps))
                {
                    using (var key = module.GetRegistryRoot().CreateSubKey(GetAddinKeyName(host, t)))
                    {
                        key.SetValue("FriendlyName", module.AddinName ?? t.FullName);
                        key.SetValue("LoadBehavior", 3);
                    }
                }
            }
        }

        public static void ADXUnregister(Type t)
        {
            using (var module = (ADXAddinModule)Activator.CreateInstance(t))
            {
                foreach (var host in GetHostNames(ADXOfficeHostApp.ohaWord | ADXOfficeHostApp.ohaExcel | ADXOfficeHostApp.ohaPowerPoint | ADXOfficeHostApp.ohaOutlook))
                {
                    module.GetRegistryRoot().DeleteSubKeyTree(GetAddinKeyName(host, t), false);
                }
            }
        }

        public virtual IContainer GetContainer()
        {
            return _components ?? (_components = new Container());
        }

        /// <summary>
        /// Posts the message to the module's window; OnSendMessage is raised when the host's
        /// message loop delivers it.
        /// </summary>
        public void SendMessage(int message, IntPtr wParam, IntPtr lParam)
        {
            _messageWindow.BeginInvoke((Action)(() => Run(() => OnSendMessage?.Invoke(this, new ADXSendMessageEventArgs(message, wParam, lParam)))));
        }

        /// <summary>
        /// The host holds no controls of the module's own (command bars) to remove.
        /// </summary>
        public virtual void UninstallControls()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _messageWindow.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Runs an event of the framework; an error it throws is passed to OnError of the current
        /// module and thrown on unless a handler marks it handled.
        /// </summary>
        internal static void Run(Action raiseEvent)
        {
            try
            {
                raiseEvent();
            }
            catch (Exception ex) when (_currentInstance != null)
            {
                var e = new ADXErrorEventArgs(ex);
                _currentInstance.OnError?.Invoke(e);
                if (!e.Handled)
                {
                    throw;
                }
            }
        }

        private static IEnumerable<string> GetHostNames(ADXOfficeHostApp hosts)
        {
            return Enum.GetValues(typeof(ADXOfficeHostApp)).Cast<ADXOfficeHostApp>()
                .Where(h => h != ADXOfficeHostApp.ohaNone && (hosts & h) == h)
                .Select(h => h.ToString().Substring(3));
        }

        private static string GetAddinKeyName(string host, Type t)
        {
            var progId = (ProgIdAttribute)Attribute.GetCustomAttribute(t, typeof(ProgIdAttribute));
            return $@"Software\Microsoft\Office\{host}\Addins\{progId?.Value ?? t.FullName}";
        }

        private RegistryKey GetRegistryRoot()
        {
            return RegisterForAllUsers ? Registry.LocalMachine : Registry.CurrentUser;
        }

        private void Raise(ADXEvents_EventHandler handler)
        {
            Run(() => handler?.Invoke(this, EventArgs.Empty));
        }

        #endregion

        #region Host calls

        /// <summary>
        /// Connects the module to the host's application object, whose ProgId ("Word.Application",
        /// ...) names the host, and raises AddinInitialize.
        /// </summary>
        public void ConnectHost(object application)
        {
            var progId = (ProgIdAttribute)Attribute.GetCustomAttribute(application.GetType(), typeof(ProgIdAttribute));
            HostName = progId.Value.Split('.')[0];
            HostType = (ADXOfficeHostApp)Enum.Parse(typeof(ADXOfficeHostApp), "oha" + HostName);
            HostApplication = application;
            Raise(AddinInitialize);
        }

        /// <summary>
        /// The host asks for the ribbon of one of its windows (e.g. "Microsoft.Word.Document") and
        /// loads it.
        /// </summary>
        public void CreateRibbon(string ribbonId)
        {
            Run(() => OnRibbonBeforeCreate?.Invoke(this, ribbonId));
            Run(() => OnRibbonBeforeLoad?.Invoke(this, new ADXRibbonBeforeLoadEventArgs()));
            Run(() => OnRibbonLoaded?.Invoke(this, new RibbonUI()));
        }

        public void CompleteStartup()
        {
            Raise(AddinStartupComplete);
        }

        public void BeginShutdown()
        {
            Raise(AddinBeginShutdown);
        }

        /// <summary>
        /// Creates an instance of each task pane for this host in the host window, unless the
        /// add-in cancels it; the pane's control is made from its ControlProgID.
        /// </summary>
        public void CreateTaskPanes(object window)
        {
            foreach (var taskPane in TaskPanes.Where(p => (p.SupportedApps & HostType) != 0 && p[window] == null))
            {
                var e = new ADXTaskPaneCreateEventArgs();
                Run(() => OnTaskPaneBeforeCreate?.Invoke(taskPane, e));
                if (e.Cancel)
                {
                    continue;
                }

                var instance = taskPane.AddInstance(window, GetType().Assembly);
                Run(() => OnTaskPaneAfterCreate?.Invoke(taskPane, instance, instance.Control));
                instance.Visible = taskPane.Visible;
            }
        }

        /// <summary>
        /// The host window closes: its task pane instances are destroyed.
        /// </summary>
        public void DestroyTaskPanes(object window)
        {
            foreach (var taskPane in TaskPanes)
            {
                var instance = taskPane[window];
                if (instance != null)
                {
                    Run(() => OnTaskPaneBeforeDestroy?.Invoke(taskPane, instance));
                    taskPane.RemoveInstance(instance);
                }
            }
        }

        /// <summary>
        /// A key pressed in the host: raises the enabled keyboard shortcut whose text names it.
        /// </summary>
        public bool HandleKey(Keys keyData)
        {
            var shortcut = HandleShortcuts
                ? GetContainer().Components.OfType<ADXKeyboardShortcut>().FirstOrDefault(s => s.Enabled && s.Matches(keyData))
                : null;
            shortcut?.Press();
            return shortcut != null;
        }

        #endregion

        private class RibbonUI : IRibbonUI
        {
        }
    }
}
