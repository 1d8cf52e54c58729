/*
 * Coordinates the Office add-in for whichever host (Excel, Outlook, PowerPoint or Word) the
 * AddinModule runs in. The constructor records the main thread, installs a certificate prompt and
 * creates the host's event wrapper. Initialize then runs startup, which covers the first-run
 * check, authentication and background tasks, loads the dynamic toolbar and subscribes to host
 * events. Server work goes through a PresentationLayer that is authenticated lazily and shared by
 * ExecuteFunc, print handling and queued tasks; it is dropped when the connection is lost. Work
 * from other threads reaches the host thread as window messages sent through SendMessage to the
 * module's native window. Restart reasons accumulate and are shown to the user once queued tasks
 * finish.
 */
using AddinExpress.MSO;
using galvato.MicrosoftOfficeAddin.Custom;
using galvato.MicrosoftOfficeAddin.DocumentBuilderApi;
using galvato.MicrosoftOfficeAddin.DynamicToolbar;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;
using galvato.MicrosoftOfficeAddin.Extensions;
using galvato.MicrosoftOfficeAddin.Forms;
using galvato.MicrosoftOfficeAddin.Logging;
using galvato.MicrosoftOfficeAddin.OfficeExcel;
using galvato.MicrosoftOfficeAddin.OfficeOutlook;
using galvato.MicrosoftOfficeAddin.OfficePowerPoint;
using galvato.MicrosoftOfficeAddin.OfficeShared;
using galvato.MicrosoftOfficeAddin.OfficeWord;
using galvato.MicrosoftOfficeAddin.Services;
using galvato.MicrosoftOfficeAddin.SmartParts;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;
using Outlook = Microsoft.Office.Interop.Outlook;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Word = Microsoft.Office.Interop.Word;

namespace galvato.MicrosoftOfficeAddin
{
    public class OfficeAddin
    {
        #region Fields

        /// <summary>
        /// Built on first read of ServiceProvider and shared by every OfficeAddin instance.
        /// Lazy&lt;T&gt; created from a factory alone uses thread-safe execution-and-publication
        /// mode, so Build runs at most once.
        /// </summary>
        private static readonly Lazy<IServiceProvider> _serviceProvider = new Lazy<IServiceProvider>(ServiceProviderBuilder.Build);

        private readonly OfficeAddinBuiltInActions _builtInActions;
        private readonly DynamicToolbarClient _dynamicToolbar;
        private readonly OfficeAddinFileResourceVerifier _fileResourceVerifier;
        /// <summary>
        /// Managed thread id of the thread that ran the constructor. InvokeRequired compares
        /// against it, and that result decides whether authentication may show UI.
        /// </summary>
        private readonly int _mainThreadId;
        private readonly OfficeAddinMessageHandler _messageHandler;
        private readonly SmartPartsClient _smartParts;
        private readonly OfficeAddinTaskHandler _taskHandler;
        /// <summary>
        /// Both limiters coalesce bursts of host events into a single toolbar state message: this
        /// one sends UpdateState and the full one sends UpdateStateFull.
        /// </summary>
        private readonly ActionRateLimiter _updateControlsFullRateLimiter;
        private readonly ActionRateLimiter _updateControlsRateLimiter;
        /// <summary>
        /// Instance cache shared by both GetService overloads, so a type requested generically and
        /// by its registered name resolves to the same object.
        /// </summary>
        private readonly Dictionary<Type, object> _serviceInstances = new Dictionary<Type, object>();
        /// <summary>
        /// Registered service name to type, compared case-insensitively; filled on the first
        /// GetService(string) call that finds it empty.
        /// </summary>
        private readonly Dictionary<string, Type> _serviceNameMappings = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
        private readonly object _presentationLayerPropertyLock = new object();
        private readonly OfficeAddinThemeHelper _themeHelper = new OfficeAddinThemeHelper();
        /// <summary>
        /// Add-in file list produced by DynamicToolbar.Load; it stays null if loading throws, and
        /// LoadAddins and UnloadAddins treat null as nothing to do.
        /// </summary>
        private string[] _addinFiles;
        private System.Threading.Timer _autoRefreshConfigTimer;
        private System.Threading.Timer _autoRefreshOutlookConfigTimer;
        /// <summary>
        /// Created on first add; maps host objects such as Outlook items to the toolbar action
        /// bound to them.
        /// </summary>
        private Dictionary<object, IAction> _dynamicToolbarObjectAction;
        private ExcelDispatcher _excelDispatcher;
        private ADXExcelAppEvents _excelEventHandler;
        private ExcelTaskPaneHandler _excelTaskPaneHandler;
        /// <summary>
        /// Cached yes/no answer from the certificate prompt, valid only for the certificate whose
        /// hash is stored in the next field.
        /// </summary>
        private bool? _ignoreInvalidServerCertificate;
        private string _ignoreInvalidServerCertificateHash;
        /// <summary>
        /// Null until IsFirstRun first computes it; after that the value is kept for the lifetime
        /// of this instance.
        /// </summary>
        private bool? _isFirstRun;
        private bool _isInitialized;
        private OfficeAddinOfflineHandler _offlineHandler;
        private OutlookDispatcher _outlookDispatcher;
        private ADXOutlookAppEvents _outlookEventHandler;
        private OutlookItemEvents _outlookItemEvents;
        /// <summary>
        /// Cleared once Outlook reports no open explorers, so that item events stop being connected
        /// during shutdown.
        /// </summary>
        private bool _outlookCanConnectItemEvents = true;
        private OutlookTaskPaneHandler _outlookTaskPaneHandler;
        private PowerPointDispatcher _powerPointDispatcher;
        private ADXPowerPointAppEvents _powerPointEventHandler;
        /// <summary>
        /// Set when PowerPoint creates or opens a presentation. CommandBarsUpdate uses it to detect
        /// the moment the last presentation closes.
        /// </summary>
        private bool _powerPointHadPresentation;
        private PowerPointTaskPaneHandler _powerPointTaskPaneHandler;
        private PresentationLayer _presentationLayer;
        /// <summary>
        /// Restart handshake state: the reason flags accumulate, the required flag marks a pending
        /// request, and the received flag limits the prompt to once per request.
        /// </summary>
        private bool _restartMessageReceived;
        private RestartReason _restartReason;
        private bool _restartRequired;
        private WordDispatcher _wordDispatcher;
        private ADXWordAppEvents _wordEventHandler;
        private WordTaskPaneHandler _wordTaskPaneHandler;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// The order matters here: the thread id must be captured on the host thread, and the event
        /// wrappers are created last because SetupAddinModule subscribes to them later.
        /// </summary>
        public OfficeAddin(AddinModule addinModule)
        {
            AddinModule = addinModule;
            _mainThreadId = Thread.CurrentThread.ManagedThreadId;

            // ServicePointManager's callback is static, so this replaces certificate validation
            // for every HttpWebRequest in the AppDomain, not just this add-in's server calls.
            ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) =>
            {
                if (errors == SslPolicyErrors.None)
                {
                    return true;
                }

                // The hash is the key for the remembered answer. A null certificate gives a null
                // hash, which is compared like any other value.
                var certificateHash = certificate?.GetCertHashString();

                // Prompts again when there is no answer yet or when the failing certificate
                // differs from the last one answered. For example, after answering Yes for
                // certificate A, a failure with certificate B prompts again, and the answer for B
                // replaces the one stored for A.
                if (!_ignoreInvalidServerCertificate.HasValue || _ignoreInvalidServerCertificateHash != certificateHash)
                {
                    _ignoreInvalidServerCertificateHash = certificateHash;
                    var message = $"[Server]\n  {OfficeAddinSettings.SettingDefaultServer} (Host: {OfficeAddinSettings.SettingServerHostName})\n\n{certificate}";

                    // Shows a Yes/No event with No as the default, passing the SSL errors as
                    // arguments; the last delegate opens the standard certificate viewer for the
                    // presented certificate. Only Yes becomes true.
                    _ignoreInvalidServerCertificate = OfficeAddinEventHelper.HandleEvent(
                        null,
                        OfficeAddinEventId.SystemErrorInvalidCertificate,
                        new object[] { errors },
                        message,
                        true,
                        MessageBoxButtons.YesNo,
                        MessageBoxDefaultButton.Button2,
                        () => X509Certificate2UI.DisplayCertificate(new X509Certificate2(certificate))) == DialogResult.Yes;
                }

                // The cached answer decides the connection: true accepts the certificate despite
                // the policy errors, false rejects it.
                return _ignoreInvalidServerCertificate.Value;
            };

