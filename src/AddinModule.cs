/*
 * Connects the add-in to Word, Excel, PowerPoint and Outlook through Add-in Express, routing
 * lifecycle, ribbon, error and task-pane events to a lazily created OfficeAddin.
 * HasRequiredSettings is worked out once and cached. When it is false, initialization, service
 * lookup and task-pane creation are all skipped. Which event calls OfficeAddin.Initialize depends
 * on the host: AddinInitialize for PowerPoint and Outlook 2007, AddinStartupComplete for an
 * invisible Word, and OnRibbonBeforeCreate on each ribbon creation. Task-pane instances are kept
 * in _taskPanes by window handle: added after a pane is created and removed before it is
 * destroyed, so GetTaskPaneOfWindow can find a window's pane.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using AddinExpress.MSO;
using Office = Microsoft.Office.Core;
using MSWord = Microsoft.Office.Interop.Word;
using MSExcel = Microsoft.Office.Interop.Excel;
using MPowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace galvato.MicrosoftOfficeAddin
{
    ///<summary>
    ///  ADD-IN Express Office Add-in Module for COM Add-ins
    ///</summary>
    [Guid("2B3D13B8-9C65-4D03-9B66-8A60838820F1"), ProgId(ProgId), ComVisible(true)]
    public class AddinModule : ADXAddinModule
    {

        #region ADX Add-In class factory

        /// <summary>
        /// The ProgId attribute on the class reads this constant, so it sets the COM registration
        /// name.
        /// </summary>
        public new const string ProgId = "DocumentBuilderMicrosoftOfficeAddin.AddinModule";

        #endregion

        /// <summary>
        /// The single task-pane definition. Each Office window gets its own instance of it, and
        /// those instances are what _taskPanes stores.
        /// </summary>
        public ADXTaskPane OfficeAddinTaskPane;
        /// <summary>
        /// Maps a window handle to the pane instance shown in that window. Only handles above zero
        /// are stored.
        /// </summary>
        public ConcurrentDictionary<int, ADXTaskPane.ADXCustomTaskPaneInstance> _taskPanes = new ConcurrentDictionary<int, ADXTaskPane.ADXCustomTaskPaneInstance>();
        /// <summary>
        /// Null until HasRequiredSettings is first read. After that it keeps that first result for
        /// the life of the module.
        /// </summary>
        private bool? _hasRequiredSettings;
        private OfficeAddin _officeAddin;

        private System.ComponentModel.IContainer components;

        public AddinModule()
        {
            // Must run first, because InitializeComponent sets SupportedApps to all four hosts.
            // The next line then replaces that with the hosts found from the install directory.
            InitializeComponent();

            // Read the Add-In Host applications according to the ones installed in the client computer
            SupportedApps = OfficeAddinRegistrationHelper.GetSupportedApplications(AppDomain.CurrentDomain.BaseDirectory);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.OfficeAddinTaskPane = new AddinExpress.MSO.ADXTaskPane(this.components);
            // 
            // OfficeAddinTaskPane
            // 
            this.OfficeAddinTaskPane.ControlProgID = "galvato.MicrosoftOfficeAddin.OfficeAddinTaskPane";
            this.OfficeAddinTaskPane.OutlookWindows = AddinExpress.MSO.ADXCTPOutlookWindow.ctpOLExplorer;
            this.OfficeAddinTaskPane.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaWord |                 AddinExpress.MSO.ADXOfficeHostApp.ohaOutlook |                 AddinExpress.MSO.ADXOfficeHostApp.ohaPowerPoint |                 AddinExpress.MSO.ADXOfficeHostApp.ohaExcel;
            this.OfficeAddinTaskPane.Title = "galvato";
            this.OfficeAddinTaskPane.Visible = false;
            this.OfficeAddinTaskPane.Width = 420;
            this.OfficeAddinTaskPane.VisibleStateChange += new AddinExpress.MSO.ADXCustomTaskPane_EventHandler(this.TaskPane_VisibleStateChange);
            // 
            // AddinModule
            // 
            this.AddinName = "galvato | Microsoft Office Add-in";
            this.DisplayAlerts = false;
            this.HandleShortcuts = true;
            this.RegisterForAllUsers = true;
            this.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaWord |         AddinExpress.MSO.ADXOfficeHostApp.ohaOutlook |         AddinExpress.MSO.ADXOfficeHostApp.ohaPowerPoint |         AddinExpress.MSO.ADXOfficeHostApp.ohaExcel;
            this.TaskPanes.Add(this.OfficeAddinTaskPane);
            this.AddinInitialize += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinInitialize);
            this.AddinStartupComplete += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinStartupComplete);
            this.AddinBeginShutdown += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinBeginShutdown);
            this.OnError += new AddinExpress.MSO.ADXError_EventHandler(this.AddinModule_OnError);
            this.OnTaskPaneBeforeCreate += new AddinExpress.MSO.ADXTaskPaneBeforeCreate_EventHandler(this.AddinModule_OnTaskPaneBeforeCreate);
            this.OnTaskPaneAfterCreate += new AddinExpress.MSO.ADXTaskPaneAfterCreate_EventHandler(this.AddinModule_OnTaskPaneAfterCreate);
            this.OnTaskPaneBeforeDestroy += new AddinExpress.MSO.ADXTaskPaneBeforeDestroy_EventHandler(this.AddinModule_OnTaskPaneBeforeDestroy);
            this.OnRibbonBeforeCreate += new AddinExpress.MSO.ADXRibbonBeforeCreate_EventHandler(this.AddinModule_OnRibbonBeforeCreate);
            this.OnRibbonBeforeLoad += new AddinExpress.MSO.ADXRibbonBeforeLoad_EventHandler(this.AddinModule_OnRibbonBeforeLoad);
            this.OnRibbonLoaded += new AddinExpress.MSO.ADXRibbonLoaded_EventHandler(this.AddinModule_OnRibbonLoaded);
        }

        #endregion

        /// <summary>
        /// Runs during COM registration and hands the type to Add-in Express to write its registry
        /// entries. AddinUnregister mirrors it.
        /// </summary>
        [ComRegisterFunction()]
        public static void AddinRegister(Type t)
        {
            ADXRegister(t);
        }


        [ComUnregisterFunction()]
        public static void AddinUnregister(Type t)
        {
            ADXUnregister(t);
        }

        public override System.ComponentModel.IContainer GetContainer()
        {
            // Creates the container on demand if InitializeComponent has not yet made one.
            if (components == null)
            {
                components = new System.ComponentModel.Container();
            }

            return components;
        }

        public override void UninstallControls()
        {
            base.UninstallControls();
        }

        internal bool HasRequiredSettings
        {
            get
            {
                // All three conditions must hold: a non-blank default server, the add-in activated
                // for this host type, and XentialStudioDetector reporting inactive.
                if(!_hasRequiredSettings.HasValue)
                {
                    _hasRequiredSettings = !string.IsNullOrWhiteSpace(OfficeAddinSettings.SettingDefaultServer) &&
                        OfficeAddinSettings.IsAddinActivated(HostType) && !XentialStudioDetector.IsActive();
                }

                return _hasRequiredSettings.Value;
            }
        }
        internal OfficeAddin OfficeAddin
        {
            get
            {
                // Created on first access with this module as its owner. The field then holds it
                // for reuse.
                if(_officeAddin == null)
                {
                    _officeAddin = new OfficeAddin(this);
                }

                return _officeAddin;
            }
        }

        public object GetService(string name)
        {
            // Returns null without creating OfficeAddin when settings are missing.
            if (!HasRequiredSettings)
            {
                return null;
            }

            return OfficeAddin.GetService(name);
        }

        public ADXTaskPane.ADXCustomTaskPaneInstance GetTaskPaneOfWindow(object window)
        {
            ADXTaskPane.ADXCustomTaskPaneInstance targetTaskPane = null;

            int handle = OfficeAddin.GetWindowHandle(window);

            // A handle of zero or below skips the dictionary lookup.
            if (handle > 0)
            {
                _taskPanes.TryGetValue(handle, out targetTaskPane);
            }

            // Falls back to the Add-in Express indexer keyed by the window object, which covers
            // panes not recorded by handle.
            if(targetTaskPane == null)
            {
                targetTaskPane = OfficeAddinTaskPane[window];
            }

            return targetTaskPane;
        }

        private void AddinModule_AddinBeginShutdown(object sender, EventArgs e)
        {
            // Marks the add-in as exiting so other code can tell that shutdown has begun.
            OfficeAddin.IsApplicationExiting = true;
        }

        private void AddinModule_AddinInitialize(object sender, EventArgs e)
        {
            OfficeAddinLogger.Logger.Information("Addin:AddinInitialize");

            using (OfficeAddinLogger.TimedOperation(nameof(AddinModule_AddinInitialize)))
            {

                if (OfficeAddinSettings.SettingAutoUpdateHostState)
                {
                    // Runs after the configured delay as a continuation that nothing waits on. It
                    // is scheduled before the settings check, so it runs even when
                    // HasRequiredSettings is false.
                    Task.Delay(OfficeAddinSettings.SettingTaskDelay).ContinueWith(a => OfficeAddin.UpdateSubscriptionSetup());
                }

                if (!HasRequiredSettings)
                {
                    return;
                }

                // PowerPoint and Outlook 2007 are initialized here. Other hosts wait for a later
                // startup or ribbon event.
                if (OfficeAddin.IsPowerPoint || (OfficeAddin.IsOutlook && OfficeAddin.DefaultDispatcher.IsOfficeVersion(OfficeVersion.Office2007)))
                {
                    OfficeAddin.Initialize();
                }
            }
        }

        private void AddinModule_AddinStartupComplete(object sender, EventArgs e)
        {
            OfficeAddinLogger.Logger.Information("Addin:AddinStartupComplete");

            using (OfficeAddinLogger.TimedOperation(nameof(AddinModule_AddinStartupComplete)))
            {
                if (HasRequiredSettings && OfficeAddin.IsWord && !OfficeAddin.WordApplication.Visible)
                {
                    // when word is started from outlook, it will be initialize during outlook ribbon loading
                    OfficeAddin.Initialize();
                }
            }
        }

        private void AddinModule_OnError(ADXErrorEventArgs e)
        {
            bool report = true;

            // A SecurityException reported as "OpenKey failed." is still passed to
            // HandleException, but with report set to false.
            if (e.ADXError.InnerException is System.Security.SecurityException && e.ADXError.Message.Equals("OpenKey failed."))
            {
                report = false;
            }

            OfficeAddinEventHelper.HandleException(OfficeAddinEventId.SystemExceptionUnknown, e.ADXError, report: report);
            // Marks the error as handled so Add-in Express does not process it further.
            e.Handled = true;
        }

        private void AddinModule_OnRibbonBeforeCreate(object sender, string ribbonId)
        {
            OfficeAddinLogger.Logger.Information("Addin:OnRibbonBeforeCreate");

            using (OfficeAddinLogger.TimedOperation(nameof(AddinModule_OnRibbonBeforeCreate)))
            {
                if (!HasRequiredSettings)
                {
                    return;
                }

                // Runs on every ribbon creation, then loads the toolbar for that specific
                // ribbonId.
                OfficeAddin.Initialize();
                OfficeAddin.DynamicToolbar.LoadRibbon(ribbonId);
            }
        }

        private void AddinModule_OnRibbonBeforeLoad(object sender, ADXRibbonBeforeLoadEventArgs e)
        {
            OfficeAddinLogger.Logger.Information("Addin:OnRibbonBeforeLoad");
        }

        private void AddinModule_OnRibbonLoaded(object sender, IRibbonUI ribbon)
        {
            OfficeAddinLogger.Logger.Information("Addin:OnRibbonLoaded");
        }

        private void AddinModule_OnTaskPaneAfterCreate(object sender, ADXTaskPane.ADXCustomTaskPaneInstance instance, object control)
        {
            (control as OfficeAddinTaskPane).ActiveDocument = GetActiveDocument(instance, control);

            // TryAdd keeps the first instance if the handle is already present. Windows with no
            // positive handle are reached only through the indexer fallback.
            int handle = OfficeAddin.GetWindowHandle(instance.Window);

            if (handle > 0)
            {
                _taskPanes.TryAdd(handle, instance);
            }
        }

        private void AddinModule_OnTaskPaneBeforeCreate(object sender, ADXTaskPaneCreateEventArgs e)
        {
            (sender as ADXTaskPane).Width = DPITools.ScaleWidthFromDefault(420);
            // Cancelling here means no pane instance exists, so nothing is added to _taskPanes.
            e.Cancel = !HasRequiredSettings;
        }

        private void AddinModule_OnTaskPaneBeforeDestroy(object sender, ADXTaskPane.ADXCustomTaskPaneInstance instance)
        {
            // Reverse lookup by instance. FirstOrDefault yields 0 when no entry matches, and the
            // check below then skips removal.
            int handle = _taskPanes.Where(kv => kv.Value == instance).Select(kv => kv.Key).FirstOrDefault();

            if(handle > 0)
            {
                _taskPanes.TryRemove(handle, out _);
            }
        }

        private object GetActiveDocument(ADXTaskPane.ADXCustomTaskPaneInstance instance, object control)
        {
            try
            {
                if (!(control is OfficeAddinTaskPane))
                {
                    return null;
                }

                // Each host maps its window to a document object: the Word document, the Excel
                // workbook (the active worksheet's Parent), or the PowerPoint presentation.
                // Outlook falls through to null, and any exception also returns null.
                if (_officeAddin.IsWord) return (instance.Window as MSWord.Window)?.Document;
                if (_officeAddin.IsExcel) return ((instance.Window as MSExcel.Window)?.ActiveSheet as MSExcel.Worksheet)?.Parent;
                if (_officeAddin.IsPowerPoint) return (instance.Window as MPowerPoint.DocumentWindow)?.Presentation;
            }
            catch
            {
            }

            return null;
        }

        private void TaskPane_VisibleStateChange(object sender, object taskPaneInst)
        {
            // Refreshes toolbar state whenever any pane instance is shown or hidden.
            OfficeAddin.DynamicToolbar.UpdateState(false);
        }

    }
}
