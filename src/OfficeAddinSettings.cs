/*
 * Exposes the client's settings, read mostly from the Client registry key; some are cached in
 * static fields after their first read and the rest are reread on each access. Folder properties
 * build per-user cache paths and create missing directories. The server URL is resolved once from
 * the DefaultServer, Environment and Subscription values. That same step sets the host name and
 * secure-connection flag, so those read null and false until SettingDefaultServer is first read.
 * Template cache methods write and verify template bytes by hash, and dialog sizes, activation
 * flags and task-pane visibility are written to the current user's hive.
 */
using System;
using System.Drawing;
using System.IO;
using galvato.MicrosoftOfficeAddin.DocumentBuilderApi;
using galvaTo;
using Microsoft.Win32;
using Serilog.Events;

namespace galvato.MicrosoftOfficeAddin
{
    internal static class OfficeAddinSettings
    {
        /// <summary>
        /// The cloud host name, matched by substring: IsCloud tests the resolved URL for it and
        /// GetDefaultServer tests hosts for it, so a host with any prefix in front of it counts as
        /// cloud.
        /// </summary>
        public const string CloudServer = "galvato.net";
        public static readonly string BasePath = "galvato\\Document Builder";
        public static readonly string BaseRegistryKey = "Software\\galvato\\Document Builder";
        /// <summary>
        /// Every Client value in this class lives under this subkey, and every write in this class
        /// targets Registry.CurrentUser.
        /// </summary>
        public static readonly string ClientRegistryKey = BaseRegistryKey + "\\Client";

        private const string SettingDefaultServerKey = "DefaultServer";
        private const string SettingEnvironmentKey = "Environment";
        private const string SettingSubscriptionKey = "Subscription";

        /// <summary>
        /// The nullable cache fields stay null until their property first reads the registry. After
        /// that, later registry changes are not seen for the rest of the process.
        /// </summary>
        private static bool? _debugLog;
        private static string _defaultServer;
        private static int? _delayedShowTimeout = null;
        private static string _dynamicToolbarPath;
        private static OfficeAddinEventType? _eventLogLevel;
        /// <summary>
        /// This flag and _serverHostName are set only as a side effect of GetDefaultServer.
        /// </summary>
        private static bool _isSecureConnection;
        private static int? _requestTimeout;
        private static string _serverHostName;
        private static string _subscription;
        private static int? _updateControlsRateLimit = null;

        /// <summary>
        /// Runs before any member of the class is first used and sets the clipboard helper's
        /// timeout from ClipboardTimeout, read as milliseconds with 2500 as the default.
        /// </summary>
        static OfficeAddinSettings()
        {
            ClipboardHelper.Timeout = TimeSpan.FromMilliseconds(RegistrySettings.GetIntValue(ClientRegistryKey, "ClipboardTimeout", 2500));
        }

        #region Members

        /// <summary>
        /// GetFolder creates the subfolder on every read when it is missing, so callers get a path
        /// that exists unless creation throws.
        /// </summary>
        public static string FolderCertificates
        {
            get { return GetFolder(Environment.SpecialFolder.ApplicationData, Path.Combine(BasePath, "Certificates"), true); }
        }

        public static string FolderDynamicToolbar
        {
            get
            {
                // A DynamicToolbarData registry path overrides the default roaming cache folder
                // and is created if missing. Either path is cached, so the directory is checked
                // only on the first read.
                if (_dynamicToolbarPath == null)
                {
                    string path = RegistrySettings.GetStringValue(ClientRegistryKey, "DynamicToolbarData");
                    if (string.IsNullOrWhiteSpace(path))
                    {
                        _dynamicToolbarPath = GetFolder(Environment.SpecialFolder.ApplicationData, Path.Combine(BasePath, "Cache\\DynamicToolbar"), true);
                    }
                    else
                    {
                        if (!Directory.Exists(path))
                        {
                            Directory.CreateDirectory(path);
                        }
                        _dynamicToolbarPath = path;
                    }
                }
                return _dynamicToolbarPath;
            }
        }