            _builtInActions = new OfficeAddinBuiltInActions(this);
            _dynamicToolbar = new DynamicToolbarClient(this, OfficeAddinSettings.FolderDynamicToolbar);
            _fileResourceVerifier = new OfficeAddinFileResourceVerifier(new HexHashConverter());
            _messageHandler = new OfficeAddinMessageHandler();
            _taskHandler = new OfficeAddinTaskHandler(this, OfficeAddinSettings.SettingTaskDelay);
            _smartParts = new SmartPartsClient(this);
            // Both limiters read the same interval from settings; they differ only in which update
            // message they send.
            _updateControlsRateLimiter = new ActionRateLimiter(
                TimeSpan.FromMilliseconds(OfficeAddinSettings.SettingUpdateControlsRateLimit),
                true,
                () => SendMessage(OfficeAddinMessage.UpdateState));
            _updateControlsFullRateLimiter = new ActionRateLimiter(
                TimeSpan.FromMilliseconds(OfficeAddinSettings.SettingUpdateControlsRateLimit),
                true,
                () => SendMessage(OfficeAddinMessage.UpdateStateFull));

            // Once every queued task has finished, restart handling is posted as a window message,
            // so it runs wherever the message handler processes it rather than on the task thread.
            _taskHandler.Finish += (s, e) =>
            {
                OfficeAddinLogger.Logger.Information("Tasks Finished");
                SendMessage(OfficeAddinMessage.HandleRestartRequired);
            };
            _taskHandler.TaskException += (s, e) =>
            {
                OfficeAddinLogger.Logger.Error(e.Task.Exception, "Task Exception: ID={0}", e.Task.Name);
                // The exception is wrapped in a GCHandle and passed as the wParam pointer. The
                // handle is not freed here, so whoever receives the message owns it.
                SendMessage(OfficeAddinMessage.HandleTaskException, GCHandle.ToIntPtr(GCHandle.Alloc(e.Task.Exception)), IntPtr.Zero);
            };
            _taskHandler.TaskQueued += (s, e) => OfficeAddinLogger.Logger.Information("Task Queued: ID={0} Name={1}", e.Task.Id, e.Task.Name);
            _taskHandler.Start += (s, e) => OfficeAddinLogger.Logger.Information("Tasks Started: " + e.Message);

            // The event wrappers must exist before SetupAddinModule attaches handlers to them; on
            // an unknown host no wrapper is created.
            CreateEventHandlers();
        }
        #endregion Constructors

        #region Properties

        /// <summary>
        /// Resolves through ADX's current module rather than a stored field; returns null when
        /// there is no current module or it is not an AddinModule.
        /// </summary>
        public static OfficeAddin Instance
        {
            get
            {
                if (ADXAddinModule.CurrentInstance is AddinModule module)
                {
                    return module.OfficeAddin;
                }

                return null;
            }
        }

        public static IServiceProvider ServiceProvider => _serviceProvider.Value;

        public AddinModule AddinModule { get; private set; }

        /// <summary>
        /// Pairs the host with the dispatcher's Office version. For example, Word with Office2013
        /// gives Word2013. Any version outside 2003–2016, or any other host, breaks out of the
        /// switch and gives Unknown. The value is passed to Authenticate.
        /// </summary>
        public DocumentBuilderApi.ApplicationKind ApplicationKind
        {
            get
            {
                switch (AddinModule.HostType)
                {
                    case ADXOfficeHostApp.ohaExcel:
                        switch (DefaultDispatcher.OfficeVersion)
                        {
                            case OfficeVersion.Office2003: return DocumentBuilderApi.ApplicationKind.Excel2003;
                            case OfficeVersion.Office2007: return DocumentBuilderApi.ApplicationKind.Excel2007;
                            case OfficeVersion.Office2010: return DocumentBuilderApi.ApplicationKind.Excel2010;
                            case OfficeVersion.Office2013: return DocumentBuilderApi.ApplicationKind.Excel2013;
                            case OfficeVersion.Office2016: return DocumentBuilderApi.ApplicationKind.Excel2016;
                        }

                        break;

                    case ADXOfficeHostApp.ohaOutlook:
                        switch (DefaultDispatcher.OfficeVersion)
                        {
                            case OfficeVersion.Office2003: return DocumentBuilderApi.ApplicationKind.Outlook2003;
                            case OfficeVersion.Office2007: return DocumentBuilderApi.ApplicationKind.Outlook2007;
                            case OfficeVersion.Office2010: return DocumentBuilderApi.ApplicationKind.Outlook2010;
                            case OfficeVersion.Office2013: return DocumentBuilderApi.ApplicationKind.Outlook2013;
                            case OfficeVersion.Office2016: return DocumentBuilderApi.ApplicationKind.Outlook2016;
                        }

                        break;

                    case ADXOfficeHostApp.ohaPowerPoint:
                        switch (DefaultDispatcher.OfficeVersion)
                        {
                            case OfficeVersion.Office2003: return DocumentBuilderApi.ApplicationKind.PowerPoint2003;
                            case OfficeVersion.Office2007: return DocumentBuilderApi.ApplicationKind.PowerPoint2007;
                            case OfficeVersion.Office2010: return DocumentBuilderApi.ApplicationKind.PowerPoint2010;
                            case OfficeVersion.Office2013: return DocumentBuilderApi.ApplicationKind.PowerPoint2013;
                            case OfficeVersion.Office2016: return DocumentBuilderApi.ApplicationKind.PowerPoint2016;
                        }

                        break;

                    case ADXOfficeHostApp.ohaWord:
                        switch (DefaultDispatcher.OfficeVersion)
                        {
                            case OfficeVersion.Office2003: return DocumentBuilderApi.ApplicationKind.Word2003;
                            case OfficeVersion.Office2007: return DocumentBuilderApi.ApplicationKind.Word2007;
                            case OfficeVersion.Office2010: return DocumentBuilderApi.ApplicationKind.Word2010;
                            case OfficeVersion.Office2013: return DocumentBuilderApi.ApplicationKind.Word2013;
                            case OfficeVersion.Office2016: return DocumentBuilderApi.ApplicationKind.Word2016;
                        }

                        break;
                }

                return DocumentBuilderApi.ApplicationKind.Unknown;
            }
        }

        /// <summary>
        /// Picks the lazily created dispatcher matching HostType; returns null for any other host
        /// type.
        /// </summary>
        public OfficeDispatcher DefaultDispatcher
        {
            get
            {
                switch (AddinModule.HostType)
                {
                    case ADXOfficeHostApp.ohaExcel: return ExcelDispatcher;
                    case ADXOfficeHostApp.ohaOutlook: return OutlookDispatcher;
                    case ADXOfficeHostApp.ohaPowerPoint: return PowerPointDispatcher;
                    case ADXOfficeHostApp.ohaWord: return WordDispatcher;
                    default: return null;
                }
            }
        }

        /// <summary>
        /// Same host selection as DefaultDispatcher, applied to the task pane handlers; null for
        /// other hosts.
        /// </summary>
        public OfficeTaskPaneHandler DefaultTaskPaneHandler
        {
            get
            {
                switch (AddinModule.HostType)
                {
                    case ADXOfficeHostApp.ohaExcel: return ExcelTaskPaneHandler;
                    case ADXOfficeHostApp.ohaOutlook: return OutlookTaskPaneHandler;
                    case ADXOfficeHostApp.ohaPowerPoint: return PowerPointTaskPaneHandler;
                    case ADXOfficeHostApp.ohaWord: return WordTaskPaneHandler;
                    default: return null;
                }
            }
        }

        public DynamicToolbarClient DynamicToolbar => _dynamicToolbar;

        /// <summary>
        /// The `as` cast gives null when the host is not Excel; the other host application
        /// properties follow the same pattern.
        /// </summary>
        public Excel._Application ExcelApplication => AddinModule.HostApplication as Excel._Application;

        /// <summary>
        /// Created on first access and cached; the dispatcher and handler properties below use the
        /// same unlocked lazy pattern.
        /// </summary>
        public ExcelDispatcher ExcelDispatcher => _excelDispatcher ?? (_excelDispatcher = new ExcelDispatcher(this));

        public ExcelTaskPaneHandler ExcelTaskPaneHandler => _excelTaskPaneHandler ?? (_excelTaskPaneHandler = new ExcelTaskPaneHandler(this));

        public OfficeAddinFileResourceVerifier FileResourceVerifier => _fileResourceVerifier;

        public bool HasPresentationLayer => _presentationLayer != null;

        public bool IsApplicationExiting { get; internal set; }

        public bool IsExcel => AddinModule.HostType == ADXOfficeHostApp.ohaExcel;

        public bool IsOutlook => AddinModule.HostType == ADXOfficeHostApp.ohaOutlook;

        public bool IsPowerPoint => AddinModule.HostType == ADXOfficeHostApp.ohaPowerPoint;

        /// <summary>
        /// True only when an authenticated layer supplies task pane settings and the settings
        /// report the pane as available; in every other case it logs a warning and returns false.
        /// </summary>
        public bool IsTaskPaneAvailable
        {
            get
            {
                if (TryGetTaskPaneSettings(out MeTaskPaneDetails settings))
                {
                    return OfficeAddinSettings.GetTaskPaneAvailable(settings.Available);
                }

                OfficeAddinLogger.Logger.Warning("Unable to get TryGetTaskPaneSettings");

                return false;
            }
        }

        public bool IsWord => AddinModule.HostType == ADXOfficeHostApp.ohaWord;

        public Outlook._Application OutlookApplication => AddinModule.HostApplication as Outlook._Application;

        public OutlookDispatcher OutlookDispatcher => _outlookDispatcher ?? (_outlookDispatcher = new OutlookDispatcher(this));

        public OutlookTaskPaneHandler OutlookTaskPaneHandler => _outlookTaskPaneHandler ?? (_outlookTaskPaneHandler = new OutlookTaskPaneHandler(this));

        public PowerPoint._Application PowerPointApplication => AddinModule.HostApplication as PowerPoint._Application;

        public PowerPointDispatcher PowerPointDispatcher => _powerPointDispatcher ?? (_powerPointDispatcher = new PowerPointDispatcher(this));

        public PowerPointTaskPaneHandler PowerPointTaskPaneHandler => _powerPointTaskPaneHandler ?? (_powerPointTaskPaneHandler = new PowerPointTaskPaneHandler(this));

        /// <summary>
        /// Reading this may authenticate. UI is allowed only when called on the main thread, so a
        /// first read from a background task never shows a login dialog.
        /// </summary>
        public PresentationLayer PresentationLayer => TryGetPresentationLayer(!InvokeRequired());

        public SmartPartsClient SmartParts => _smartParts;

        public LibraryResult StoredLibraryResult { get; set; }

        public Word._Application WordApplication => AddinModule.HostApplication as Word._Application;

        public WordDispatcher WordDispatcher => _wordDispatcher ?? (_wordDispatcher = new WordDispatcher(this));

        public WordTaskPaneHandler WordTaskPaneHandler => _wordTaskPaneHandler ?? (_wordTaskPaneHandler = new WordTaskPaneHandler(this));
        internal ADXExcelAppEvents ExcelEventHandler => _excelEventHandler;
        internal OfficeAddinOfflineHandler OfflineHandler => _offlineHandler ?? (_offlineHandler = new OfficeAddinOfflineHandler(this));
        internal ADXOutlookAppEvents OutlookEventHandler => _outlookEventHandler;
        internal ADXPowerPointAppEvents PowerPointEventHandler => _powerPointEventHandler;
        internal ADXWordAppEvents WordEventHandler => _wordEventHandler;

        #endregion Properties

        #region Methods

        /// <summary>
        /// Copies the server's per-host activation flags into settings. It does nothing when no
        /// setup comes back or the setup reports itself unavailable.
        /// </summary>
        public static void UpdateSubscriptionSetup()
        {
            var setup = ServiceLayer.GetSubscriptionSetup();

            if (setup != null && setup.Available)
            {
                OfficeAddinSettings.SetOfficeActivated(ADXOfficeHostApp.ohaExcel, setup.Availability.Excel);
                OfficeAddinSettings.SetOfficeActivated(ADXOfficeHostApp.ohaOutlook, setup.Availability.Outlook);
                OfficeAddinSettings.SetOfficeActivated(ADXOfficeHostApp.ohaPowerPoint, setup.Availability.PowerPoint);
                OfficeAddinSettings.SetOfficeActivated(ADXOfficeHostApp.ohaWord, setup.Availability.Word);
            }
        }

        /// <summary>
        /// Word only. It runs the server's default document library and falls back to a blank Word
        /// document if that throws. ExecuteFunc already handles ConnectionLostException itself, so
        /// only other exceptions reach the fallback.
        /// </summary>
        public void CreateDefaultDocument()
        {
            if (!IsWord)
            {
                return;
            }

            try
            {
                ExecuteFunc(() => PresentationLayer.Execute("\\DefaultDocument", null, null, true));
            }
            catch
            {
                WordDispatcher.NewDocument();
            }
        }

        public void Disconnect()
        {
            // Stops the refresh timers and drops the current layer before building a new one, so
            // nothing uses the old connection while re-authenticating.
            SetAutoRefreshConfig(false);
            _presentationLayer = null;

            var layer = new PresentationLayer(new ServiceLayer(OfficeAddinSettings.SettingDefaultServer), this);

            // Uses different Authenticate flags from TryGetPresentationLayer. On failure the field
            // stays null, so the next PresentationLayer read starts a fresh authentication.
            if (layer.Authenticate(ApplicationKind, !InvokeRequired(), false, true))
            {
                layer.IsValid = true;
                _presentationLayer = layer;
                Authenticated();
            }
        }

        public bool ExecuteBuiltInAction(BuiltInActionType action)
        {
            return ExecuteBuiltInAction(action, null);
        }

        public bool ExecuteBuiltInAction(BuiltInActionType action, object parameter)
        {
            // Complete is called only when the action succeeds, so a false result leaves the timed
            // operation uncompleted when it is disposed.
            using (var operation = OfficeAddinLogger.TimedOperation("ExecuteBuiltInAction {Action}", action))
            {
                // Blocks until queued background tasks such as toolbar updates finish, so the
                // action never overlaps them.
                WaitForRunningTasks();

                var result = ExecuteBuiltInActionInternal(action, parameter);

                if (result)
                {
                    operation.Complete();
                }

                return result;
            }
        }

        /// <summary>
        /// Runs func only when a presentation layer exists; reading the property may authenticate.
        /// Keyboard shortcuts are disabled for the whole call and the dispatcher is bracketed by
        /// BeginWork/EndWork. It returns default(T) (false, 0 or null) when there is no layer or
        /// the connection is lost. Other exceptions propagate after the shortcuts are re-enabled.
        /// </summary>
        public T ExecuteFunc<T>(Func<T> func)
        {
            try
            {
                DynamicToolbar.SetKeyboardShortcutState(false);

                if (PresentationLayer != null)
                {
                    DefaultDispatcher.BeginWork();

                    try
                    {
                        return func();
                    }
                    finally
                    {
                        DefaultDispatcher.EndWork();
                    }
                }
            }
            catch (ConnectionLostException ex)
            {
                OfficeAddinEventHelper.HandleException(OfficeAddinEventId.SystemExceptionConnection, ex);

                // After a lost connection, the timers stop and the layer is dropped, so the next
                // PresentationLayer read re-authenticates from scratch.
                SetAutoRefreshConfig(false);
                _presentationLayer = null;
            }
            finally
            {
                DynamicToolbar.SetKeyboardShortcutState(true);
            }

            return default(T);
        }

        /// <summary>
        /// Sets the pane to the server's availability and ignores any exception, for example when
        /// the pane does not exist for the current window.
        /// </summary>
        public void ForceShowTaskPane()
        {
            try
            {
                AddinModule.OfficeAddinTaskPane.Visible = IsTaskPaneAvailable;
            }
            catch
            {
            }
        }

        /// <summary>
        /// One instance per type, created with the parameterless constructor on first request and
        /// returned from the cache afterwards.
        /// </summary>
        public T GetService<T>()
            where T : OfficeAddinServiceBase, new()
        {
            var key = typeof(T);

            if (!_serviceInstances.ContainsKey(key))
            {
                _serviceInstances.Add(key, new T());
            }

            return _serviceInstances[key] as T;
        }

        /// <summary>
        /// Loads the name map on first use. If the scan finds no attributes the map stays empty and
        /// is rescanned on each call. Unknown names return null; known types need a public
        /// parameterless constructor for Activator.CreateInstance.
        /// </summary>
        public object GetService(string name)
        {
            if (_serviceNameMappings.Count == 0)
            {
                LoadServiceNameMappings();
            }

            if (_serviceNameMappings.ContainsKey(name))
            {
                var type = _serviceNameMappings[name];

                if (!_serviceInstances.ContainsKey(type))
                {
                    _serviceInstances.Add(type, Activator.CreateInstance(type));
                }

                return _serviceInstances[type];
            }

            return null;
        }

        /// <summary>
        /// The server's Visible setting acts as a gate: the host handler is asked about the
        /// specific target only when the server setting says visible.
        /// </summary>
        public bool GetTaskPaneVisible(object target)
        {
            if (TryGetTaskPaneSettings(out MeTaskPaneDetails settings))
            {
                var taskPaneVisible = OfficeAddinSettings.GetTaskPaneVisible(settings.Visible);

                if (taskPaneVisible)
                {
                    taskPaneVisible = DefaultTaskPaneHandler.GetTaskPaneVisible(target);
                }

                return taskPaneVisible;
            }

            return false;
        }