        /// <summary>
        /// Icons and templates go under local application data, while certificates, offline
        /// templates and the default dynamic toolbar folder use the roaming folder.
        /// </summary>
        public static string FolderIcons
        {
            get { return GetFolder(Environment.SpecialFolder.LocalApplicationData, Path.Combine(BasePath, "Icons"), true); }
        }

        public static string FolderOfflineTemplates
        {
            get { return GetFolder(Environment.SpecialFolder.ApplicationData, Path.Combine(BasePath, "Cache\\OfflineTemplates"), true); }
        }

        public static string FolderTemplates
        {
            get { return GetFolder(Environment.SpecialFolder.LocalApplicationData, Path.Combine(BasePath, "Cache\\Templates"), true); }
        }

        /// <summary>
        /// Tests the resolved URL rather than the raw setting, so reading this triggers the
        /// one-time server resolution. Environment or subscription prefixes do not change the
        /// result, because the test is a substring match.
        /// </summary>
        public static bool IsCloud
        {
            get { return SettingDefaultServer.Contains(CloudServer); }
        }

        /// <summary>
        /// Output template of OfficeAddinLogger's log file.
        /// </summary>
        public static string LoggerLayout
        {
            get { return RegistrySettings.GetStringValue(ClientRegistryKey, "LoggerLayout", "{Timestamp:yyyy-MM-dd HH:mm:ss.fff} [{Level:u3}] {Message:lj}{NewLine}{Exception}"); }
        }

        /// <summary>
        /// 0 makes OfficeAddinLogger log everything; by default it logs from Information up.
        /// </summary>
        public static int LoggerLevel
        {
            get { return RegistrySettings.GetIntValue(ClientRegistryKey, "LoggerLevel", (int)LogEventLevel.Information); }
        }

        /// <summary>
        /// The file OfficeAddinLogger writes to; null (the default) means it writes nowhere.
        /// </summary>
        public static string LoggerPath
        {
            get { return RegistrySettings.GetStringValue(ClientRegistryKey, "LoggerPath"); }
        }

        /// <summary>
        /// Whether other processes (the other hosts) may write to the same log file.
        /// </summary>
        public static bool LoggerShared
        {
            get { return RegistrySettings.GetBoolValue(ClientRegistryKey, "LoggerShared", false); }
        }

        public static bool SettingAllowBuiltInControls
        {
            get { return RegistrySettings.GetBoolValue(ClientRegistryKey, "AllowBuiltInControls", false); }
        }

        /// <summary>
        /// The registry holds minutes and the property returns milliseconds, so the default 1440
        /// becomes 1440 × 60000 = 86,400,000.
        /// </summary>
        public static int SettingAutoRefreshConfigInterval
        {
            get { return (RegistrySettings.GetIntValue(ClientRegistryKey, "AutoRefreshConfigInterval", 1440) * 60000); }
        }

        public static bool SettingAutoUpdateHostState
        {
            get { return RegistrySettings.GetBoolValue(ClientRegistryKey, "AutoUpdateHostState", true); }
        }

        public static bool SettingBetaClient
        {
            get { return RegistrySettings.GetBoolValue(ClientRegistryKey, "BetaClient", false); }
        }

        public static bool SettingBetaPanel
        {
            get { return RegistrySettings.GetBoolValue(ClientRegistryKey, "BetaPanel", false); }
        }

        public static bool SettingBrowserContextMenu
        {
            get
            {
                bool defaultValue = false;
                // An absent BrowserContextMenu value gives false. A present one is parsed with
                // false as the fallback.
                if (RegistrySettings.HasValue(ClientRegistryKey, "BrowserContextMenu"))
                {
                    return RegistrySettings.GetBoolValue(ClientRegistryKey, "BrowserContextMenu", defaultValue);
                }
                return defaultValue;
            }
        }

        public static bool SettingDebugLog
        {
            get
            {
                // Read only from the current user's hive, once per process.
                if (!_debugLog.HasValue)
                {
                    _debugLog = RegistrySettings.GetBoolValue(ClientRegistryKey, "DebugLog", false, RegistryRetrieveMode.CurrentUser);
                }
                return _debugLog.Value;
            }
        }

        public static string SettingDefaultServer
        {
            get
            {
                // GetDefaultServer returns a non-empty URL, so on success the resolution and its
                // effects on the host name and secure flag run once. If it throws, the field stays
                // blank and the next read tries again.
                if (string.IsNullOrWhiteSpace(_defaultServer))
                {
                    _defaultServer = GetDefaultServer(SettingDefaultServerRaw, SettingEnvironment, SettingSubscription, out _isSecureConnection);
                }
                return _defaultServer;
            }
        }

        public static string SettingDefaultUserName
        {
            // Defaults to the current Windows account written as domain, backslash, user name.
            get { return RegistrySettings.GetStringValue(ClientRegistryKey, "DefaultUserName", string.Format("{0}\\{1}", Environment.UserDomainName, Environment.UserName)); }
        }

        public static int SettingDelayedShowTimeout
        {
            get
            {
                if (!_delayedShowTimeout.HasValue)
                {
                    _delayedShowTimeout = RegistrySettings.GetIntValue(ClientRegistryKey, "DelayedShowTimeout", 3500);
                }
                return _delayedShowTimeout.Value;
            }
        }

        public static bool SettingDynamicToolbarForceUpdate
        {
            get { return RegistrySettings.GetBoolValue(ClientRegistryKey, "DynamicToolbarForceUpdate", false); }
        }

        public static bool SettingDynamicToolbarUpdateDefinition
        {
            get { return RegistrySettings.GetBoolValue(ClientRegistryKey, "DynamicToolbarUpdateDefinition", true); }
        }

        public static string SettingDynamicToolbarDisabledAddins
        {
            get { return RegistrySettings.GetStringValue(ClientRegistryKey, "DynamicToolbarDisabledAddins", string.Empty); }
        }

        public static string SettingEnvironment
        {
            get { return RegistrySettings.GetStringValue(ClientRegistryKey, SettingEnvironmentKey, string.Empty); }
        }

        public static OfficeAddinEventType SettingEventLogLevel
        {
            get
            {
                if (!_eventLogLevel.HasValue)
                {
                    // The text is lower-cased before matching, so "WARN" and "warn" map alike.
                    // Empty, missing or unrecognised text gives Information, and the result is
                    // cached for the process.
                    string level = RegistrySettings.GetStringValue(ClientRegistryKey, "EventLogLevel", string.Empty).ToLowerInvariant();
                    switch (level)
                    {
                        case "error":
                            _eventLogLevel = OfficeAddinEventType.Error;
                            break;

                        case "exception":
                        case "fatal":
                            _eventLogLevel = OfficeAddinEventType.Exception;
                            break;

                        case "none":
                            _eventLogLevel = OfficeAddinEventType.None;
                            break;

                        case "warn":
                        case "warning":
                            _eventLogLevel = OfficeAddinEventType.Warning;
                            break;

                        default:
                            _eventLogLevel = OfficeAddinEventType.Information;
                            break;
                    }
                }
                return _eventLogLevel.Value;
            }
        }

        /// <summary>
        /// Reads false until SettingDefaultServer or IsCloud has been read, since only
        /// GetDefaultServer sets the field.
        /// </summary>
        public static bool SettingIsSecureConnection
        {
            get { return _isSecureConnection; }
        }

        public static bool SettingLoadAddins
        {
            get { return RegistrySettings.GetBoolValue(ClientRegistryKey, "LoadAddins", true); }
        }