        /// <summary>
        /// Returns the native handle as an int, or 0 for a null window or an unsupported host. Word
        /// and Excel look the handle up by window caption when the dispatcher matches Office2010
        /// and read hWnd through dynamic binding otherwise; PowerPoint reads HWND.
        /// </summary>
        public int GetWindowHandle(object window)
        {
            if (window != null)
            {
                if (IsWord || IsExcel)
                {
                    dynamic dynWindow = window;

                    if (DefaultDispatcher.IsOfficeVersion(OfficeVersion.Office2010, false))
                    {
                        return Office2010WindowHelper.GetWindowHandle(dynWindow.Caption, AddinModule.HostType);
                    }

                    return (int)dynWindow.hWnd;
                }

                if (IsPowerPoint)
                {
                    return (window as Microsoft.Office.Interop.PowerPoint.DocumentWindow)?.HWND ?? 0;
                }
            }

            return 0;
        }

        /// <summary>
        /// The document must match the host's type; the `as` casts yield null for a mismatch. Any
        /// exception from the dispatchers is swallowed and IntPtr.Zero is returned.
        /// </summary>
        public IntPtr GetWindowHandleFromDocument(object document)
        {
            var hWnd = IntPtr.Zero;

            if (document != null)
            {
                try
                {
                    if (IsWord)
                    {
                        hWnd = WordDispatcher.GetWindowHandle(document as Word._Document);
                    }

                    if (IsExcel)
                    {
                        hWnd = ExcelDispatcher.GetWindowHandle(document as Excel.Workbook);
                    }

                    if (IsPowerPoint)
                    {
                        hWnd = PowerPointDispatcher.GetWindowHandle(document as PowerPoint.Presentation);
                    }
                }
                catch
                {
                }
            }

            return hWnd;
        }

        /// <summary>
        /// Every DynamicToolbarSystemEvent member must carry SystemEventAttribute; a member without
        /// it throws InvalidOperationException instead of being skipped. The attribute's Id, not
        /// the enum value, is what the toolbar handler receives.
        /// </summary>
        public bool HandleSystemEvent(DynamicToolbarSystemEvent id, string target = null)
        {
            var attribute = id.GetAttribute<galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes.SystemEventAttribute>();

            if (attribute == null)
            {
                throw new InvalidOperationException($"Event '{id}' is missing the required attribute");
            }

            return _dynamicToolbar.SystemEventHandler.HandleEvent(attribute.Id, target);
        }

        /// <summary>
        /// Returns whether the print request was handled by the add-in; false means Word proceeds
        /// on its own.
        /// </summary>
        public bool HandleWordPrintEvent(WordPrintAction action)
        {
            var is2010 = DefaultDispatcher.IsOfficeVersion(OfficeVersion.Office2010, true);
            var isEvent = action == WordPrintAction.Event;

            // Both Prepare and Event on Office 2003 - 2007
            // Just Event on Office 2010 - 2016
            if (action != WordPrintAction.Prepare)
            {
                // For example, on Office 2010+ a Normal request returns false here and only Event
                // continues; on 2003/2007 Event returns false and Normal continues. Prepare passes
                // on every version.
                if (is2010 && !isEvent)
                {
                    return false;
                }

                if (!is2010 && isEvent)
                {
                    return false;
                }
            }

            if (!WordDispatcher.HasActiveDocument())
            {
                return false;
            }

            WordDispatcher.SetWorkDocument();

            var documentProtection = new DocumentOptionValues();

            // Protection and revision tracking are temporarily changed for printing; the finally
            // block restores the saved values on every exit after this point.
            if (!WordDispatcher.SetDocumentOptions(DocumentOptions.Protection | DocumentOptions.TrackRevisions, OfficeAddinEventId.OfficeWordExceptionSetDocumentOptionsPrint, ref documentProtection))
            {
                return false;
            }

            // Starts as Cancel, so any early return inside the try still runs the after-print
            // macro and AfterPrint event in finally, unless the action is Prepare or the server
            // chose Standard.
            var printAction = PrintExecute.Cancel;

            try
            {
                if (!HandleSystemEvent(DynamicToolbarSystemEvent.PrepareForPrint))
                {
                    return false;
                }

                var documentService = WordDispatcher.GetVariableValue("eDbsPath");
                var documentInfo = WordDispatcher.ReadMetaInformation("eDbsDocumentInfo");

                // For documents that are not system documents, the add-in does not intercept
                // printing: Normal opens Word's own print dialog and reports handled, and other
                // actions return false.
                if (!DynamicToolbar.ExecuteAction(SystemActionType.IsSystemDocument))
                {
                    if (action == WordPrintAction.Normal)
                    {
                        Word.Dialog wordDialog = WordDispatcher.GetPrintDialog();

                        wordDialog.Show();
                    }
                    else
                    {
                        return false;
                    }

                    return true;
                }

                if (DefaultDispatcher.IsReadOnlyServerDocument())
                {
                    return false;
                }

                Word.Dialog wordDialogForceUi = null;

                // Before Office 2010 the dialog is shown up front without executing. Word's
                // Display returns -1 only for OK, so a cancelled dialog ends here as handled and
                // nothing prints.
                if (!is2010 && action == WordPrintAction.Normal)
                {
                    wordDialogForceUi = WordDispatcher.GetPrintDialog();

                    if (wordDialogForceUi.Display() != -1)
                    {
                        return true;
                    }
                }

                // The printer selected in Word is passed to the server's Print call as driver and
                // printer names.
                PrinterSettingsHelper.ActivePrinter = WordDispatcher.GetActivePrinter();
                WordApplication.System.Cursor = Word.WdCursorType.wdCursorNormal;

                InvokeResult result = null;

                try
                {
                    // Asks the server document service to print with the document's meta
                    // information and SkipUI set. An exception or an unsuccessful result returns
                    // false, and the finally block still runs.
                    result = PresentationLayer.Execute(documentService, "Print", new
                    {
                        eFormXml = documentInfo,
                        Driver = PrinterSettingsHelper.DriverName,
                        Printer = PrinterSettingsHelper.PrinterName,
                        SkipUI = true
                    }, false);

                    if (!result.IsSuccess)
                    {
                        return false;
                    }
                }
                catch
                {
                    return false;
                }

                // Only TransactionPreparePrintResult carries a print action; any other successful
                // result leaves printAction at Cancel.
                var printResult = result as TransactionPreparePrintResult;

                if (printResult != null)
                {
                    printAction = printResult.PrintAction;

                    if (printAction != PrintExecute.Standard)
                    {
                        DefaultDispatcher.ExecuteCommands(printResult.Commands);
                    }
                }

                // With Standard, Word prints normally: Prepare returns false, Normal and Event
                // return true, and the finally block skips the after-print step.
                if (printAction == PrintExecute.Standard)
                {
                    return action != WordPrintAction.Prepare;
                }

                if (!HandleSystemEvent(DynamicToolbarSystemEvent.BeforePrint))
                {
                    return false;
                }

                WordDispatcher.SafeRunMacro("eDBSBeforePrint");

                if (action == WordPrintAction.Prepare)
                {
                    return true;
                }

                // Before Office 2010 the add-in prints itself, executing the dialog the user
                // already confirmed if there is one, or printing directly otherwise.
                if (!is2010)
                {
                    // For Word 2003 and 2007 we need to perform the printing process.
                    if (wordDialogForceUi == null)
                    {
                        WordDispatcher.PrintDocument();
                    }
                    else
                    {
                        wordDialogForceUi.Execute();
                    }

                    return true;
                }

                // On Office 2010+ the result is true only when the server chose Cancel; any other
                // non-standard action returns false.
                return printAction == PrintExecute.Cancel;
            }
            finally
            {
                if (printAction != PrintExecute.Standard && action != WordPrintAction.Prepare)
                {
                    // OnTime with the current time queues the macro to run once Word is idle,
                    // after this handler has returned.
                    WordDispatcher.Application.OnTime(DateTime.Now, "eDBSAfterPrint");
                    HandleSystemEvent(DynamicToolbarSystemEvent.AfterPrint);
                }

                WordDispatcher.RestoreDocumentOptions(documentProtection);
            }
        }

        /// <summary>
        /// Runs once per instance. The flag is set before startup, so a startup that aborts is not
        /// retried. The toolbar must be loaded before SetupAddinModule, which checks configured
        /// toolbar actions when choosing the Outlook subscriptions.
        /// </summary>
        public void Initialize()
        {
            if (_isInitialized)
            {
                return;
            }

            OfficeAddinLogger.Logger.Information("Initializing");

            _isInitialized = true;

            if (!AddinStartup())
            {
                return;
            }

            OfficeAddinLogger.Logger.Information("Loading DynamicToolbar");

            LoadDynamicToolbar();

            OfficeAddinLogger.Logger.Information("Setting up addin module");

            SetupAddinModule();

            OfficeAddinLogger.Logger.Information("Calling AfterInitialize event");

            HandleSystemEvent(DynamicToolbarSystemEvent.AfterInitialize);
        }

        public bool InvokeRequired()
        {
            return _mainThreadId != Thread.CurrentThread.ManagedThreadId;
        }

        /// <summary>
        /// Requires the toolbar option and Office major version 16 or later before asking the theme
        /// helper.
        /// </summary>
        public bool IsDarkModeActive()
        {
            return IsDarkModeSupported() && _themeHelper.IsDarkModeActive();
        }

        /// <summary>
        /// A false result from the toolbar's IsEditableDocument action optionally shows the
        /// translated protected-document warning.
        /// </summary>
        public bool IsEditableDocument(bool showUi)
        {
            var result = _dynamicToolbar.ExecuteAction(SystemActionType.IsEditableDocument);

            if (!result && showUi)
            {
                MessageBox.Show(OfficeAddinTranslator.GetTranslation("System.ErrorProtectedDocument"), "galvato", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            return result;
        }

        public bool IsEditableSelection(bool showUi = true)
        {
            var result = _dynamicToolbar.ExecuteAction(SystemActionType.IsEditableSelection);

            if (!result && showUi)
            {
                MessageBox.Show(OfficeAddinTranslator.GetTranslation("System.ErrorProtectedDocument"), "galvato", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            return result;
        }

        /// <summary>
        /// True when no local toolbar config exists at the first check. The cached value does not
        /// change after first-run setup downloads a config, so the rest of the session still counts
        /// as first run.
        /// </summary>
        public bool IsFirstRun()
        {
            OfficeAddinLogger.Logger.Information("Running IsFirstRun check");

            if (!_isFirstRun.HasValue)
            {
                _isFirstRun = !DynamicToolbar.HasConfig();
            }

            return _isFirstRun.Value;
        }

        /// <summary>
        /// Returns true when the setting disables loading, when there are no files, or when the
        /// dispatcher returns an empty array; any entry in that array gives false.
        /// </summary>
        public bool LoadAddins()
        {
            if (!OfficeAddinSettings.SettingLoadAddins)
            {
                return true;
            }

            using (OfficeAddinLogger.TimedOperation("LoadAddins"))
            {
                return _addinFiles == null || !_addinFiles.Any() || DefaultDispatcher.LoadAddins(_addinFiles).Length == 0;
            }
        }

        /// <summary>
        /// Double-checked locking. The layer is stored even when authentication fails, leaving
        /// IsValid false. It is not retried until something clears the field. Authenticated runs
        /// inside the lock and reads PresentationLayer, which returns the already-set field without
        /// locking again.
        /// </summary>
        public PresentationLayer TryGetPresentationLayer(bool allowUI)
        {
            if (_presentationLayer == null)
            {
                // Using double-checked pattern as it is not required to acquire the lock 100% of the time
                lock (_presentationLayerPropertyLock)
                {
                    if (_presentationLayer == null)
                    {
                        _presentationLayer = new PresentationLayer(new ServiceLayer(OfficeAddinSettings.SettingDefaultServer), this);

                        if (_presentationLayer.Authenticate(ApplicationKind, allowUI, true, false))
                        {
                            _presentationLayer.IsValid = true;

                            Authenticated();
                        }
                    }
                }
            }

            return _presentationLayer;
        }

        /// <summary>
        /// Never shows UI. False when the layer is missing or invalid, when Me is null, or when Me
        /// has no TaskPane.
        /// </summary>
        public bool TryGetTaskPaneSettings(out MeTaskPaneDetails settings)
        {
            settings = null;

            PresentationLayer layer = TryGetPresentationLayer(false);

            if (layer == null || !layer.IsValid)
            {
                OfficeAddinLogger.Logger.Information($"Invalid PresentationLayer: Layer = {layer}, Valid = {layer?.IsValid.ToString() ?? "unknown"}");

                return false;
            }

            if (layer.Me != null)
            {
                settings = layer.Me.TaskPane;
            }
            else
            {
                OfficeAddinLogger.Logger.Information($"layer.Me == null");
            }

            return settings != null;
        }

        /// <summary>
        /// Same rule as LoadAddins without the settings check: true unless the dispatcher returns a
        /// non-empty array.
        /// </summary>
        public bool UnloadAddins()
        {
            return _addinFiles == null || !_addinFiles.Any() || DefaultDispatcher.UnloadAddins(_addinFiles).Length == 0;
        }

        /// <summary>
        /// Outlook panes are updated only in inspector mode and other hosts only outside it. For
        /// example, Authenticated calls with false, which updates Word's pane but leaves Outlook's
        /// alone. Exceptions are ignored.
        /// </summary>
        public void UpdateTaskPaneVisibility(bool isInspectorMode = false, object target = null)
        {
            try
            {
                if (isInspectorMode && IsOutlook || !isInspectorMode && !IsOutlook)
                {
                    var visible = IsTaskPaneAvailable && GetTaskPaneVisible(target);

                    AddinModule.OfficeAddinTaskPane.Visible = visible;
                }
            }
            catch
            {
            }
        }

        public void WaitForRunningTasks()
        {
            _taskHandler.WaitForRunningTasks();
        }

        /// <summary>
        /// Creates the map on first use; adding the same object again replaces its action.
        /// </summary>
        internal void AddDynamicToolbarObjectAction(object obj, IAction clientAction)
        {
            if (_dynamicToolbarObjectAction == null)
            {
                _dynamicToolbarObjectAction = new Dictionary<object, IAction>();
            }

            _dynamicToolbarObjectAction[obj] = clientAction;
        }

        /// <summary>
        /// Called only from handlers subscribed when _outlookItemEvents was created, so that field
        /// is set whenever this runs.
        /// </summary>
        internal void ConnectOutlookItemEventReference(object obj)
        {
            // Bail out if outlook is shutting down
            if (!_outlookCanConnectItemEvents)
            {
                return;
            }

            if (obj is Outlook.Explorer explorer)
            {
                Outlook.Selection selection = null;

                try
                {
                    // Only a single selection is connected. Outlook collections are 1-based, so
                    // selection[1] is the only item. A non-mail item is released at once instead
                    // of being held.
                    if (TryGetOutlookSelection(explorer, out selection) && selection.Count == 1)
                    {
                        object currentItem = selection[1];

                        if (currentItem is Outlook._MailItem)
                        {
                            _outlookItemEvents.ConnectTo(currentItem, true);
                        }
                        else
                        {
                            currentItem.TryReleaseComObject();
                        }
                    }
                }
                finally
                {
                    if (selection != null)
                    {
                        selection.TryReleaseComObject();
                    }
                }
            }

            if (obj is Outlook.Inspector inspector)
            {
                // An inspector's current item follows the same rule as the explorer selection:
                // mail items are connected and anything else is released.
                var currentItem = (inspector as Outlook._Inspector).CurrentItem;

                if (currentItem is Outlook._MailItem)
                {
                    _outlookItemEvents.ConnectTo(currentItem, true);
                }
                else
                {
                    currentItem.TryReleaseComObject();
                }
            }
        }

        internal OfficeAddinTaskPane GetActiveTaskPane()
        {
            var instance = GetActiveTaskPaneInstance();

            return instance?.Control as OfficeAddinTaskPane;
        }

        /// <summary>
        /// Returns null when the dispatcher reports no active window hosting a task pane; otherwise
        /// ADX finds the pane instance for that window.
        /// </summary>
        internal ADXTaskPane.ADXCustomTaskPaneInstance GetActiveTaskPaneInstance()
        {
            object target = DefaultDispatcher.GetActiveTaskPaneHost();

            if (target == null)
            {
                return null;
            }

            ADXTaskPane.ADXCustomTaskPaneInstance taskpane = AddinModule.GetTaskPaneOfWindow(target);

            return taskpane;
        }

        internal IAction GetDynamicToolbarObjectAction(object obj)
        {
            if (_dynamicToolbarObjectAction == null)
            {
                return null;
            }

            if (_dynamicToolbarObjectAction.TryGetValue(obj, out IAction action))
            {
                return action;
            }

            return null;
        }

        /// <summary>
        /// Returns true when no restart is pending or a message was already received since the last
        /// SetRestartRequired. Otherwise it prompts: Yes hides forms and closes the host and
        /// returns true, No returns false. The received flag is set first, so later messages skip
        /// the prompt.
        /// </summary>
        internal bool HandleRestartRequired()
        {
            // Prevent further requests
            var isFirstMessage = _restartMessageReceived;
            _restartMessageReceived = true;

            try
            {
                if (!_restartRequired || isFirstMessage)
                {
                    return true;
                }

                DialogResult result;

                // A temporary topmost form owns the prompt so it appears above the Office window;
                // it is disposed once the answer is read.
                using (var owner = new Form { TopMost = true })
                {
                    result = OfficeAddinEventHelper.HandleEvent(
                        owner,
                        OfficeAddinEventId.SystemWarningRestartRequired,
                        new object[] { AddinModule.HostName, (int)_restartReason },
                        null,
                        true,
                        MessageBoxButtons.YesNo,
                        MessageBoxDefaultButton.Button1,
                        null);
                }

                if (result == DialogResult.Yes)
                {
                    // Hides every open form except task pane hosts, calling Hide on the form's own
                    // thread when needed, then CloseMainWindow asks the host process to close its
                    // main window.
                    foreach (var form in Application.OpenForms.Cast<Form>())
                    {
                        if (form is TaskPaneHost)
                        {
                            continue;
                        }

                        if (form.InvokeRequired)
                        {
                            form.Invoke((Action)(() => form.Hide()));
                        }
                        else
                        {
                            form.Hide();
                        }
                    }

                    Process.GetCurrentProcess().CloseMainWindow();

                    return true;
                }

                return false;
            }
            finally
            {
                // The completion message is sent on every path, including early returns and
                // declined restarts.
                SendMessage(OfficeAddinMessage.HandleRestartRequiredComplete);
            }
        }

        internal void RemoveDynamicToolbarObjectAction(object obj)
        {
            if (_dynamicToolbarObjectAction == null)
            {
                return;
            }

            if (_dynamicToolbarObjectAction.TryGetValue(obj, out IAction action))
            {
                _dynamicToolbarObjectAction.Remove(obj);
            }
        }

        /// <summary>
        /// Unbinds the toolbar action from the tracked item before dropping the connection; nothing
        /// happens when no item is connected.
        /// </summary>
        internal void RemoveOutlookItemEventsReference()
        {
            if (_outlookItemEvents.ItemObj != null)
            {
                RemoveDynamicToolbarObjectAction(_outlookItemEvents.ItemObj);
                _outlookItemEvents.RemoveConnection();
            }
        }

        internal void SendExecuteActionMessage(SystemActionType action, bool pressed = true)
        {
            // Resolves through the static Instance, not this object, to map the system action to
            // its toolbar action id.
            String actionId = Instance.DynamicToolbar.ResolveSystemAction(action);
            SendExecuteActionMessage(actionId, pressed);
        }

        internal void SendExecuteActionMessage(string actionId, bool pressed)
        {
            // StringToBSTR allocates unmanaged memory that is not freed here, so the message
            // receiver owns the BSTR. lParam carries pressed as 1 or 0.
            var wParam = Marshal.StringToBSTR(actionId);
            var lParam = new IntPtr(pressed ? 1 : 0);
            SendMessage(OfficeAddinMessage.DynamicToolbarExecuteAction, wParam, lParam);
        }

        internal void SendMessage(OfficeAddinMessage message)
        {
            SendMessage(message, IntPtr.Zero, IntPtr.Zero);
        }

        internal void SendMessage(OfficeAddinMessage message, IntPtr wParam, IntPtr lParam = default(IntPtr))
        {
            // Messages are dropped silently while the module has no native window handle.
            if (AddinModule.NativeWindowHandle != IntPtr.Zero)
            {
                AddinModule.SendMessage(message.Number, wParam, lParam);
            }
        }

        internal void SendSystemEventMessage(DynamicToolbarSystemEvent eventId)
        {
            // The event's integer value travels in wParam; lParam is unused.
            var wParam = new IntPtr((int)eventId);
            SendMessage(OfficeAddinMessage.DynamicToolbarSystemEvent, wParam, IntPtr.Zero);
        }

        internal void SetAutoRefreshConfig(bool enabled)
        {
            // Only disabling has an effect here: both refresh timers are disposed, and a true
            // argument changes nothing.
            if (enabled == false)
            {
                DisableRefreshConfigTimer();

                DisableRefreshOutlookConfigTimer();
            }
        }

        /// <summary>
        /// Reasons are combined as flags. For example, DynamicToolbarUpdate followed by
        /// DynamicToolbarDisabledAddins keeps both bits, and the prompt receives the combined value
        /// as an int. Clearing the received flag lets the next HandleRestartRequired prompt again.
        /// </summary>
        internal void SetRestartRequired(RestartReason reason)
        {
            _restartMessageReceived = false;

            _restartReason |= reason;

            _restartRequired = true;
        }

        /// <summary>
        /// Outlook only, and only with a layer. The async path queues the update, passing the
        /// delayed flag to the queue; the other path runs it on the calling thread.
        /// </summary>
        internal void UpdateOutlookSettings(bool async, bool delayed, bool checkDelayUpdateSettings, bool isUserRequested)
        {
            if (!IsOutlook)
            {
                return;
            }

            if (PresentationLayer != null)
            {
                if (async)
                {
                    _taskHandler.QueueTask("UpdateOutlookSettings", () => { PresentationLayer.UpdateOutlookSettings(checkDelayUpdateSettings, isUserRequested); }, delayed);
                }
                else
                {
                    PresentationLayer.UpdateOutlookSettings(checkDelayUpdateSettings, isUserRequested);
                }
            }
        }

        private bool AddinStartup()
        {
            OfficeAddinLogger.Logger.Information("AddinStartup");

            // Sets the allowed protocols for the whole process to TLS 1.0, 1.1 and 1.2, replacing
            // any earlier value.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            OfficeAddinLogger.Logger.Information("Updated supported security protocols");

            // First run does its setup synchronously. It shows the optional welcome form, then
            // reads PresentationLayer, which authenticates and may show UI on the main thread. An
            // invalid layer stops Initialize.
            if (IsFirstRun())
            {
                OfficeAddinLogger.Logger.Information("FirstRun detected");

                if (OfficeAddinSettings.SettingShowFirstRun)
                {
                    using (var form = new FirstRunForm(OfficeAddinSystemInfo.GetHostName(true, false)))
                    {
                        form.ShowDialog();
                    }
                }

                if (!PresentationLayer.IsValid)
                {
                    OfficeAddinEventHelper.HandleEvent(OfficeAddinEventId.SystemWarningFirstRunConnection, new object[] { OfficeAddinSystemInfo.GetHostName(true, false) });

                    // Do not allow the add-in to continue to load.
                    return false;
                }

                // After first-run setup, the restart prompt's answer becomes the startup result,
                // so declining a required restart stops Initialize before the toolbar loads.
                UpdateDynamicToolbar(false);
                UpdateOutlookSettings(false, false, false, false);
                SetAutoRefreshConfig(true);

                return HandleRestartRequired();
            }

            if (OfficeAddinSettings.SettingDynamicToolbarForceUpdate)
            {
                OfficeAddinLogger.Logger.Information("Forcefully updating DynamicToolbar");

                // The forced update passes setRestart false, so it never queues a restart prompt.
                UpdateDynamicToolbar(false, false);
            }

            OfficeAddinLogger.Logger.Information("Queing background tasks");

            // Authentication runs through the task queue. Any login UI depends on whether the task
            // runs on the main thread, because PresentationLayer allows UI only there.
            _taskHandler.QueueTask("Authenticate", Authenticate);
            _taskHandler.QueueTask("UpdateApplicationSettings", UpdateApplicationSettings);

            return true;
        }

        private void Authenticate()
        {
            if (PresentationLayer != null)
            {
                SetAutoRefreshConfig(true);
            }
        }

        /// <summary>
        /// Runs after every successful authentication, from inside TryGetPresentationLayer's lock
        /// or from Disconnect. It skips the toolbar download when first run or a forced update has
        /// already fetched it. The cache cleanups and a full control refresh are queued as tasks.
        /// </summary>
        private void Authenticated()
        {
            if (PresentationLayer != null)
            {
                if (!IsFirstRun() && !OfficeAddinSettings.SettingDynamicToolbarForceUpdate)
                {
                    _taskHandler.QueueTask("DynamicToolbar", () => UpdateDynamicToolbar(false));
                }

                UpdateTaskPaneVisibility(false, null);

                _taskHandler.QueueTask("CleanDynamicToolbarAddinList", CleanDynamicToolbarAddinList);
                _taskHandler.QueueTask("CleanTemplateCache", CleanTemplateCache);
                _taskHandler.QueueTask("CleanContentCache", OfficeTaskPaneHandler.CleanContentCache);
                _taskHandler.QueueTask("DynamicToolbarUpdateControls", () => SendMessage(OfficeAddinMessage.UpdateStateFull));
                UpdateOutlookSettings(true, true, true, false);
                SetAutoRefreshConfig(true);
            }
        }

        private void CleanDynamicToolbarAddinList()
        {
            DefaultDispatcher?.CleanDynamicToolbarAddinList();
        }

        /// <summary>
        /// Skipped for Outlook. Any cleaned entry (a count above 0) requests a restart with the
        /// disabled-add-ins reason.
        /// </summary>
        private void CleanDynamicToolbarDisabledAddins(string[] addinFiles)
        {
            using (OfficeAddinLogger.TimedOperation("CleanDynamicToolbarDisabledAddins"))
            {
                if (IsOutlook)
                {
                    return;
                }

                if (DisabledItemsManager.Clean(OfficeAddinSystemInfo.HostName, AddinModule.HostMajorVersion, addinFiles) > 0)
                {
                    SetRestartRequired(RestartReason.DynamicToolbarDisabledAddins);
                }
            }
        }

        /// <summary>
        /// Deletes cached templates not accessed for a month, or named with "_" and not accessed
        /// for 4 hours. &amp;&amp; binds tighter than ||. So a file named "a_b" last accessed 5
        /// hours ago is deleted, while "ab" last accessed 5 hours ago is kept for a month.
        /// </summary>
        private void CleanTemplateCache()
        {
            using (OfficeAddinLogger.TimedOperation("CleanTemplateCache"))
            {
                var cacheFolder = new DirectoryInfo(OfficeAddinSettings.FolderTemplates);

                if (!cacheFolder.Exists)
                {
                    return;
                }

                // Get all files with temporary name or ones that haven't been used in the past month.
                foreach (var file in cacheFolder.GetFiles("*").Where(f => f.LastAccessTime < DateTime.Now.AddMonths(-1) || f.Name.Contains("_") && f.LastAccessTime < DateTime.Now.AddHours(-4)))
                {
                    try
                    {
                        // Delete failures, such as a template still open, are ignored and the file
                        // is tried again on the next cleanup.
                        file.Delete();
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Creates only the wrapper for the current host; the other wrapper fields stay null, and
        /// SetupAddinModule subscribes only to the one that matches.
        /// </summary>
        private void CreateEventHandlers()
        {
            switch (AddinModule.HostType)
            {
                case ADXOfficeHostApp.ohaExcel:
                    _excelEventHandler = new ADXExcelAppEvents(AddinModule.GetContainer());
                    break;

                case ADXOfficeHostApp.ohaOutlook:
                    _outlookEventHandler = new ADXOutlookAppEvents(AddinModule.GetContainer());
                    // Outlook's wrapper gets a HandledOutlookEvents built with three false flags;
                    // only these three lifecycle events are logged here.
                    _outlookEventHandler.HandleEvents = new ADXOutlookAppEvents.HandledOutlookEvents(false, false, false);
                    _outlookEventHandler.Startup += (s, e) => OfficeAddinLogger.Logger.Information("Outlook:Startup");
                    _outlookEventHandler.NewExplorer += (s, e) => OfficeAddinLogger.Logger.Information("Outlook:NewExplorer");
                    _outlookEventHandler.MAPILogonComplete += (s, e) => OfficeAddinLogger.Logger.Information("Outlook:MAPILogonComplete");

                    break;

                case ADXOfficeHostApp.ohaPowerPoint:
                    _powerPointEventHandler = new ADXPowerPointAppEvents(AddinModule.GetContainer());
                    break;

                case ADXOfficeHostApp.ohaWord:
                    _wordEventHandler = new ADXWordAppEvents(AddinModule.GetContainer());
                    break;
            }
        }

        private void DisableRefreshConfigTimer()
        {
            if (_autoRefreshConfigTimer != null)
            {
                OfficeAddinLogger.Logger.Information("AutoRefreshConfigTimer: {Action}", "Disable");

                // The timer is disposed and the field cleared, so calling this again is harmless.
                _autoRefreshConfigTimer.Dispose();
                _autoRefreshConfigTimer = null;
            }
        }

        private void DisableRefreshOutlookConfigTimer()
        {
            if (_autoRefreshOutlookConfigTimer != null)
            {
                OfficeAddinLogger.Logger.Information("AutoRefreshOutlookConfigTimer: {Action}", "Disable");
                _autoRefreshOutlookConfigTimer.Dispose();
                _autoRefreshOutlookConfigTimer = null;
            }
        }

        /// <summary>
        /// Wrapped in ExecuteFunc, so any action returns false when there is no layer or the
        /// connection is lost. CreateDocument and ExecuteDocumentBuilder share the document builder
        /// path; unknown actions return false.
        /// </summary>
        private bool ExecuteBuiltInActionInternal(BuiltInActionType action, object parameter)
        {
            return ExecuteFunc(() =>
            {
                switch (action)
                {
                    case BuiltInActionType.CreateDocument:
                    case BuiltInActionType.ExecuteDocumentBuilder:
                        return _builtInActions.ExecuteDocumentBuilder(parameter);

                    case BuiltInActionType.ExecuteOfflineTemplates:
                        using (var form = new Offline.OfflineTemplatesForm(this))
                        {
                            // Succeeds only if the dialog returns OK with a selected template and
                            // the offline handler creates the document.
                            return form.ShowDialog() == DialogResult.OK && form.SelectedTemplate != null && OfflineHandler.CreateDocument(form.SelectedTemplate);
                        }

                    case BuiltInActionType.ModifyDocument:
                        {
                            // A null parameter falls back to the library name "ModifyDocument";
                            // any other parameter is used through ToString.
                            var library = parameter?.ToString() ?? "ModifyDocument";

                            return _builtInActions.ModifyDocument(library);
                        }

                    case BuiltInActionType.OutlookReplyMail:
                        return _builtInActions.OutlookReplyMail(parameter);

                    case BuiltInActionType.OutlookUpdateSettings:
                        return _builtInActions.OutlookUpdateSettings();

                    case BuiltInActionType.ViewData:
                        return _builtInActions.ViewData();

                    case BuiltInActionType.WordUpdateContent:
                        return _builtInActions.WordUpdateContent();

                    default:
                        return false;
                }
            });
        }

        private bool IsDarkModeSupported()
        {
            return DynamicToolbar.Options.SystemDarkModeSupport && AddinModule.HostMajorVersion >= 16;
        }

        private void LoadDynamicToolbar()
        {
            using (OfficeAddinLogger.TimedOperation("LoadDynamicToolbar"))
            {
                try
                {
                    // Load fills _addinFiles before the cleanup task is queued, so the task
                    // captures the loaded list. A throw from Load, the queue or LoadAddins is
                    // reported and the remaining steps are skipped.
                    DynamicToolbar.Load(out _addinFiles);

                    _taskHandler.QueueTask("CleanDynamicToolbarDisabledAddins", () => CleanDynamicToolbarDisabledAddins(_addinFiles));

                    LoadAddins();
                }
                catch (Exception ex)
                {
                    OfficeAddinEventHelper.HandleException(OfficeAddinEventId.DynamicToolbarExceptionLoadConfig, ex);
                }
            }
        }

        /// <summary>
        /// Scans the executing assembly's loadable concrete subclasses of OfficeAddinServiceBase.
        /// Each attribute name maps to its type; a name used twice ends up with the type scanned
        /// last.
        /// </summary>
        private void LoadServiceNameMappings()
        {
            Type baseClassType = typeof(OfficeAddinServiceBase);

            var serviceClasses = from t in Assembly.GetExecutingAssembly().GetLoadableTypes()
                                 where t.IsClass && !t.IsAbstract && t.IsSubclassOf(baseClassType)
                                 select t;

            foreach (Type type in serviceClasses)
            {
                foreach (OfficeAddinServiceAttribute attribute in type.GetCustomAttributes<OfficeAddinServiceAttribute>())
                {
                    _serviceNameMappings[attribute.Name] = type;
                }
            }
        }

        private void LogAction(string messageTemplate, Action action, params object[] args)
        {
            using (OfficeAddinLogger.TimedOperation(messageTemplate, args))
            {
                action();
            }
        }

        /// <summary>
        /// The host event's info attribute supplies the timed-operation message, so every member
        /// used here needs OfficeAddinHostEventInfoAttribute.
        /// </summary>
        private void LogEvent(OfficeAddinHostEvent hostEvent, Action action)
        {
            var attrib = hostEvent.GetAttribute<OfficeAddinHostEventInfoAttribute>();
            LogAction(attrib.Id, action);
        }

        /// <summary>
        /// A failure reading Explorers also leaves the count at 0, which likewise stops item event
        /// connections.
        /// </summary>
        private void OutlookExplorerClose()
        {
            var itemCount = 0;
            Outlook.Explorers explorers = null;

            try
            {
                explorers = OutlookApplication.Explorers;
                itemCount = explorers.Count;
            }
            catch
            {
            }
            finally
            {
                if (explorers != null)
                {
                    explorers.TryReleaseComObject();
                }
            }

            if (itemCount == 0)
            {
                _outlookCanConnectItemEvents = false;
            }
        }

        private void SetupAddinModule()
        {
            OfficeAddinLogger.Logger.Information("SetupAddinModule");

            // Reading DefaultDispatcher here also creates the host's dispatcher, which the
            // PowerPoint CommandBarsUpdate handler below reads directly from its field.
            OfficeAddinSystemInfo.HostCulture = DefaultDispatcher.GetHostUICulture();

            // Shutdown waits for queued tasks. Window messages sent through SendMessage are routed
            // from here to the message handler.
            AddinModule.AddinBeginShutdown += (s, e) => LogAction("AddinBeginShutdown", () => _taskHandler.WaitForRunningTasks());
            AddinModule.OfficeColorSchemeChanged += (s, theme) => DynamicToolbar.UpdateRibbonControlImages();
            AddinModule.OnSendMessage += (s, e) => _messageHandler.HandleMessage(e);

            // Unhandled AppDomain exceptions that are Exception objects, and WinForms thread
            // exceptions, are reported as unknown system exceptions.
            AppDomain.CurrentDomain.UnhandledException += (s, e) =>
            {
                if (e.ExceptionObject is Exception exception)
                {
                    OfficeAddinEventHelper.HandleException(OfficeAddinEventId.SystemExceptionUnknown, exception);
                }
            };

            Application.ThreadException += (s, e) => OfficeAddinEventHelper.HandleException(OfficeAddinEventId.SystemExceptionUnknown, e.Exception);

            // Apply the EventHandler's events.
            switch (AddinModule.HostType)
            {
                case ADXOfficeHostApp.ohaExcel:
                    // Excel window changes request a full refresh, while a sheet change requests
                    // only the lighter UpdateState.
                    _excelEventHandler.SheetActivate += (s, e) => _updateControlsRateLimiter.TryExecute();
                    _excelEventHandler.WindowActivate += (s, e, w) => _updateControlsFullRateLimiter.TryExecute();
                    _excelEventHandler.WindowDeactivate += (s, e, w) => _updateControlsFullRateLimiter.TryExecute();
                    break;

                case ADXOfficeHostApp.ohaOutlook:
                    _outlookEventHandler.ExplorerActivate += (s, e) => _updateControlsFullRateLimiter.TryExecute();
                    _outlookEventHandler.ExplorerClose += (s, e) => LogEvent(OfficeAddinHostEvent.OutlookExplorerClose, OutlookExplorerClose);
                    _outlookEventHandler.ExplorerDeactivate += (s, e) => _updateControlsFullRateLimiter.TryExecute();

                    if (OfficeAddinSettings.GetHostEventEnabled(OfficeAddinHostEvent.OutlookExplorerFolderSwitch))
                    {
                        _outlookEventHandler.ExplorerFolderSwitch += (s, e) => _updateControlsFullRateLimiter.TryExecute();
                    }

                    _outlookEventHandler.NewInspector += (s, inspector, w) => LogEvent(OfficeAddinHostEvent.OutlookNewInspector, () => UpdateTaskPaneVisibility(true, inspector));
                    _outlookEventHandler.InspectorActivate += (s, inspector, w) => _updateControlsFullRateLimiter.TryExecute();
                    _outlookEventHandler.InspectorDeactivate += (s, e, w) => _updateControlsFullRateLimiter.TryExecute();

                    // Item event tracking is wired only when a configured signature action listens
                    // for sender changes; otherwise _outlookItemEvents stays null.
                    if (_dynamicToolbar.HasAction<galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.Outlook.OutlookMailItemSignatureAction>(t => t.EventFromChanged))
                    {
                        _outlookItemEvents = new OutlookItemEvents(AddinModule, this);
                        _outlookEventHandler.ExplorerActivate += (s, e) => LogEvent(OfficeAddinHostEvent.OutlookExplorerActivate, () => ConnectOutlookItemEventReference(e));
                        _outlookEventHandler.ExplorerSelectionChange += (s, e) => LogEvent(OfficeAddinHostEvent.OutlookExplorerSelectionChange, () => ConnectOutlookItemEventReference(e));
                        _outlookEventHandler.InspectorActivate += (s, i, f) => LogEvent(OfficeAddinHostEvent.OutlookInspectorActivate, () => ConnectOutlookItemEventReference(i));
                        _outlookEventHandler.InspectorClose += (s, i, f) => LogEvent(OfficeAddinHostEvent.OutlookExplorerClose, RemoveOutlookItemEventsReference);
                        _outlookEventHandler.ItemSend += (s, e) => LogEvent(OfficeAddinHostEvent.OutlookItemSend, RemoveOutlookItemEventsReference);
                    }

                    _outlookEventHandler.CommandBarsUpdate += (s, e) => _updateControlsFullRateLimiter.TryExecute();

                    break;

                case ADXOfficeHostApp.ohaPowerPoint:
                    _powerPointEventHandler.AfterNewPresentation += (s, e) => LogEvent(OfficeAddinHostEvent.PowerPointAfterNewPresentation, () => _powerPointHadPresentation = true);
                    _powerPointEventHandler.AfterPresentationOpen += (s, e) => LogEvent(OfficeAddinHostEvent.PowerPointAfterPresentationOpen, () => _powerPointHadPresentation = true);
                    // Fires once per transition to no open presentations: the flag is cleared
                    // inside the refresh, so later CommandBarsUpdate events wait until a
                    // presentation is created or opened again.
                    _powerPointEventHandler.CommandBarsUpdate += (s, e) =>
                    {
                        if (_powerPointHadPresentation && _powerPointDispatcher.Application.Presentations.Count == 0)
                        {
                            LogEvent(OfficeAddinHostEvent.PowerPointCommandBarsUpdate, () =>
                           {
                               _updateControlsFullRateLimiter.TryExecute();
                               _powerPointHadPresentation = false;
                           });
                        }
                    };
                    // Each PowerPoint window activation posts a message to update the proofing
                    // language.
                    _powerPointEventHandler.WindowActivate += (s, e, w) => LogEvent(OfficeAddinHostEvent.PowerPointWindowActivate, () =>
                        LogEvent(OfficeAddinHostEvent.PowerPointWindowActivate, () => SendMessage(OfficeAddinMessage.PowerPointUpdateProofingLanguage)));
                    _powerPointEventHandler.SlideSelectionChanged += (s, e) => _updateControlsFullRateLimiter.TryExecute();
                    _powerPointEventHandler.SlideShowEnd += (s, e) => LogEvent(OfficeAddinHostEvent.PowerPointSlideShowEnd, () =>
                     {
                         // Pending window messages are processed before the refresh, so it sees
                         // the state after the slide show has ended.
                         Application.DoEvents();
                         _updateControlsFullRateLimiter.TryExecute();
                     });
                    _powerPointEventHandler.WindowDeactivate += (s, e, w) => _updateControlsFullRateLimiter.TryExecute();

                    break;

                case ADXOfficeHostApp.ohaWord:
                    // Word's print is cancelled whenever the toolbar's WordPrintEvent system
                    // action returns false.
                    _wordEventHandler.DocumentBeforePrint += (s, e) => LogEvent(OfficeAddinHostEvent.WordDocumentBeforePrint, () => e.Cancel = !DynamicToolbar.ExecuteAction(SystemActionType.WordPrintEvent));
                    _wordEventHandler.DocumentChange += (s, e) => _updateControlsFullRateLimiter.TryExecute();

                    break;
            }
        }

        /// <summary>
        /// Reading Explorer.Selection can throw; the exception becomes a false result so callers
        /// skip the selection.
        /// </summary>
        private bool TryGetOutlookSelection(Outlook.Explorer explorer, out Outlook.Selection selection)
        {
            selection = null;

            try
            {
                selection = explorer.Selection;

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Shared settings are always updated; PowerPoint settings are added only for the
        /// PowerPoint host.
        /// </summary>
        private void UpdateApplicationSettings()
        {
            SharedSettings.UpdateSettings(this);

            if (IsPowerPoint)
            {
                PowerPointSettings.UpdateSettings(this);
            }
        }

        /// <summary>
        /// Never shows UI, and does nothing without a layer. A restart is requested only for a
        /// major update outside first run with setRestart true. Exceptions are reported instead of
        /// propagated.
        /// </summary>
        private void UpdateDynamicToolbar(bool force, bool setRestart = true)
        {
            // Only download the dynamic toolbar if we have an active layer.
            try
            {
                if (TryGetPresentationLayer(false) != null)
                {
                    if (DynamicToolbar.UpdateDefinition(force) == DynamicToolbarUpdateResult.MajorUpdateApplied && !IsFirstRun() & setRestart)
                    {
                        // Need a restart, but we'll just guide the user while using it
                        SetRestartRequired(RestartReason.DynamicToolbarUpdate);
                    }
                }
            }
            catch (Exception ex)
            {
                OfficeAddinEventHelper.HandleException(OfficeAddinEventId.DynamicToolbarExceptionForceUpdate, ex);
            }
        }

        #endregion Methods
    }
}