        public static LogEventLevel SettingLogEventLevel
        {
            get { return RegistrySettings.GetEnumValue(ClientRegistryKey, "LogEventLevel", LogEventLevel.Information); }
        }

        public static string SettingLogHosts
        {
            get { return RegistrySettings.GetStringValue(ClientRegistryKey, "LogHosts"); }
        }

        public static string SettingLogPath
        {
            get { return RegistrySettings.GetStringValue(ClientRegistryKey, "LogPath"); }
        }

        /// <summary>
        /// Starts false and is raised only through UpdateOfflineEnabled.
        /// </summary>
        public static bool SettingOfflineEnabled { get; private set; }

        public static int SettingOnlineCheckTimeout
        {
            get { return RegistrySettings.GetIntValue(ClientRegistryKey, "OnlineCheckTimeout", 1000); }
        }

        public static string SettingOutlookDelayUpdateSettingsUntil
        {
            // Read from the current user's hive, and null when absent. Assigning a blank value
            // deletes the registry value instead of storing an empty string.
            get { return RegistrySettings.GetStringValue(ClientRegistryKey, "OfficeOutlookDelayUpdateSettingsUntil", null, RegistryRetrieveMode.CurrentUser); }
            set
            {
                if (string.IsNullOrWhiteSpace(value))
                {
                    RegistrySettings.DeleteValue(Registry.CurrentUser, ClientRegistryKey, "OfficeOutlookDelayUpdateSettingsUntil");
                }
                else
                {
                    RegistrySettings.SetValue(Registry.CurrentUser, ClientRegistryKey, "OfficeOutlookDelayUpdateSettingsUntil", value, RegistryValueKind.String);
                }
            }
        }

        public static bool SettingOutlookSetFont
        {
            get { return RegistrySettings.GetBoolValue(ClientRegistryKey, "OfficeOutlookSetFont", true); }
        }

        public static bool SettingOutlookSetSignature
        {
            get { return RegistrySettings.GetBoolValue(ClientRegistryKey, "OfficeOutlookSetSignature", true); }
        }

        public static bool SettingOutlookUpdateSettings
        {
            get { return RegistrySettings.GetBoolValue(ClientRegistryKey, "OfficeOutlookUpdateSettings", true); }
        }

        public static int SettingRequestTimeout
        {
            get
            {
                if (!_requestTimeout.HasValue)
                {
                    _requestTimeout = RegistrySettings.GetIntValue(ClientRegistryKey, "RequestTimeout", 60000);
                }
                return _requestTimeout.Value;
            }
        }

        public static bool SettingRetryLoadAddins
        {
            get { return RegistrySettings.GetBoolValue(ClientRegistryKey, "RetryLoadAddins", true); }
        }

        /// <summary>
        /// Holds the host before any subscription prefix is added, e.g. "test.&lt;cloud&gt;" rather
        /// than "acme.test.&lt;cloud&gt;". It is null until the server is resolved.
        /// </summary>
        public static string SettingServerHostName
        {
            get { return _serverHostName; }
        }

        public static bool SettingShowFirstRun
        {
            get { return RegistrySettings.GetBoolValue(ClientRegistryKey, "ShowFirstRun", true); }
        }

        public static bool SettingSingleSignOn
        {
            get { return RegistrySettings.GetBoolValue(ClientRegistryKey, "SingleSignOn", true); }
        }

        public static string SettingSubscription
        {
            get
            {
                // Only a non-blank value is cached, so while the setting is blank each read goes
                // back to the registry.
                if (string.IsNullOrWhiteSpace(_subscription))
                {
                    _subscription = RegistrySettings.GetStringValue(ClientRegistryKey, SettingSubscriptionKey, string.Empty);
                }
                return _subscription;
            }
        }

        public static int SettingTaskDelay
        {
            get { return RegistrySettings.GetIntValue(ClientRegistryKey, "TaskDelay", 5000); }
        }

        public static int SettingTaskTimeout
        {
            get { return RegistrySettings.GetIntValue(ClientRegistryKey, "TaskTimeout", 5000); }
        }

        public static int SettingUpdateControlsRateLimit
        {
            get
            {
                if (!_updateControlsRateLimit.HasValue)
                {
                    _updateControlsRateLimit = RegistrySettings.GetIntValue(ClientRegistryKey, "UpdateControlsRateLimit", 1000);
                }
                return _updateControlsRateLimit.Value;
            }
        }

        /// <summary>
        /// Gives a placeholder for a blank subscription, so diagnostic text shows something
        /// readable in that field.
        /// </summary>
        public static string SubscriptionDisplayValue
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(SettingSubscription))
                {
                    return SettingSubscription;
                }
                return "<not specified>";
            }
        }

        private static string SettingDefaultServerRaw
        {
            get { return RegistrySettings.GetStringValue(ClientRegistryKey, SettingDefaultServerKey, string.Empty); }
        }

        #endregion Members

        /// <summary>
        /// Ensures the template is on disk in the local cache as &lt;hash&gt;.&lt;lower-cased
        /// extension&gt; and returns that path. FileData is written there only when the file is
        /// missing, so an existing cached copy is kept as it is.
        /// </summary>
        public static string GetCachedTemplate(FileInformation fileInformation)
        {
            string templatePath = Path.Combine(FolderTemplates, fileInformation.Hash + "." + fileInformation.Extension.ToLower());

            string localHash = fileInformation.Hash;
            // The hash used for verification stops at the first underscore. A Hash of "ab12_3" is
            // verified as "ab12", while the file name keeps "ab12_3".
            if (localHash.Contains("_"))
            {
                localHash = localHash.Substring(0, localHash.IndexOf("_"));
            }

            if (!File.Exists(templatePath))
            {
                OfficeAddin.Instance.FileResourceVerifier.VerifyWrite(templatePath, fileInformation.FileData, localHash, true, true);
            }

            // With offline mode on, a second copy goes to the offline folder, named after the last
            // executed path's file name plus the extension. VerifyWrite is called for it on every
            // call, not only when it is absent, and with the full hash.
            if (SettingOfflineEnabled && !string.IsNullOrWhiteSpace(PresentationLayer.LastExecutePath))
            {
                string offlinePath = Path.Combine(FolderOfflineTemplates, Path.GetFileName(PresentationLayer.LastExecutePath) + "." + fileInformation.Extension.ToLower());
                OfficeAddin.Instance.FileResourceVerifier.VerifyWrite(offlinePath, fileInformation.FileData, fileInformation.Hash, true, true);
            }

            return templatePath;
        }

        /// <summary>
        /// Reads from the current user's Dialogs\&lt;name&gt; subkey. A missing value reads as 0,
        /// so a dialog that was never saved gives Size(0, 0).
        /// </summary>
        public static Size GetDialogSize(string name)
        {
            string subKey = ClientRegistryKey + "\\Dialogs\\" + name;
            int width = RegistrySettings.GetIntValue(subKey, "Width", 0, RegistryRetrieveMode.CurrentUser);
            int height = RegistrySettings.GetIntValue(subKey, "Height", 0, RegistryRetrieveMode.CurrentUser);
            return new Size(width, height);
        }

        /// <summary>
        /// An event without the info attribute is always reported as disabled. Otherwise the
        /// registry value named by the attribute's Id decides, defaulting to enabled.
        /// </summary>
        public static bool GetHostEventEnabled(OfficeAddinHostEvent hostEvent)
        {
            OfficeAddinHostEventInfoAttribute info = hostEvent.GetAttribute<OfficeAddinHostEventInfoAttribute>();
            return (info != null) && RegistrySettings.GetBoolValue(ClientRegistryKey, info.Id, true);
        }

        public static bool GetTaskPaneAvailable(bool defaultValue)
        {
            return RegistrySettings.GetBoolValue(ClientRegistryKey, "TaskPaneAvailable", defaultValue);
        }

        public static bool GetTaskPaneVisible(bool defaultValue)
        {
            return RegistrySettings.GetBoolValue(ClientRegistryKey, "TaskPaneVisible", defaultValue);
        }

        /// <summary>
        /// Reads what SetOfficeActivated wrote for the host; a missing value means the add-in is
        /// not activated for it.
        /// </summary>
        public static bool IsAddinActivated(AddinExpress.MSO.ADXOfficeHostApp hostApp)
        {
            // Hosts other than Outlook, PowerPoint, Word and Excel throw
            // ArgumentOutOfRangeException through GetOfficeActivateSetting.
            return RegistrySettings.GetBoolValue(Registry.CurrentUser, ClientRegistryKey, GetOfficeActivateSetting(hostApp), false);
        }

        public static void SetDialogSize(string name, int width, int height, bool convertToDefaultDPI = false)
        {
            // Scaling to the default DPI runs only when both sides are positive and the flag is
            // set. Negative sizes are stored as given.
            if ((width > 0) && (height > 0) && convertToDefaultDPI)
            {
                DPITools.ScaleToDefault(ref width, ref height);
            }
            string subKey = ClientRegistryKey + "\\Dialogs\\" + name;
            // A zero in either dimension deletes both stored values, so GetDialogSize then returns
            // Size(0, 0).
            if ((width == 0) || (height == 0))
            {
                RegistrySettings.DeleteValue(Registry.CurrentUser, subKey, "Width");
                RegistrySettings.DeleteValue(Registry.CurrentUser, subKey, "Height");
                return;
            }
            RegistrySettings.SetValue(Registry.CurrentUser, subKey, "Width", width);
            RegistrySettings.SetValue(Registry.CurrentUser, subKey, "Height", height);
        }

        /// <summary>
        /// Writes the per-host flag that IsAddinActivated reads back. Unsupported hosts throw
        /// before anything is written.
        /// </summary>
        public static void SetOfficeActivated(AddinExpress.MSO.ADXOfficeHostApp hostApp, bool state)
        {
            RegistrySettings.SetValue(Registry.CurrentUser, ClientRegistryKey, GetOfficeActivateSetting(hostApp), state);
        }

        /// <summary>
        /// Writes to the current user's hive the same value name that GetTaskPaneVisible reads,
        /// with that method's caller-supplied default used when it is absent.
        /// </summary>
        public static void SetTaskPaneVisible(bool value)
        {
            RegistrySettings.SetValue(Registry.CurrentUser, ClientRegistryKey, "TaskPaneVisible", value);
        }

        /// <summary>
        /// Verifies the cached &lt;hash&gt;.&lt;extension&gt; file against the full Hash and, on
        /// success, loads its bytes into fileInformation. A file that fails is deleted, so a later
        /// GetCachedTemplate writes a fresh copy. A missing file just returns false.
        /// </summary>
        public static bool TryGetCachedTemplate(FileInformation fileInformation)
        {
            string templatePath = Path.Combine(FolderTemplates, fileInformation.Hash + "." + fileInformation.Extension.ToLower());
            if (File.Exists(templatePath))
            {
                byte[] bytes;
                if (OfficeAddin.Instance.FileResourceVerifier.VerifyFile(templatePath, fileInformation.Hash, out bytes, false))
                {
                    fileInformation.FileData = bytes;
                    return true;
                }
                File.Delete(templatePath);
            }
            return false;
        }

        /// <summary>
        /// Works as a one-way latch: once offline mode is on, it stays on for the process, and
        /// later calls, including with false, change nothing.
        /// </summary>
        public static void UpdateOfflineEnabled(bool enabled)
        {
            if (SettingOfflineEnabled)
            {
                return;
            }
            SettingOfflineEnabled = enabled;
        }

        /// <summary>
        /// Builds the server URL from the three settings, all trimmed and lower-cased. Example: an
        /// empty server, environment "test" and subscription "acme" give the cloud host over https
        /// with no explicit port. The recorded host name is "test.&lt;cloud&gt;", the URL host is
        /// "acme.test.&lt;cloud&gt;", and isSecureConnection is true.
        /// </summary>
        private static string GetDefaultServer(string server, string environment, string subscription, out bool isSecureConnection)
        {
            server = server.Trim().ToLowerInvariant();
            subscription = subscription.Trim().ToLowerInvariant();
            environment = environment.Trim().ToLowerInvariant();

            // A blank server falls back to the cloud host.
            if (string.IsNullOrWhiteSpace(server))
            {
                server = CloudServer;
            }
            if (!server.Contains(CloudServer) && !server.Contains(Uri.SchemeDelimiter))
            {
                server = Uri.UriSchemeHttp + Uri.SchemeDelimiter + server;
            }

            UriBuilder url = new UriBuilder(server);
            string uriScheme = null;
            if (server.Contains(Uri.SchemeDelimiter))
            {
                uriScheme = url.Scheme;
            }

            if (url.Host.Contains(CloudServer))
            {
                url.Scheme = uriScheme ?? Uri.UriSchemeHttps;
                url.Port = -1;
                // The environment label is prefixed before the host name is recorded and the
                // subscription only afterwards, so SettingServerHostName carries no subscription
                // label.
                if (!string.IsNullOrWhiteSpace(environment))
                {
                    url.Host = string.Format("{0}.{1}", environment, url.Host);
                }
                _serverHostName = url.Host;
                // The subscription is skipped when it is already the first label, so server
                // "acme.<cloud>" with subscription "acme" is not prefixed twice. With an
                // environment set, the first label is the environment, so the subscription is
                // still added.
                if (!string.IsNullOrWhiteSpace(subscription) && (url.Host.Split('.')[0] != subscription))
                {
                    url.Host = string.Format("{0}.{1}", subscription, url.Host);
                }
            }
            else
            {
                _serverHostName = url.Host;
            }

            // Default ports are cleared so the returned string carries no ":80" or ":443".
            if ((url.Scheme == Uri.UriSchemeHttp) && (url.Port == 80))
            {
                url.Port = -1; // 80
            }
            if ((url.Scheme == Uri.UriSchemeHttps) && (url.Port == 443))
            {
                url.Port = -1; // 443
            }
            isSecureConnection = url.Scheme == Uri.UriSchemeHttps;
            return url.ToString();
        }

        /// <summary>
        /// Combines the special folder with the subfolder and creates the folder when create is
        /// true and it does not exist yet. Every caller in this class passes true.
        /// </summary>
        private static string GetFolder(Environment.SpecialFolder specialFolder, string subFolder, bool create)
        {
            string folder = Path.Combine(Environment.GetFolderPath(specialFolder), subFolder);
            if (!Directory.Exists(folder) & create)
            {
                Directory.CreateDirectory(folder);
            }
            return folder;
        }

        /// <summary>
        /// Maps each supported host to its activation value name. Any other host throws, and
        /// IsAddinActivated and SetOfficeActivated pass that on to their callers.
        /// </summary>
        private static string GetOfficeActivateSetting(AddinExpress.MSO.ADXOfficeHostApp hostApp)
        {
            switch (hostApp)
            {
                case AddinExpress.MSO.ADXOfficeHostApp.ohaOutlook:
                    return "OfficeOutlookActive";

                case AddinExpress.MSO.ADXOfficeHostApp.ohaPowerPoint:
                    return "OfficePowerPointActive";

                case AddinExpress.MSO.ADXOfficeHostApp.ohaWord:
                    return "OfficeWordActive";

                case AddinExpress.MSO.ADXOfficeHostApp.ohaExcel:
                    return "OfficeExcelActive";
            }
            throw new ArgumentOutOfRangeException("hostApp");
        }
    }
}
