using AddinExpress.MSO;
using galvato.MicrosoftOfficeAddin.DocumentBuilderApi;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Controls;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Entities;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Exceptions;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Factories;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;
using galvato.MicrosoftOfficeAddin.Logging;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using System.Xml;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar
{
    /// <summary>
    /// This class represents the dynamic toolbar client. It loads the toolbar definition and
    /// creates and updates the configured controls.
    /// </summary>
    public class DynamicToolbarClient
    {
        /// <summary>
        /// The default image name that is wired up on the "DynamicToolbar".
        /// </summary>
        /// <remarks>
        /// The default image will be used when no explicit image was configured.
        /// </remarks>
        public const string DefaultImage = "galvato";

        /// <summary>
        /// The default dark image name that is wired up on the "DynamicToolbar".
        /// </summary>
        /// <remarks>
        /// The default image will be used when no explicit image was configured.
        /// </remarks>
        public const string DefaultImage_Dark = "galvato_Dark";

        /// <summary>
        /// The built in icon resource prefix.
        /// </summary>
        private const string BuiltInIconResourcePrefix = "BuiltIn_";

        /// <summary>
        /// The client action call stack.
        /// </summary>
        private readonly Stack<IAction> _actionCallStack = new Stack<IAction>();

        /// <summary>
        /// The action cache for the current run.
        /// </summary>
        /// <remarks>
        /// The cache is cleared at the beginning of each update cycle.
        /// </remarks>
        private readonly Dictionary<string, bool> _actionResultDocumentCache = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The action cache for the current run.
        /// </summary>
        /// <remarks>
        /// The cache is cleared at the beginning of each update cycle.
        /// </remarks>
        private readonly Dictionary<string, bool> _actionResultRunCache = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The settings folder path.
        /// </summary>
        private readonly string _settingsPath;

        /// <summary>
        /// The action auto-discovery client.
        /// </summary>
        private readonly ActionDiscoveryClient _autoDiscoveryClient = new ActionDiscoveryClient();

        /// <summary>
        /// The action list.
        /// </summary>
        private readonly Dictionary<string, IAction> _actionList = new Dictionary<string, IAction>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The control actions list.
        /// </summary>
        private readonly Dictionary<string, ControlActions> _controlActionList = new Dictionary<string, ControlActions>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The image list.
        /// </summary>
        private readonly Dictionary<string, string> _controlImageList = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The control list.
        /// </summary>
        private readonly Dictionary<string, object> _controlList = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The custom image container.
        /// </summary>
        private readonly DynamicToolbarRibbonImageContainer _imageContainer = new DynamicToolbarRibbonImageContainer();

        /// <summary>
        /// The referenced actions.
        /// </summary>
        private readonly HashSet<string> _referencedActions = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The shorthand action factory.
        /// </summary>
        private readonly ShorthandActionFactory _shorthandActionFactory = new ShorthandActionFactory();

        /// <summary>
        /// The variable collections
        /// </summary>
        private readonly Dictionary<string, ActionVariables> _variableCollections = new Dictionary<string, ActionVariables>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The XML service document definition.
        /// </summary>
        private XmlNode _definitionNode;

        /// <summary>
        /// Indicates whether an update cycle is running or not.
        /// </summary>
        private bool _isUpdatingControls = false;

        /// <summary>
        /// The local project name of the settings.
        /// </summary>
        private string _localProjectName;

        /// <summary>
        /// The local version of the settings.
        /// </summary>
        private string _localVersion;

        /// <summary>
        /// Initializes a new instance of the <see cref="DynamicToolbarClient"/> class.
        /// </summary>
        /// <param name="officeAddin">The office add-in.</param>
        /// <param name="settingsPath">The settings path.</param>
        /// <exception cref="System.ArgumentNullException">
        /// officeAddin or settingsPath
        /// </exception>
        public DynamicToolbarClient(OfficeAddin officeAddin, string settingsPath)
        {
            if (officeAddin == null)
            {
                throw new ArgumentNullException(nameof(officeAddin));
            }

            this.HostEventHandler = new DynamicToolbarHostEventHandler(this, officeAddin);
            this.SystemEventHandler = new DynamicToolbarSystemEventHandler(this);
            this.HostStateInfo = new HostStateInfo(officeAddin);
            this.OfficeAddin = officeAddin;
            this.Options = new DynamicToolbarOptions(this);
            _settingsPath = settingsPath;
            this.UpdatingEnabled = true;
        }

        /// <summary>
        /// Gets the active culture.
        /// </summary>
        /// <value>
        /// The active culture.
        /// </value>
        public System.Globalization.CultureInfo ActiveCulture { get; private set; }

        /// <summary>
        /// Gets a value indicating whether to enable the default shortcut (CTRL+SHIFT+ALT+D) for the dynamic toolbar or not.
        /// </summary>
        public bool DefaultShortCut { get; private set; }

        /// <summary>
        /// Gets the host event handler.
        /// </summary>
        /// <value>
        /// The host event handler.
        /// </value>
        public DynamicToolbarHostEventHandler HostEventHandler { get; }

        /// <summary>
        /// Gets the host state information.
        /// </summary>
        /// <value>
        /// Information about the current state of the host.
        /// </value>
        public HostStateInfo HostStateInfo { get; }

        /// <summary>
        /// Gets the local name of the project.
        /// </summary>
        /// <value>
        /// The name of the project.
        /// </value>
        public string LocalProjectName => _localProjectName;

        /// <summary>
        /// Gets the local version.
        /// </summary>
        /// <value>
        /// The version of the local settings.
        /// </value>
        public string LocalVersion => _localVersion;

        /// <summary>
        /// Gets the message template formatter.
        /// </summary>
        /// <value>
        /// The message template formatter.
        /// </value>
        public MessageTemplateFormatter MessageTemplateFormatter { get; } = new MessageTemplateFormatter();

        /// <summary>
        /// Gets the office add-in.
        /// </summary>
        /// <value>
        /// The office add-in.
        /// </value>
        public OfficeAddin OfficeAddin { get; }

        /// <summary>
        /// Gets the options.
        /// </summary>
        /// <value>
        /// The options.
        /// </value>
        public DynamicToolbarOptions Options { get; }

        /// <summary>
        /// Gets the system event handler.
        /// </summary>
        /// <value>
        /// The system event handler.
        /// </value>
        public DynamicToolbarSystemEventHandler SystemEventHandler { get; }

        /// <summary>
        /// Gets or sets a value indicating whether the control action update cycle is enabled or not.
        /// </summary>
        /// <value>
        ///   <c>true</c> if updating is enabled; otherwise, <c>false</c>.
        /// </value>
        public bool UpdatingEnabled { get; set; }

        /// <summary>
        /// Executes the action with the provided <paramref name="type"/>.
        /// </summary>
        /// <param name="type">The type of the action.</param>
        /// <param name="pressed">if set to <c>true</c> the control/action is pressed.</param>
        /// <returns></returns>
        public bool ExecuteAction(SystemActionType type, bool pressed = true)
        {
            return TryResolveSystemAction(type, out var action) && this.ExecuteAction(action, pressed);
        }

        /// <summary>
        /// Executes the action with the provided <paramref name="actionValue"/>.
        /// </summary>
        /// <param name="actionValue">The ID of the action that should be executed.</param>
        /// <param name="pressed">if set to <c>true</c> the control/action is pressed.</param>
        /// <returns></returns>
        public bool ExecuteActionValue(string actionValue, bool pressed = true)
        {
            if (this.TryParseActionValue(actionValue, out var id, out var modifier))
            {
                var action = this.GetAction(id);
                if (action == null)
                {
                    OfficeAddinEventHelper.HandleEvent(OfficeAddinEventId.DynamicToolbarErrorUnknownAction, id);
                    return false;
                }

                var result = this.ExecuteAction(action, pressed);
                return this.ApplyActionResultModifier(result, modifier);
            }

            return false;
        }

        /// <summary>
        /// Executes the control action with the provided <paramref name="id"/>.
        /// </summary>
        /// <param name="id">The control identifier.</param>
        /// <param name="pressed">The value that determins the pressed state.</param>
        /// <returns></returns>
        public bool ExecuteControlAction(string id, bool pressed)
        {
            if (!_controlActionList.ContainsKey(id))
            {
                return false;
            }

            return this.ExecuteActionValue(_controlActionList[id].ExecuteAction, pressed);
        }

        /// <summary>
        /// Gets the action with the provided <paramref name="id"/>.
        /// </summary>
        /// <param name="id">The action identifier.</param>
        /// <returns></returns>
        public IAction GetAction(string id)
        {
            return _actionList.ContainsKey(id) ? _actionList[id] : null;
        }

        /// <summary>
        /// Returns the clean file name of a given <paramref name="addinName"/>.
        /// </summary>
        /// <param name="addinName">Name of the add-in.</param>
        /// <returns></returns>
        public string GetCleanAddinName(string addinName)
        {
            var versionIndex = addinName.LastIndexOf("_v");
            // The text from the last "_v" up to the end is removed, and the original extension is
            // put back. For example, "Tools_v1.dotm" becomes "Tools.dotm". A name with no "_v", or
            // one that starts with "_v" (index 0), is returned unchanged.
            return versionIndex > 0 ? $"{addinName.Substring(0, versionIndex)}{Path.GetExtension(addinName)}" : addinName;
        }

        /// <summary>
        /// Gets the name of the config file.
        /// </summary>
        /// <returns></returns>
        public string GetConfigFileName()
        {
            return Path.Combine(_settingsPath, "DynamicToolbar.xml");
        }

        /// <summary>
        /// Determines whether an action with the provided <paramref name="actionValue"/> exists.
        /// </summary>
        /// <param name="actionValue">The action value.</param>
        /// <returns></returns>
        public bool HasAction(string actionValue)
        {
            return this.TryParseActionValue(actionValue, out var actionId, out _)
                && _actionList.ContainsKey(actionId);
        }

        /// <summary>
        /// Determines whether an action with a specific type exists.
        /// </summary>
        /// <typeparam name="T">The type of the action.</typeparam>
        /// <param name="predicate">An optional predicate.</param>
        /// <returns>
        /// <c>true</c> if an action with the provided type exists; otherwise, <c>false</c>.
        /// </returns>
        public bool HasAction<T>(Func<T, bool> predicate)
            where T : IAction
        {
            return _actionList.Values.OfType<T>().Any(predicate);
        }

        /// <summary>
        /// Determines whether a config file exists or not.
        /// </summary>
        /// <returns><c>true</c> if a config file exists or not; <c>false</c> otherwise.</returns>
        public bool HasConfig()
        {
            var configFile = this.GetConfigFileName();
            OfficeAddinLogger.Logger.Information("Checking for existing DynamicToolbar config ({ConfigFile})", configFile);
            var result = File.Exists(this.GetConfigFileName());
            OfficeAddinLogger.Logger.Information("Config exists = {result}", result);
            return result;
        }

        /// <summary>
        /// Determines whether <paramref name="actionValue"/> represents a valid action.
        /// </summary>
        /// <param name="actionValue">The action value.</param>
        /// <param name="action">The action, if <paramref name="actionValue"/> is valid; otherwise <c>null</c>.</param>
        /// <returns></returns>
        public bool IsValidActionValue(string actionValue, out IAction action, out ActionModifier modifier)
        {
            action = null;
            if (this.TryParseActionValue(actionValue, out var id, out modifier))
            {
                action = this.GetAction(id);
            }

            return action != null;
        }

        /// <summary>
        /// Loads all form settings.
        /// </summary>
        public void Load(out string[] addinFiles)
        {
            using (OfficeAddinLogger.TimedOperation(nameof(Load)))
            {
                // System icons load before the config, so configured images can refer to them.
                // Icons from disk are added later.
                this.LoadSystemIcons();
                // System actions and the Word print controls are registered before the config is
                // read. This lets config actions replace system ones, and lets ResolveSystemAction
                // work during the load.
                this.LoadSystemSettings();

                // The out parameter is set before any early return, so callers always get an
                // array.
                addinFiles = Array.Empty<string>();

                var xmlDocument = this.GetXmlDocument();
                if (xmlDocument == null)
                {
                    return;
                }

                addinFiles = this.GetAddinFiles(xmlDocument);

                // The culture comes from the config before any settings reader below is built with
                // ActiveCulture.
                this.LoadLocalConfig(xmlDocument);

                var settingsReader = new XmlSettingsReader(xmlDocument.DocumentElement, this.ActiveCulture);
                this.DefaultShortCut = settingsReader.GetBoolSetting("defaultshortcut", true);

                var applicationNode = xmlDocument.DocumentElement.SelectSingleNode($"application[@target='{OfficeAddinSystemInfo.HostName}']");
                if (applicationNode == null)
                {
                    return;
                }

                // A definition for the exact host version is preferred. Otherwise the definition
                // without a version element is used.
                _definitionNode = applicationNode.SelectSingleNode($"definition[version='{OfficeAddinSystemInfo.HostVersion}']");
                if (_definitionNode == null)
                {
                    _definitionNode = applicationNode.SelectSingleNode("definition[not(version)]");
                }

                if (_definitionNode == null)
                {
                    return;
                }

                var optionsNode = xmlDocument.DocumentElement.SelectSingleNode("options");
                if (optionsNode != null)
                {
                    this.LoadOptions(optionsNode);
                }

                var actionsNode = xmlDocument.DocumentElement.SelectSingleNode("actions");
                if (actionsNode != null)
                {
                    this.LoadActions(actionsNode);
                }

                // Events are loaded after actions, and reference them by action value.
                this.LoadEvents(_definitionNode);
                this.LoadVariables(xmlDocument.DocumentElement);

                this.LoadIconsFromDisk();

                // Load "builtincontrol" elements
                this.LoadControls(
                    "builtincontrol",
                    element => this.CreateBuiltInControl(new BuiltInControlSettings(element, this.ActiveCulture)));

                // Load "keyboardshortcut" elements
                this.LoadControls(
                    "keyboardshortcut",
                    element => this.CreateKeyboardShortcut(new KeyboardShortcutSettings(element, this.ActiveCulture)));

                // Load predefined keyboard shortcuts
                this.LoadSystemShortcuts();

                // Check
                this.CheckVariables();
            }
        }

        /// <summary>
        /// Loads the controls for the ribbon with the provided ribbon-id.
        /// </summary>
        /// <param name="ribbonId">The ribbon identifier.</param>
        public void LoadRibbon(string ribbonId)
        {
            if (_definitionNode == null)
            {
                return;
            }

            var ribbonNode = _definitionNode.SelectSingleNode($"ribbon[@id='{ribbonId}']");
            if (ribbonNode == null)
            {
                return;
            }

            var darkModeActive = this.OfficeAddin.IsDarkModeActive();

            this.LoadRibbonControls(ribbonId, ribbonNode, darkModeActive);

            // Runs after the ribbon controls, because building them registers their action
            // references.
            this.CheckReferencedActions();

            if (this.OfficeAddin.IsOutlook)
            {
                // For Outlook, the state needs to be updated after refreshing/reloading the form regions
                this.UpdateState(true);
            }
        }

        /// <summary>
        /// Gets the action identifier  of the provided <paramref name="actionValue"/>.
        /// </summary>
        /// <param name="actionValue">The action value.</param>
        /// <param name="actionType">The type of the action.</param>
        /// <param name="registerReference">The value that determines whether a reference should be registered or not.</param>
        /// <returns></returns>
        public string ProcessActionValue(string actionValue, ActionType actionType, bool registerReference)
        {
            if (this.TryParseActionValue(actionValue, out var id, out var modifier))
            {
                // The id is split at the first colon only. For example, "open:a:b" gives type
                // "open" and reference "a:b". An id without a colon is treated as a plain id.
                var split = id.Split(new[] { ':' }, 2);
                if (split.Length == 2)
                {
                    var actionTypeText = split[0].Trim();
                    var reference = split[1].Trim();

                    // We need to umbrella the shorthand defintion so we create (and register) it once
                    var actionId = _shorthandActionFactory.FormatActionId(actionTypeText, reference, actionType);
                    if (!this.HasAction(actionId))
                    {
                        IAction action = null;

                        if (!string.IsNullOrWhiteSpace(reference))
                        {
                            action = _shorthandActionFactory.CreateAction(actionId, actionTypeText, reference, actionType);
                        }

                        // A blank reference or an unknown shorthand type reports the full value
                        // and returns null.
                        if (action == null)
                        {
                            // Invalid property.
                            OfficeAddinEventHelper.HandleEvent(OfficeAddinEventId.DynamicToolbarErrorInvalidShorthandAction, actionValue);
                            return null;
                        }

                        this.AddAction(action);

                        if (registerReference)
                        {
                            _referencedActions.Add(actionId);
                        }
                    }

                    return this.ApplyActionModifier(actionId, modifier);
                }

                // Plain ids are only recorded here. Whether they exist is checked later by
                // CheckReferencedActions.
                if (registerReference)
                {
                    _referencedActions.Add(id);
                }

                return this.ApplyActionModifier(id, modifier);
            }

            return null;
        }

        /// <summary>
        /// Resolves the ID of a predefined <paramref name="actionType"/>.
        /// </summary>
        /// <param name="actionType">The action type.</param>
        public string ResolveSystemAction(SystemActionType actionType)
        {
            return TryGetSystemActionId(actionType, out var id) ? id : null;
        }

        /// <summary>
        /// Sets the active culture.
        /// </summary>
        /// <param name="culture">The culture.</param>
        public void SetActiveCulture(string culture)
        {
            if (string.IsNullOrWhiteSpace(culture))
            {
                culture = "auto";
            }

            // Blank or "auto" (in any case) means the host's UI culture. An unknown culture name
            // throws from the CultureInfo constructor, and LoadLocalConfig swallows that.
            if (string.Compare(culture, "auto", true) == 0)
            {
                this.ActiveCulture = this.OfficeAddin.DefaultDispatcher.GetHostUICulture();
            }
            else
            {
                this.ActiveCulture = new System.Globalization.CultureInfo(culture);
            }

            // Both the current thread and new threads get the UI culture before the translations
            // are reloaded.
            Thread.CurrentThread.CurrentUICulture = this.ActiveCulture;
            System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = this.ActiveCulture;

            OfficeAddinTranslator.LoadTranslations(reload: true);
        }

        /// <summary>
        /// Sets the configuration culture.
        /// </summary>
        /// <param name="culture">The culture.</param>
        public void SetConfigCulture(string culture)
        {
            var xmlDocument = GetXmlDocument();
            if (xmlDocument == null)
            {
                return;
            }

            if (xmlDocument.DocumentElement.SelectSingleNode("config") is XmlElement configNode)
            {
                // If there is no config element, the file is still saved, unchanged.
                configNode.SetAttribute("culture", string.IsNullOrEmpty(culture) ? "auto" : culture);
            }

            xmlDocument.Save(GetConfigFileName());
        }

        /// <summary>
        /// Sets the state of all keyboard shortcuts.
        /// </summary>
        /// <param name="enabled">The value that determines whether the keyboard shortcuts should be enabled or disabled.</param>
        public void SetKeyboardShortcutState(bool enabled)
        {
            foreach (var keyboardShortcut in this.GetControls<ADXKeyboardShortcut>())
            {
                keyboardShortcut.Enabled = enabled;
            }
        }

        /// <summary>
        /// Tries getting the action variables by its <paramref name="name"/>.
        /// </summary>
        /// <param name="name">The name of the variable collection.</param>
        /// <param name="variables">The variables if found; otherwise <c>null</c>.</param>
        /// <returns></returns>
        public bool TryGetVariables(string name, out ActionVariables variables)
        {
            variables = null;
            if (name != null && _variableCollections.ContainsKey(name))
            {
                variables = _variableCollections[name];
            }

            return variables != null;
        }

        /// <summary>
        /// Tries to parse the <paramref name="actionValue"/> and separate the action id from the modifier.
        /// </summary>
        /// <param name="actionValue">The action value.</param>
        /// <param name="id">The ID.</param>
        /// <param name="modifier">The modifier.</param>
        /// <returns></returns>
        public bool TryParseActionValue(string actionValue, out string id, out ActionModifier modifier)
        {
            id = null;
            modifier = ActionModifier.None;

            if (string.IsNullOrWhiteSpace(actionValue))
            {
                return false;
            }

            id = actionValue.Trim();

            // A leading "!" inverts the result. Every leading "!" is trimmed, so "!!IsSaved" still
            // gives id "IsSaved" with a single inversion.
            if (actionValue.StartsWith("!"))
            {
                id = id.TrimStart('!');
                modifier = ActionModifier.InvertResult;
            }

            return true;
        }

        /// <summary>
        /// Updates the form definition.
        /// </summary>
        /// <param name="force">if set to <c>true</c> refreshes all data.</param>
        /// <returns></returns>
        public DynamicToolbarUpdateResult UpdateDefinition(bool force)
        {
            if (!OfficeAddinSettings.SettingDynamicToolbarUpdateDefinition)
            {
                return DynamicToolbarUpdateResult.NoUpdateAvailable;
            }

            DynamicToolbarDefinitionDetails details = null;

            try
            {
                details = this.OfficeAddin.PresentationLayer.GetDynamicToolbarSettings(force);
            }
            catch (TimeoutException)
            {
            }

            if (details == null)
            {
                return DynamicToolbarUpdateResult.NoConnection;
            }

            if (!Directory.Exists(_settingsPath))
            {
                Directory.CreateDirectory(_settingsPath);
            }


            var configFilePath = this.GetConfigFileName();

            var forceUpdate = true;
            var skipBinaryUpdate = false;

            // Compare if the new file differs from the old one to decide if major updates are available
            if (!force)
            {
                var localConfigInfo = GetConfigInfo(this.GetXmlDocument());
                if (localConfigInfo != null)
                {
                    // All four values are equal, so the local copy matches the server's metadata
                    // exactly.
                    if (localConfigInfo.MajorVersion == details.MajorVersion
                        && localConfigInfo.MinorVersion == details.MinorVersion
                        && localConfigInfo.Hash == details.Hash
                        && string.Compare(localConfigInfo.ProjectName, details.ProjectName, true) == 0)
                    {
                        // The server sent no definition body for an unchanged project, so nothing
                        // on disk is touched.
                        if (string.IsNullOrWhiteSpace(details.Definition))
                        {
                            // Hash, version, and project name is the same.
                            // -> No need to update anything
                            return DynamicToolbarUpdateResult.NoUpdateAvailable;
                        }

                        // Definition checked, no need to update any files and no need to delete anything. The hash stays the same too.
                        skipBinaryUpdate = true;
                    }

                    // A major update means one of three things: the project name changed, the
                    // major version changed, or the versions are the same but the hash differs.
                    // For example, going from 2.3 to 2.4 is minor, going from 2.3 to 3.0 is major,
                    // and going from 2.3 to 2.3 with a new hash is major.
                    forceUpdate = string.Compare(localConfigInfo.ProjectName, details.ProjectName, true) != 0
                        || localConfigInfo.MajorVersion != details.MajorVersion
                        || (localConfigInfo.MajorVersion == details.MajorVersion && localConfigInfo.MinorVersion == details.MinorVersion && localConfigInfo.Hash != details.Hash);
                }
            }

            var requiredFiles = new List<string>();
            // Without a definition the result is never reported as a major update, even when the
            // project or version changed.
            if (!details.HasDefinition)
            {
                forceUpdate = false;
            }

            // The config file is written before the files. SetConfigInfo later reads this freshly
            // written file back and adds the config element to it.
            File.WriteAllText(configFilePath, details.Definition);
            requiredFiles.Add(configFilePath);
            var addinExtensions = this.OfficeAddin.DefaultDispatcher.GetSupportedAddinExtensions(true);
            // Save file contents
            foreach (var f in details.Files)
            {
                var extension = Path.GetExtension(f.Name).ToLowerInvariant();
                var fileName = f.Name;

                // Add-in files get timestamped names. They are saved without overwriting, because
                // an existing file with the same stamp is taken to be the same upload. Other files
                // and all images are always overwritten.
                if (addinExtensions.Contains(extension))
                {
                    fileName = this.GetTimestampedFileName(f);
                }

                var filePath = Path.Combine(_settingsPath, fileName);
                // A name that resolves outside the settings folder is neither written nor listed
                // as required. The cleanup below does not look outside the folder either.
                if (!this.IsInSettingsPath(filePath))
                {
                    continue;
                }

                requiredFiles.Add(filePath);
                if (skipBinaryUpdate)
                {
                    continue;
                }

                this.SaveFileData(filePath, f.Data, !addinExtensions.Contains(extension));
            }

            foreach (var i in details.Images)
            {
                var filePath = Path.Combine(_settingsPath, i.Name);
                if (!this.IsInSettingsPath(filePath))
                {
                    continue;
                }

                requiredFiles.Add(filePath);
                if (skipBinaryUpdate)
                {
                    continue;
                }

                this.SaveFileData(filePath, i.Data, true);
            }


            var configInfo = new ConfigInfo(
                details.ProjectName,
                details.MajorVersion,
                details.MinorVersion,
                details.UserDialogLanguage,
                details.Hash,
                null);

            // The stored file list uses the timestamped names, which is the form GetAddinFiles
            // compares against on the next Load.
            this.SetConfigInfo(
                this.GetXmlDocument(),
                configInfo,
                details.Files.Select(this.GetTimestampedFileName).ToArray());
            this.UpdateLocalSettings(configInfo);

            // Remove obsolete files
            var files = new List<string>(Directory.GetFiles(_settingsPath));

            // Every top-level file in the settings folder that was not written or kept in this
            // round is deleted. Names are compared case-insensitively.
            this.RemoveObsoleteFiles(files.Where(file1 => !requiredFiles.Any(file2 => string.Compare(file1, file2, true) == 0)));

            OfficeAddinEventHelper.HandleEvent(OfficeAddinEventId.DynamicToolbarInformationDefinitionUpdated);

            return forceUpdate ? DynamicToolbarUpdateResult.MajorUpdateApplied : DynamicToolbarUpdateResult.MinorUpdateApplied;
        }

        /// <summary>
        /// Updates the host state cache.
        /// </summary>
        /// <param name="full">if set to <c>true</c> updates all cached properties.</param>
        /// <param name="force">if set to <c>true</c> executes the method, even when <see cref="UpdatingEnabled"/> is <c>false</c>.</param>
        public void UpdateHostStateCache(bool full, bool force = false)
        {
            if (!this.UpdatingEnabled
                && !force)
            {
                return;
            }

            using (OfficeAddinLogger.TimedOperation($"{nameof(UpdateHostStateCache)}({{Full}}, {{Force}})", full, force))
            {
                this.HostStateInfo.Update(full);

                if (full)
                {
                    // clear the document cache if a full update was requested
                    this.ClearActionResultDocumentCache();
                }
            }
        }

        /// <summary>
        /// Updates the ribbon control images.
        /// </summary>
        public void UpdateRibbonControlImages()
        {
            var darkModeActive = this.OfficeAddin.IsDarkModeActive();

            foreach (var ribbonComponent in _controlList.Values
                         .OfType<IADXRibbonComponent>()
                         .Where(c => _controlImageList.ContainsKey(c.Id))) // only if there is an image configured
            {
                var image = _controlImageList[ribbonComponent.Id];

                // Only images from the container are rendered again for the theme. ImageMso images
                // are left to Office.
                if (!string.IsNullOrWhiteSpace(image) // image name is not empty
                    && this._imageContainer.HasImage(image))
                {
                    ribbonComponent.Glyph = this._imageContainer.GetImage(image, darkModeActive);
                }
            }
        }

        /// <summary>
        /// Updates the state.
        /// </summary>
        /// <param name="full">if set to <c>true</c> damands an update of all system states.</param>
        public void UpdateState(bool full)
        {
            using (OfficeAddinLogger.TimedOperation($"{nameof(UpdateState)}({{Full}})", full))
            {
                this.UpdateHostStateCache(full);
                this.UpdateControls();
            }
        }

        /// <summary>
        /// Gets the configuration info.
        /// </summary>
        internal ConfigInfo GetConfigInfo()
        {
            return GetConfigInfo(this.GetXmlDocument());
        }

        /// <summary>
        /// Gets all registered actions.
        /// </summary>
        /// <returns></returns>
        internal string[] GetRegisteredActions()
        {
            return _actionList.Keys
                .OrderBy(k => k)
                .ToArray();
        }

        /// <summary>
        /// Formats a group of duplicate actions for the error message.
        /// </summary>
        /// <param name="type">The kind of the duplicate key.</param>
        /// <param name="name">The duplicate key.</param>
        /// <param name="actions">The actions sharing the key.</param>
        internal static string FormatDuplicateActions(string type, string name, IEnumerable<IAction> actions)
        {
            var actionNames = actions.Select(a => $"- {a.GetType().Name}");
            return $"\n{type}: {name}\n{string.Join(Environment.NewLine, actionNames)}";
        }

        /// <summary>
        /// Gets the result of the provided <paramref name="action"/> from the cache; otherwise returns <c>null</c>.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="cachedResult">The cached result.</param>
        /// <returns></returns>
        private bool TryGetCachedResult(IAction action, out bool cachedResult)
        {
            cachedResult = false;

            var id = action.Id;

            var cache = this.GetActionResultCache(action);
            if (cache?.ContainsKey(id) == true)
            {
                cachedResult = cache[id];
                OfficeAddinLogger.Logger.Information(
                    "Retrieved cached result for: {ActionId} ({CacheLevel}) = {Value}",
                    id,
                    action.CacheLevel.ToString(),
                    cachedResult);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Tries getting the action with a specific type.
        /// </summary>
        /// <param name="actionType">The type of the action.</param>
        /// <param name="id">The optional ID.</param>
        /// <returns></returns>
        private bool TryGetSystemActionId(SystemActionType actionType, out string id)
        {
            var action = _actionList.Values
                .OfType<ISystemAction>()
                .FirstOrDefault(a => a.ActionType == actionType);

            id = action?.Id;

            return action != null;
        }

        /// <summary>
        /// Adds the provided <paramref name="action"/>.
        /// </summary>
        /// <param name="action">The action.</param>
        private void AddAction(IAction action)
        {
            if (action == null)
            {
                return;
            }

            // The indexer overwrites, so a later action with the same id replaces an earlier one.
            // LoadActions relies on this to let the config replace a system action.
            _actionList[action.Id] = action;

            if (action is IDynamicActions dynamicAction)
            {
                // Dynamic companion actions are registered recursively after their parent.
                foreach (var dynAction in dynamicAction.CreateDynamicActions())
                {
                    this.AddAction(dynAction);
                }
            }
        }

        /// <summary>
        /// Registers an alias for an existing action.
        /// </summary>
        /// <param name="id">The action id.</param>
        /// <param name="alias">The alias for the existing action.</param>
        private void AddActionAlias(string id, string alias)
        {
            if (this.HasAction(id))
            {
                // The alias points at the same instance. If the target id is not registered, no
                // alias is added.
                _actionList[alias] = this.GetAction(id);
            }
        }

        /// <summary>
        /// Adds a range of actions.
        /// </summary>
        /// <param name="actions">The action.</param>
        private void AddActionRange(IEnumerable<IAction> actions)
        {
            foreach (var action in actions)
            {
                this.AddAction(action);
            }
        }

        /// <summary>
        /// Adds the provided control <paramref name="actions"/>.
        /// </summary>
        /// <param name="id">The ID of the associated control.</param>
        /// <param name="actions">The control actions</param>
        private void AddControlActions(string id, ControlActions actions)
        {
            // Each state slot passes through VerifyControlAction. An execute-only action, or a
            // value that resolves to no registered action, leaves the slot null.
            actions.EnabledAction = this.VerifyControlAction(actions.EnabledAction, nameof(actions.EnabledAction));
            actions.HandleAction = this.VerifyControlAction(actions.HandleAction, nameof(actions.HandleAction));
            actions.PressedAction = this.VerifyControlAction(actions.PressedAction, nameof(actions.PressedAction));
            actions.VisibleAction = this.VerifyControlAction(actions.VisibleAction, nameof(actions.VisibleAction));

            // Defaults are filled in after verification, so default actions are not checked
            // against the execute-only rule.
            this.LoadDefaultActions(id, actions);

            // A control with no actions is never registered, so ExecuteControlAction returns false
            // for it.
            if (!actions.HasActions)
            {
                return;
            }

            // Add throws if the id is already registered.
            _controlActionList.Add(id, actions);

            // The reset to false applies only when the control is already in _controlList.
            // CreateKeyboardShortcut adds its control after this call, so a shortcut keeps its
            // configured Enabled value.
            if (!_controlList.ContainsKey(id))
            {
                return;
            }

            // Update visible action and enabled action to "false" by default.
            // They will be updated (if required) during the update cycle.
            var control = _controlList[id];
            var controlType = control.GetType();
            // Enabled and Visible are set to false only where an action will compute them, so the
            // control stays off until the first update cycle decides. Reflection is used because
            // the control types differ, and a type without the property is skipped.
            foreach (var obj in new[]
            {
                new
                {
                    Name = "Enabled",
                    Action = actions.EnabledAction
                },
                new
                {
                    Name = "Visible",
                    Action = actions.VisibleAction
                }
            }
                         .Where(a => a.Action != null))
            {
                var prop = controlType.GetProperty(obj.Name);
                if (prop != null)
                {
                    prop.SetValue(control, false);
                }
            }
        }

        /// <summary>
        /// Applies the action modifier.
        /// </summary>
        /// <param name="id">The action id without modifier.</param>
        /// <param name="modifier">The action modifier.</param>
        /// <exception cref="ArgumentNullException">id</exception>
        /// <exception cref="ArgumentOutOfRangeException">modifier</exception>
        private string ApplyActionModifier(string id, ActionModifier modifier)
        {
            if (string.IsNullOrWhiteSpace(id))
            {
                throw new ArgumentNullException(nameof(id));
            }

            switch (modifier)
            {
                case ActionModifier.None:
                {
                    return id;
                }

                case ActionModifier.InvertResult:
                {
                    return $"!{id}";
                }

                default:
                    throw new ArgumentOutOfRangeException(nameof(modifier));
            }
        }

        /// <summary>
        /// Applies the action result modifier.
        /// </summary>
        /// <param name="result">The original result.</param>
        /// <param name="modifier">The modifier.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">modifier</exception>
        private bool ApplyActionResultModifier(bool result, ActionModifier modifier)
        {
            switch (modifier)
            {
                case ActionModifier.None:
                {
                    return result;
                }

                case ActionModifier.InvertResult:
                {
                    return !result;
                }

                default:
                    throw new ArgumentOutOfRangeException(nameof(modifier));
            }
        }

        /// <summary>
        /// Checks the referenced actions.
        /// </summary>
        private void CheckReferencedActions()
        {
            // References made by ribbon controls and events without actions are merged, unknown
            // ones are removed against registered ids, and the rest are reported once as a sorted
            // list.
            var unknownActions = this._referencedActions
                .Union(this.HostEventHandler.GetMissingActions())
                .Except(this._actionList.Keys, StringComparer.OrdinalIgnoreCase).OrderBy(a => a)
                .Select(a => $"- {a}");

            if (unknownActions.Any())
            {
                // Missing refernces
                OfficeAddinEventHelper.HandleEvent(OfficeAddinEventId.DynamicToolbarErrorUnknownActions, string.Join(Environment.NewLine, unknownActions));
            }
        }

        /// <summary>
        /// Checks the action variables.
        /// </summary>
        private void CheckVariables()
        {
            // Each variables name used by an action that has no matching variables element is
            // reported once.
            var unknownVariables = _actionList.Values.OfType<IActionVariables>().Select(s => s.Variables).Where(v => !string.IsNullOrWhiteSpace(v) && !_variableCollections.ContainsKey(v)).Distinct().Select(i => $"- {i}");

            if (unknownVariables.Any())
            {
                // Missing refernces
                OfficeAddinEventHelper.HandleEvent(OfficeAddinEventId.DynamicToolbarErrorUnknownVariables, string.Join(Environment.NewLine, unknownVariables));
            }
        }

        /// <summary>
        /// Clears the action result document cache.
        /// </summary>
        private void ClearActionResultDocumentCache()
        {
            _actionResultDocumentCache.Clear();
        }

        /// <summary>
        /// Creates a built-in control.
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <exception cref="System.ArgumentNullException">settings</exception>
        private void CreateBuiltInControl(BuiltInControlSettings settings)
        {
            if (!OfficeAddinSettings.SettingAllowBuiltInControls)
            {
                return;
            }

            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            var control = new ADXBuiltInControl(this.OfficeAddin.AddinModule.GetContainer());
            // Built-in controls are keyed by ControlTag. Their Id holds the Office command number
            // instead.
            control.ActionEx += (s, p) => { this.ExecuteControlAction(((ADXBuiltInControl)s).ControlTag, true); };
            control.ControlTag = this.GenerateControlId();
            control.Id = settings.CommandId;

            _controlList.Add(control.ControlTag, control);

            this.AddControlActions(control.ControlTag, new ControlActions(settings));
        }

        /// <summary>
        /// Creates a keyboard shortcut.
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <exception cref="System.ArgumentNullException">settings</exception>
        private ADXKeyboardShortcut CreateKeyboardShortcut(KeyboardShortcutSettings settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            var controlId = this.GenerateControlId();

            var keyboardShortcut = new ADXKeyboardShortcut(this.OfficeAddin.AddinModule.GetContainer());
            // The generated id is captured so the handler finds the actions registered under it.
            keyboardShortcut.Action += _ => { this.ExecuteControlAction(controlId, true); };
            keyboardShortcut.Enabled = settings.Enabled;
            keyboardShortcut.ShortcutText = settings.ShortcutText;

            this.AddControlActions(controlId, new ControlActions(settings));

            _controlList.Add(controlId, keyboardShortcut);

            return keyboardShortcut;
        }

        /// <summary>
        /// Creates the ribbon box.
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <exception cref="System.ArgumentNullException">settings</exception>
        private ADXRibbonBox CreateRibbonBox(RibbonBoxControlSettings settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            var control = this.CreateRibbonControl<ADXRibbonBox>(settings.ContainerControlId, settings);

            control.BoxStyle = settings.BoxStyle;

            this.AddControlActions(control.Id, new ControlActions(settings));

            return control;
        }

        /// <summary>
        /// Creates the ribbon button.
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <exception cref="System.ArgumentNullException">settings</exception>
        private ADXRibbonButton CreateRibbonButton(RibbonButtonSettings settings, bool allowDarkImages)
        {
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            var control = this.CreateRibbonControl<ADXRibbonButton>(settings.ContainerControlId, settings);
            control.Caption = settings.Caption;
            control.Description = settings.Description;
            control.Enabled = settings.Enabled;
            control.KeyTip = settings.KeyTip;
            control.Pressed = settings.Pressed;
            control.ScreenTip = settings.ScreenTip;
            control.ShowCaption = settings.ShowCaption;
            control.Size = settings.Size;
            control.SuperTip = settings.SuperTip;
            control.ToggleButton = settings.ToggleButton;

            var actions = new ControlActions(settings);
            this.AddControlActions(control.Id, actions);

            this.SetControlImage(control, actions, settings, allowDarkImages);

            control.OnClick += this.ExecuteRibbonControl;

            return control;
        }

        /// <summary>
        /// Creates the ribbon buttongroup.
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <exception cref="System.ArgumentNullException">settings</exception>
        private ADXRibbonButtonGroup CreateRibbonButtonGroup(RibbonButtonGroupSettings settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            var control = this.CreateRibbonControl<ADXRibbonButtonGroup>(settings.ContainerControlId, settings);

            this.AddControlActions(control.Id, new ControlActions(settings));

            return control;
        }

        /// <summary>
        /// Creates the ribbon command.
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <exception cref="System.ArgumentNullException">settings</exception>
        private ADXRibbonCommand CreateRibbonCommand(RibbonCommandSettings settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            var control = new ADXRibbonCommand(this.OfficeAddin.AddinModule.GetContainer());
            control.ActionTarget = settings.ActionTarget;
            control.Enabled = settings.Enabled;
            control.Id = this.GenerateControlId(settings);
            control.IdMso = settings.Id;

            if (settings.IsExternalCall)
            {
                control.OnAction += this.ExecuteRibbonCommandExternalCall;
            }
            else
            {
                control.OnAction += this.ExecuteRibbonCommand;
            }

            this.AddControlActions(control.Id, new ControlActions(settings));
            _controlList.Add(control.Id, control);

            return control;
        }

        /// <summary>
        /// Creates a ribbon control.
        /// </summary>
        /// <param name="containerControlId">The ID of the container control.</param>
        /// <param name="settings">The settings.</param>
        private T CreateRibbonControl<T>(string containerControlId, RibbonControlSettings settings)
            where T : IADXRibbonComponent
        {
            var control = Activator.CreateInstance(typeof(T), this.OfficeAddin.AddinModule.GetContainer()) as IADXRibbonComponent;
            control.Id = this.GenerateControlId(settings);
            control.Ribbons = DynamicToolbarValueConverter.ToADXRibbons(settings.RibbonId);

            // The container is looked up among the add-in module's components. If no container is
            // found, the control is left unattached.
            if (!string.IsNullOrEmpty(containerControlId))
            {
                var container = this.FindRibbonComponent(containerControlId);
                container?.Controls.Add(control as ADXRibbonCustomControl);
            }

            _controlList.Add(control.Id, control);

            this.SetupRibbonControl(control, settings);

            return (T)control;
        }

        /// <summary>
        /// Creates a ribbon dialog launcher.
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <exception cref="System.ArgumentNullException">settings</exception>
        private ADXRibbonDialogBoxLauncher CreateRibbonDialogLauncher(RibbonDialogBoxLauncherSettings settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            var control = this.CreateRibbonControl<ADXRibbonDialogBoxLauncher>(settings.ContainerControlId, settings);
            control.Enabled = settings.Enabled;
            control.KeyTip = settings.KeyTip;
            control.ScreenTip = settings.ScreenTip;
            control.SuperTip = settings.SuperTip;

            this.AddControlActions(control.Id, new ControlActions(settings));

            control.OnAction += this.ExecuteRibbonControl;

            return control;
        }

        /// <summary>
        /// Creates the ribbon group.
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <exception cref="System.ArgumentNullException">settings</exception>
        private ADXRibbonGroup CreateRibbonGroup(RibbonGroupSettings settings, bool allowDarkImages)
        {
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            var control = this.CreateRibbonControl<ADXRibbonGroup>(settings.ContainerControlId, settings);
            control.AutoScale = settings.AutoScale;
            control.Caption = settings.Caption;
            control.CenterVertically = settings.CenterVertically;

            var actions = new ControlActions(settings);
            this.AddControlActions(control.Id, actions);

            this.SetControlImage(control, actions, settings, allowDarkImages);

            return control;
        }

        /// <summary>
        /// Creates the ribbon menu.
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <exception cref="System.ArgumentNullException">settings</exception>
        private ADXRibbonMenu CreateRibbonMenu(RibbonMenuSettings settings, bool allowDarkImages)
        {
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            var control = this.CreateRibbonControl<ADXRibbonMenu>(settings.ContainerControlId, settings);
            control.Caption = settings.Caption;
            control.Description = settings.Description;
            control.Enabled = settings.Enabled;
            control.ItemSize = settings.ItemSize;
            control.KeyTip = settings.KeyTip;
            control.ScreenTip = settings.ScreenTip;
            control.ShowCaption = settings.ShowCaption;
            control.Size = settings.Size;
            control.SuperTip = settings.SuperTip;
            control.Title = settings.Title;

            var actions = new ControlActions(settings);
            this.AddControlActions(control.Id, actions);

            this.SetControlImage(control, actions, settings, allowDarkImages);

            return control;
        }

        /// <summary>
        /// Creates the ribbon menu separator.
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <exception cref="System.ArgumentNullException">settings</exception>
        private ADXRibbonMenuSeparator CreateRibbonMenuSeparator(RibbonMenuSeparatorSettings settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            var control = this.CreateRibbonControl<ADXRibbonMenuSeparator>(settings.ContainerControlId, settings);
            control.Caption = settings.Caption;

            return control;
        }

        /// <summary>
        /// Creates a ribbon separator.
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <exception cref="System.ArgumentNullException">settings</exception>
        private ADXRibbonSeparator CreateRibbonSeparator(RibbonSeparatorSettings settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            var control = this.CreateRibbonControl<ADXRibbonSeparator>(settings.ContainerControlId, settings);

            this.AddControlActions(control.Id, new ControlActions(settings));

            return control;
        }

        /// <summary>
        /// Creates the ribbon tab.
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <exception cref="System.ArgumentNullException">settings</exception>
        private ADXRibbonTab CreateRibbonTab(RibbonTabSettings settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            var control = this.CreateRibbonControl<ADXRibbonTab>(null, settings);
            var caption = settings.Caption ?? string.Empty;
            // For Office 2013 the tab caption is set in upper case. A null caption becomes empty.
            control.Caption = this.OfficeAddin.DefaultDispatcher.IsOfficeVersion(OfficeVersion.Office2013, false)
                ? caption.ToUpperInvariant()
                : caption;
            control.Context = settings.Context;
            control.KeyTip = settings.KeyTip;
            control.Visible = settings.Visible;

            this.SetInsertBeforeAndAfter(control, settings.InsertBefore, settings.InsertAfter);

            this.AddControlActions(control.Id, new ControlActions(settings));

            return control;
        }

        /// <summary>
        /// Executes the provided action.
        /// </summary>
        /// <param name="action">The action that should be executed.</param>
        /// <param name="pressed">The pressed state of a control.</param>
        /// <exception cref="System.ArgumentNullException">action</exception>
        private bool ExecuteAction(IAction action, bool pressed = true)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }

            if (this.OfficeAddin.IsApplicationExiting)
            {
                return false;
            }

            // During an update cycle, disabled actions return false without running, and cached
            // results are reused. Outside the cycle, the action always runs.
            if (_isUpdatingControls)
            {
                if (!action.Enabled)
                {
                    return false;
                }

                if (this.TryGetCachedResult(action, out var cachedResult))
                {
                    return cachedResult;
                }
            }

            // The stack depth tracks nested action calls. The finally block refreshes control
            // states only when the outermost call ends outside an update cycle, so nested actions
            // trigger a single refresh.
            _actionCallStack.Push(action);

            try
            {
                // A handler for the before-action event can veto the action. The finally block
                // still pops the stack and refreshes state afterwards.
                if (!OfficeAddin.HandleSystemEvent(DynamicToolbarSystemEvent.DynamicToolbarBeforeAction, action.Id))
                {
                    return false;
                }

                var result = false;
                using (var operation = OfficeAddinLogger.TimedOperation("Executing Action: {ActionId}", action.Id))
                {
                    try
                    {
                        // Execute runs only when CanExecute returns true. The combined result is
                        // cached even when it is false.
                        result = action.CanExecute() && action.Execute(pressed);
                        operation.Complete("resulted in {Result}", result);

                        this.UpdateCachedResult(action, result);
                    }
                    catch (DynamicToolbarExecuteActionException ex)
                    {
                        // An action that throws is disabled. In later update cycles it then
                        // returns false without running again.
                        action.Enabled = false;

                        if (_isUpdatingControls)
                        {
                            OfficeAddinEventHelper.HandleEvent(
                                OfficeAddinEventId.DynamicToolbarExceptionExecuteAction,
                                ex.InnerException,
                                action.Id,
                                ex.Message);
                        }
                        else
                        {
                            OfficeAddinEventHelper.HandleEvent(
                                ex.EventId,
                                ex.MessageArguments);
                        }
                    }
                    catch (Exception ex)
                    {
                        action.Enabled = false;

                        OfficeAddinEventHelper.HandleException(
                            _isUpdatingControls
                                ? OfficeAddinEventId.DynamicToolbarExceptionExecuteActionUnhandledUpdateControls
                                : OfficeAddinEventId.DynamicToolbarExceptionExecuteAction,
                            ex,
                            action.Id,
                            ex.Message);
                    }
                }

                // The after-action handler can turn a successful result into false.
                if (!OfficeAddin.HandleSystemEvent(DynamicToolbarSystemEvent.DynamicToolbarAfterAction, action.Id))
                {
                    return false;
                }

                return result;
            }
            catch (Exception ex)
            {
                OfficeAddinEventHelper.HandleException(OfficeAddinEventId.SystemExceptionUnknown, ex);
                return false;
            }
            finally
            {
                _actionCallStack.Pop();

                // Don't update again if the update is already performed
                if (!this._isUpdatingControls && this._actionCallStack.Count == 0)
                {
                    this.UpdateState(false);
                }
            }
        }

        private void ExecuteRibbonCommand(object sender, IRibbonControl control, bool pressed, ADXCancelEventArgs e)
        {
            if (sender is ADXRibbonCommand ribbonCommand)
            {
                // The built-in command is cancelled when the action fails, so Office's own
                // handling runs only after success.
                e.Cancel = !this.ExecuteControlAction(ribbonCommand.Id, pressed);
            }
        }

        private void ExecuteRibbonCommandExternalCall(object sender, IRibbonControl control, bool pressed, ADXCancelEventArgs e)
        {
            if (sender is ADXRibbonCommand ribbonCommand)
            {
                var additionalAction = this._controlActionList[ribbonCommand.Id]?.HandleAction;
                if (!string.IsNullOrWhiteSpace(additionalAction))
                {
                    if (!this.ExecuteActionValue(additionalAction, pressed))
                    {
                        // Additional action has been aborted
                        return;
                    }
                }

                e.Cancel = this.ExecuteControlAction(ribbonCommand.Id, pressed);
            }
        }

        /// <summary>
        /// Executes the ribbon control.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="control">The control.</param>
        /// <param name="pressed">if the toggle button is pressed, set to <c>true</c>.</param>
        private void ExecuteRibbonControl(object sender, IRibbonControl control, bool pressed)
        {
            // A plain button always reports pressed = true. Only toggle buttons pass the real
            // state.
            if (sender is ADXRibbonButton button && !button.ToggleButton)
            {
                pressed = true;
            }

            this.ExecuteControlAction(control.Id, pressed);
        }

        /// <summary>
        /// Finds the ribbon container.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns></returns>
        private IADXRibbonComponent FindRibbonComponent(string id)
        {
            var container = this.OfficeAddin.AddinModule.GetContainer();
            foreach (var component in container.Components)
            {
                if (component is IADXRibbonComponent ribbonComponent
                    && string.Compare(ribbonComponent.Id, id, true) == 0)
                {
                    return ribbonComponent;
                }
            }

            return null;
        }

        /// <summary>
        /// Generates a unique control identifier.
        /// </summary>
        /// <param name="settings">The DynamicToolbarControl settings.</param>
        private string GenerateControlId(RibbonControlSettings settings)
        {
            string id;
            if (settings == null)
            {
                // Without settings, a prefixed GUID in N format (32 hex digits) serves as the id.
                id = $"galvato_{Guid.NewGuid():N}";
            }
            else
            {
                id = settings.GetControlId();
            }

            // Only letters, digits and underscores are kept, and the result is cut to 500
            // characters. For example, "my-btn.1" becomes "mybtn1". Two different settings ids can
            // therefore collapse to the same control id.
            id = new string(id.Where(i => char.IsLetterOrDigit(i) || i == '_').Take(500).ToArray());

            // If the cleaned id is already taken, a counter suffix starting at 2 is added. For
            // example, "mybtn" becomes "mybtn_2", and then "mybtn_3" if "mybtn_2" is also taken.
            // Uniqueness is checked only against controls already in _controlList.
            if (_controlList.ContainsKey(id))
            {
                // Generate new id
                var counter = 2;
                string tmpId;
                do
                {
                    tmpId = $"{id}_{counter++}";
                }
                while (_controlList.ContainsKey(tmpId));

                id = tmpId;
            }

            return id;
        }

        /// <summary>
        /// Generates a unique id.
        /// </summary>
        private string GenerateControlId()
        {
            // The cast selects the settings overload, so id cleanup and deduplication apply here
            // as well.
            return this.GenerateControlId((RibbonControlSettings)null);
        }

        /// <summary>
        /// Gets the action result cache.
        /// </summary>
        /// <param name="action">The action.</param>
        private Dictionary<string, bool> GetActionResultCache(IAction action)
        {
            switch (action.CacheLevel)
            {
                case ActionCacheLevel.Document:
                {
                    return _actionResultDocumentCache;
                }

                case ActionCacheLevel.Run:
                {
                    return _actionResultRunCache;
                }

                default:
                    return null;
            }
        }

        /// <summary>
        /// Gets the add-in files that are defined in config.
        /// </summary>
        /// <param name="xmlDocument">The XML document.</param>
        private string[] GetAddinFiles(XmlDocument xmlDocument)
        {
            var addinFiles = new List<string>();
            // Physical files are sorted by name in descending order. Among timestamped copies of
            // the same add-in, the newest stamp sorts first, and that is the copy kept for each
            // clean name below.
            var physicalFiles = new List<string>(this.OfficeAddin.DefaultDispatcher.GetAddinFiles(_settingsPath, false).Select(file => Path.GetFileName(file)).OrderByDescending(File => File, StringComparer.InvariantCultureIgnoreCase));

            var configuredFiles = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
            foreach (var physicalFile in physicalFiles)
            {
                var cleanAddinName = this.GetCleanAddinName(Path.GetFileName(physicalFile));
                if (!configuredFiles.ContainsKey(cleanAddinName))
                {
                    configuredFiles.Add(cleanAddinName, physicalFile);
                }
            }

            var xmlAddinFiles = new List<string>(xmlDocument
                .SelectNodes("dynamictoolbar/config/files/item")
                .OfType<XmlElement>()
                .Select(node => node.InnerText));

            var obsoleteFiles = new List<string>();

            foreach (var xmlAddinFile in xmlAddinFiles)
            {
                // An exact name from the config is preferred. Otherwise the newest physical file
                // with the same clean name stands in for it, so a config that lists an older
                // timestamp still loads the latest copy on disk.
                if (physicalFiles.Contains(xmlAddinFile, StringComparer.InvariantCultureIgnoreCase))
                {
                    addinFiles.Add(xmlAddinFile);
                }
                else
                {
                    var cleanAddinName = this.GetCleanAddinName(xmlAddinFile);
                    if (configuredFiles.ContainsKey(cleanAddinName))
                    {
                        addinFiles.Add(configuredFiles[cleanAddinName]);
                    }
                }
            }

            // Every physical add-in file that was not picked above is deleted from the settings
            // folder on each Load.
            obsoleteFiles.AddRange(physicalFiles.Where(file => !addinFiles.Contains(file, StringComparer.InvariantCultureIgnoreCase)));

            this.RemoveObsoleteFiles(obsoleteFiles.Select(file => Path.Combine(_settingsPath, file)));

            // Filter disabled files.
            var disabledAddins = OfficeAddinSettings.SettingDynamicToolbarDisabledAddins.Split(';');

            return
                addinFiles.Distinct()
                    .Where(f => !disabledAddins.Contains(this.GetCleanAddinName(f), StringComparer.OrdinalIgnoreCase))
                    .Select(file => Path.Combine(_settingsPath, file))
                    .ToArray();
        }

        /// <summary>
        /// Gets the information about the configured project.
        /// </summary>
        /// <param name="xmlDocument">The XML document.</param>
        private ConfigInfo GetConfigInfo(XmlDocument xmlDocument)
        {
            if (xmlDocument == null)
            {
                return null;
            }

            // To provide backwards-compatability to versions prior to 1.5.25
            // (rolebased hash in settings->config was obsolete), we need to handle
            // two states, where the config can be (rolebasedhash in settings instead
            // of config). We're doing this by checking, whether rolebasedhash exists or not.
            // After detecting whether this exists, we migrate it to the config attributes.
            // The SetConfigInfo() method below will clean the render the old settings
            // deprecated

            try
            {
                // All five attributes must be present, otherwise there is no config info. A major
                // or minor version that fails to parse becomes 0, because TryParse overwrites the
                // initial value.
                var configNode = xmlDocument.SelectSingleNode("dynamictoolbar/config[@projectname and @majorversion and @minorversion and @culture and @hash]") as XmlElement;
                if (configNode != null)
                {
                    var culture = configNode.Attributes["culture"].Value;
                    var hash = configNode.Attributes["hash"].Value;

                    var majorVersion = 1;
                    int.TryParse(configNode.Attributes["majorversion"].Value, out majorVersion);

                    var minorVersion = 0;
                    int.TryParse(configNode.Attributes["minorversion"].Value, out minorVersion);

                    var name = configNode.Attributes["projectname"].Value;

                    string roleBasedHash = null;
                    if (configNode.HasAttribute("rolebasedhash"))
                    {
                        roleBasedHash = configNode.GetAttribute("rolebasedhash");
                    }

                    return new ConfigInfo(
                        name,
                        majorVersion,
                        minorVersion,
                        culture,
                        hash,
                        roleBasedHash);
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Gets all client controls of type <typeparamref name="T"/>.
        /// </summary>
        /// <typeparam name="T">The type of the control.</typeparam>
        private T[] GetControls<T>()
        {
            return _controlList
                .Where(i => i.Value is T)
                .Select(i => i.Value)
                .Cast<T>()
                .ToArray();
        }

        /// <summary>
        /// Gets the default action of the provided <paramref name="action"/>.
        /// </summary>
        /// <param name="action">The action that represents the control's default action.</param>
        /// <param name="actionType">The type of the action.</param>
        /// <param name="systemActionPropertyName">The name of the system action property.</param>
        /// <param name="actionPropertyName">The name of the action property.</param>
        /// <returns></returns>
        private string GetDefaultAction(IAction action, ActionType actionType, string systemActionPropertyName, string actionPropertyName)
        {
            // Check if we have a dynamic action, which supports reference semantics
            if (action is IDynamicActions)
            {
                // A dynamic action's companion for this state, registered by AddAction, takes
                // priority over property-based defaults.
                var dynamicActionId = DynamicAction.FormatActionId(action.Id, actionType);
                if (this.HasAction(dynamicActionId))
                {
                    return dynamicActionId;
                }
            }

            var type = action.GetType();

            // Check "SystemAction" (ISystemAction)
            var systemActionProp = type.GetProperty(systemActionPropertyName);
            // If the action has a system-action property, that result is final. A system type that
            // cannot be resolved returns null without falling back to the plain action property.
            if (systemActionProp != null)
            {
                // e.g. var enabledAction = SystemActionType.WordPrintQuickDialogWarning
                var enabledAction = (SystemActionType)systemActionProp.GetValue(action);

                // e.g. var modifier = InvertResult
                var modifier = systemActionProp.GetCustomAttributes<InvertResultAttribute>().Any()
                    ? ActionModifier.InvertResult
                    : ActionModifier.None;

                // e.g. var systemEnabledActionId = galvato.MicrosoftOfficeAddin.DynamicToolbar.SystemAction.WordPrintQuickDialogWarning
                if (this.TryGetSystemActionId(enabledAction, out var systemEnabledActionId))
                {
                    // return
                    //  !galvato.MicrosoftOfficeAddin.DynamicToolbar.SystemAction.WordPrintQuickDialogWarning
                    //  if an InvertResult attribute is attached to the property.
                    return this.ApplyActionModifier(systemEnabledActionId, modifier);
                }

                return null;
            }

            // Check "Action" (IAction)
            var actionProp = type.GetProperty(actionPropertyName);
            return actionProp?.GetValue(action) as string;
        }

        /// <summary>
        /// Gets the timestamped file name.
        /// </summary>
        /// <param name="file">The file.</param>
        private string GetTimestampedFileName(DynamicToolbarFile file)
        {
            // Add-in files are stored under a name that carries the upload time in UTC. For
            // example, "Tools.DOTM" becomes "Tools_v" plus a 14-digit yyyyMMddHHmmss stamp plus
            // ".dotm". GetCleanAddinName strips this suffix again, so the two formats must stay in
            // step.
            const string timestampedFilenameFormat = "{0}_v{1}{2}";

            var name = Path.GetFileNameWithoutExtension(file.Name);
            var changed = file.UploadTime.ToUniversalTime();

            return string.Format(
                timestampedFilenameFormat,
                name,
                changed.ToString("yyyyMMddHHmmss"),
                Path.GetExtension(file.Name).ToLowerInvariant());
        }

        /// <summary>
        /// Gets the XML document of the config.
        /// </summary>
        private XmlDocument GetXmlDocument()
        {
            if (!this.HasConfig())
            {
                return null;
            }

            // With no resolver, external entities and DTDs in the file are not fetched.
            var xmlDocument = new XmlDocument { XmlResolver = null };

            try
            {
                xmlDocument.Load(this.GetConfigFileName());
                if (xmlDocument.DocumentElement == null)
                {
                    return null;
                }

                return xmlDocument;
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Determines whether the provided <paramref name="filePath"/> is located inside the settings folder.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        private bool IsInSettingsPath(string filePath)
        {
            try
            {
                // A trailing separator is appended so that a base of "C:\S" does not also match
                // "C:\Settings2\x". An empty settings path means the current directory. Any path
                // error counts as outside.
                var basePath = Path.GetFullPath(string.IsNullOrEmpty(_settingsPath) ? "." : _settingsPath)
                    .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                var fullPath = Path.GetFullPath(filePath);
                return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Determines whether the provided <paramref name="id"/> references a predefined action that is identified by an ID or not.
        /// </summary>
        private bool IsSystemId(string id)
        {
            return this.IsValidActionValue(id, out var action, out _)
                   && action is ISystemAction;
        }

        /// <summary>
        /// Loads action nodes defined in the provided <paramref name="node"/>.
        /// </summary>
        /// <param name="node">The XMLNode.</param>
        private void LoadActions(XmlNode node)
        {
            if (node == null)
            {
                return;
            }

            var actionFactory = new ConfigurableActionFactory(_autoDiscoveryClient);

            foreach (var actionNode in node.ChildNodes.OfType<XmlElement>())
            {
                var actionId = actionNode.GetAttribute("id");
                var settingsReader = new XmlSettingsReader(actionNode, ActiveCulture);
                var action = actionFactory.CreateAction(actionId, actionNode.LocalName, settingsReader);
                if (action == null)
                {
                    continue;
                }

                // A config action whose id names a system action replaces it only if that id is
                // registered. Otherwise it is reported and dropped.
                if (this.IsSystemId(actionId))
                {
                    if (_actionList.ContainsKey(actionId))
                    {
                        this.AddAction(action);
                    }
                    else
                    {
                        OfficeAddinEventHelper.HandleEvent(OfficeAddinEventId.DynamicToolbarErrorUnknownSystemAction, actionId);
                    }

                    continue;
                }

                // For non-system ids, the first definition wins and later duplicates are only
                // reported.
                if (_actionList.ContainsKey(actionId))
                {
                    OfficeAddinEventHelper.HandleEvent(OfficeAddinEventId.DynamicToolbarErrorDuplicateAction, actionId);
                }
                else
                {
                    this.AddAction(action);
                }
            }
        }

        /// <summary>
        /// Loads control nodes.
        /// </summary>
        /// <param name="xpath">The xpath to a specific control element.</param>
        /// <param name="createAction">The create action.</param>
        private void LoadControls(string xpath, Action<XmlElement> createAction)
        {
            var nodes = _definitionNode.SelectNodes(xpath);
            if (nodes.Count == 0)
            {
                return;
            }

            foreach (var obj in nodes)
            {
                if (obj is XmlElement element)
                {
                    createAction(element);
                }
            }
        }

        /// <summary>
        /// Loads default actions.
        /// </summary>
        /// <param name="controlId">The control id.</param>
        /// <param name="controlActions">The control actions.</param>
        private void LoadDefaultActions(string controlId, ControlActions controlActions)
        {
            // Defaults are derived only when the execute action resolves to a registered action.
            if (!this.IsValidActionValue(controlActions.ExecuteAction, out var executeAction, out _))
            {
                return;
            }

            // Binding missing enabled action
            if (controlActions.SupportsEnabledAction && string.IsNullOrWhiteSpace(controlActions.EnabledAction))
            {
                var action = this.GetDefaultAction(
                    executeAction,
                    ActionType.Enabled,
                    nameof(DynamicAction.DefaultEnabledSystemAction),
                    nameof(DynamicAction.DefaultEnabledAction));

                if (!string.IsNullOrWhiteSpace(action)
                    && !string.Equals(controlActions.EnabledAction, action, StringComparison.OrdinalIgnoreCase))
                {
                    controlActions.EnabledAction = action;
                    OfficeAddinLogger.Logger.Information(
                        "Binding default enabled action: \"{EnabledAction}\" on control \"{ControlId}\"",
                        controlActions.EnabledAction,
                        controlId);
                }
            }

            // Binding missing pressed action
            if (controlActions.SupportsPressedAction && string.IsNullOrWhiteSpace(controlActions.PressedAction))
            {
                var action = this.GetDefaultAction(
                    executeAction,
                    ActionType.Pressed,
                    nameof(DynamicAction.DefaultPressedSystemAction),
                    nameof(DynamicAction.DefaultPressedAction));

                if (!string.IsNullOrWhiteSpace(action)
                    && !string.Equals(controlActions.PressedAction, action, StringComparison.OrdinalIgnoreCase))
                {
                    controlActions.PressedAction = action;
                    OfficeAddinLogger.Logger.Information(
                        "Binding default pressed action: \"{PressedAction}\" on control \"{ControlId}\"",
                        controlActions.PressedAction,
                        controlId);
                }
            }

            // Binding missing visible action
            if (controlActions.SupportsVisibleAction && string.IsNullOrWhiteSpace(controlActions.VisibleAction))
            {
                var action = this.GetDefaultAction(
                    executeAction,
                    ActionType.Visible,
                    nameof(DynamicAction.DefaultVisibleSystemAction),
                    nameof(DynamicAction.DefaultVisibleAction));

                if (!string.IsNullOrWhiteSpace(action)
                    && !string.Equals(controlActions.VisibleAction, action, StringComparison.OrdinalIgnoreCase))
                {
                    controlActions.VisibleAction = action;
                    OfficeAddinLogger.Logger.Information(
                        "Binding default visible action: \"{VisibleAction}\" on control \"{ControlId}\"",
                        controlActions.VisibleAction,
                        controlId);
                }
            }
        }

        /// <summary>
        /// Loads the events.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <exception cref="System.ArgumentNullException">
        /// node
        /// </exception>
        private void LoadEvents(XmlNode node)
        {
            if (node == null)
            {
                throw new ArgumentNullException(nameof(node));
            }

            // Only event elements that have both id and executeaction are read.
            foreach (var item in _definitionNode.SelectNodes("event[@id and @executeaction]")
                .OfType<XmlElement>())
            {
                var settingsReader = new XmlSettingsReader(item, this.ActiveCulture);

                var target = settingsReader.GetStringSetting("target", null);
                var id = settingsReader.GetStringSetting("id", null);
                var action = settingsReader.GetActionSetting("executeaction", ActionType.Execute, true);
                var raiseChildEvents = settingsReader.GetBoolSetting("raisechildevents", true);

                // System event ids go to the system handler. Every other id is treated as a host
                // event.
                if (this.SystemEventHandler.IsSystemEvent(id))
                {
                    this.SystemEventHandler.RegisterEvent(new DynamicToolbarSystemEventData(id, target, action, raiseChildEvents));
                }
                else
                {
                    this.HostEventHandler.RegisterEvent(id, action, raiseChildEvents);
                }
            }
        }

        /// <summary>
        /// Loads the icons from the settings folder.
        /// </summary>
        private void LoadIconsFromDisk()
        {
            _imageContainer.AddCustomFromPath(_settingsPath);
        }

        /// <summary>
        /// Loads the local configuration.
        /// </summary>
        /// <param name="xmlDocument">The XML document.</param>
        private void LoadLocalConfig(XmlDocument xmlDocument)
        {
            var configInfo = this.GetConfigInfo(xmlDocument);
            if (configInfo == null)
            {
                return;
            }

            try
            {
                this.SetActiveCulture(configInfo.Culture);
                this.UpdateLocalSettings(configInfo);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Loads nodes that represent options.
        /// </summary>
        /// <param name="node">The option node.</param>
        private void LoadOptions(XmlNode node)
        {
            // Options need both id and value. A missing enabledaction comes through as an empty
            // string.
            var optionNodes = node.SelectNodes("option[@id and @value]");

            foreach (var optionNode in optionNodes.OfType<XmlElement>())
            {
                var option = optionNode.GetAttribute("id");
                var value = optionNode.GetAttribute("value");
                var enabledAction = optionNode.GetAttribute("enabledaction");

                this.Options.Add(option, value, enabledAction);
            }
        }

        /// <summary>
        /// Loads the controls defined in the provided <paramref name="node" />.
        /// </summary>
        /// <param name="ribbonId">The ribbon identifier.</param>
        /// <param name="node">The node.</param>
        /// <param name="containerControl">The container control (e.g. a tab or group).</param>
        private void LoadRibbonControls(string ribbonId, XmlNode node, bool allowDarkImages, IADXRibbonComponent containerControl = null)
        {
            if (node == null)
            {
                return;
            }

            foreach (var childNode in node.ChildNodes.OfType<XmlElement>())
            {
                IADXRibbonComponent theComponent = null;
                switch (childNode.LocalName)
                {
                    case "button":
                        this.CreateRibbonButton(new RibbonButtonSettings(ribbonId, containerControl.Id, childNode, this.ActiveCulture), allowDarkImages);
                        break;

                    case "buttongroup":
                        theComponent = this.CreateRibbonButtonGroup(new RibbonButtonGroupSettings(ribbonId, containerControl.Id, childNode, this.ActiveCulture));
                        break;
                    case "box":
                        theComponent = this.CreateRibbonBox(new RibbonBoxControlSettings(ribbonId, containerControl.Id, childNode, this.ActiveCulture));
                        break;

                    case "command":
                        // This is always a top level control, so it does not have a container control
                        this.CreateRibbonCommand(new RibbonCommandSettings(ribbonId, childNode, ActiveCulture, true));
                        break;

                    case "dialogboxlauncher":
                        this.CreateRibbonDialogLauncher(new RibbonDialogBoxLauncherSettings(ribbonId, containerControl.Id, childNode, this.ActiveCulture));
                        break;

                    case "group":
                        theComponent = this.CreateRibbonGroup(new RibbonGroupSettings(ribbonId, containerControl.Id, childNode, this.ActiveCulture), allowDarkImages);
                        break;

                    case "menu":
                        theComponent = this.CreateRibbonMenu(new RibbonMenuSettings(ribbonId, containerControl.Id, childNode, this.ActiveCulture), allowDarkImages);
                        break;

                    case "menuseparator":
                    // The misspelled element name is accepted as an alias.
                    case "menuseperator": // Common typo
                        this.CreateRibbonMenuSeparator(new RibbonMenuSeparatorSettings(ribbonId, containerControl.Id, childNode, this.ActiveCulture));
                        break;

                    case "separator":
                    // The misspelled element name is accepted as an alias.
                    case "seperator": // Common typo
                        this.CreateRibbonSeparator(new RibbonSeparatorSettings(ribbonId, containerControl.Id, childNode, this.ActiveCulture));
                        break;

                    case "tab":
                        theComponent = this.CreateRibbonTab(new RibbonTabSettings(ribbonId, childNode, this.ActiveCulture));
                        break;
                }

                // Child elements attach to the component created for this element. Elements that
                // create no component pass their own container down.
                this.LoadRibbonControls(ribbonId, childNode, allowDarkImages, theComponent ?? containerControl);
            }
        }

        /// <summary>
        /// Loads the system actions.
        /// </summary>
        private void LoadSystemActions()
        {
            var actionFactory = new SystemActionFactory(_autoDiscoveryClient);
            var actions = actionFactory.CreateSystemActions().ToArray();

            // Duplicates are reported, but every action is still added. For a repeated id the last
            // one stays in _actionList. For a repeated type, TryGetSystemActionId returns
            // whichever comes first in dictionary enumeration.
            var duplicateActionTypes = actions.OfType<ISystemAction>()
                .GroupBy(a => a.ActionType)
                .Where(c => c.Count() > 1);

            var duplicateActionIds = actions.GroupBy(a => a.Id)
                .Where(c => c.Count() > 1);

            if (duplicateActionTypes.Any()
                || duplicateActionIds.Any())
            {
                var dupActionTypes = duplicateActionTypes.Select(grouping =>
                    FormatDuplicateActions("Type", grouping.Key.ToString(), grouping));

                var dupActionIds = duplicateActionIds.Select(grouping =>
                    FormatDuplicateActions("Id", grouping.Key, grouping));

                var dupActions = string.Join(Environment.NewLine, dupActionTypes.Concat(dupActionIds));

                OfficeAddinEventHelper.HandleEvent(
                    OfficeAddinEventId.DynamicToolbarErrorDuplicateSystemAction,
                    dupActions);
            }

            this.AddActionRange(actions);

            foreach (var action in actions)
            {
                // Aliases are added after all actions, so an alias can name any system action id.
                var aliases = action.GetType().GetCustomAttributes<ActionAliasAttribute>();
                foreach (var alias in aliases)
                {
                    this.AddActionAlias(action.Id, alias.Alias);
                }
            }
        }

        /// <summary>
        /// Loads predefined system icons.
        /// </summary>
        private void LoadSystemIcons()
        {
            this._imageContainer.AddSystemImage("AllSizes", Properties.Resources.AllSizes);
            this._imageContainer.AddSystemImage(DefaultImage, Properties.Resources.galvato);
            this._imageContainer.AddSystemImage(DefaultImage_Dark, Properties.Resources.galvato_Dark);

            // Icon resources whose names start with the prefix are registered without it. For
            // example, "BuiltIn_Save" becomes "Save".
            var resourceSet = Properties.Resources.ResourceManager.GetResourceSet(System.Globalization.CultureInfo.InvariantCulture, true, true);
            foreach (var image in resourceSet.Cast<DictionaryEntry>().Where(e => e.Value is Icon)
                .Select(e => new
                {
                    Name = e.Key.ToString(),
                    Icon = e.Value as Icon
                }).Where(i =>
                    i.Name.StartsWith(BuiltInIconResourcePrefix)))
            {
                this._imageContainer.AddSystemImage(image.Name.Substring(BuiltInIconResourcePrefix.Length), image.Icon);
            }

            // The sized names map to the same default icons.
            this._imageContainer.AddSystemImage("galvato_16", Properties.Resources.galvato);
            this._imageContainer.AddSystemImage("galvato_16_Dark", Properties.Resources.galvato_Dark);
            this._imageContainer.AddSystemImage("galvato_32", Properties.Resources.galvato);
            this._imageContainer.AddSystemImage("galvato_32_Dark", Properties.Resources.galvato_Dark);
        }

        /// <summary>
        /// Loads predefined system settings.
        /// </summary>
        private void LoadSystemSettings()
        {
            this.LoadSystemActions();

            // Work with internal actions for "desktop" binding!
            // e.g.
            // execut="{action:FilePrint}" pressed="{action:!FilePrint}"
            // visible="{action:FilePrintQuickDialogWarning}"

            if (this.OfficeAddin.IsWord)
            {
                this.CreateBuiltInControl(new BuiltInControlSettings()
                {
                    CommandId = 4, // File -> Print
                    ExecuteAction = this.ResolveSystemAction(SystemActionType.WordPrintNormal),
                });

                this.CreateBuiltInControl(new BuiltInControlSettings()
                {
                    CommandId = 2521, // Quick-Print
                    ExecuteAction = this.ResolveSystemAction(SystemActionType.WordPrintQuick)
                });

                // The Ctrl+P shortcut is added only when IsOfficeVersion(Office2010, true) returns
                // false. The ribbon commands below cover FilePrint in every version.
                if (!this.OfficeAddin.DefaultDispatcher.IsOfficeVersion(OfficeVersion.Office2010, true))
                {
                    this.CreateKeyboardShortcut(new KeyboardShortcutSettings()
                    {
                        ExecuteAction = this.ResolveSystemAction(SystemActionType.WordPrintNormal),
                        ShortcutText = @"Ctrl+P",
                    });
                }

                this.CreateRibbonCommand(new RibbonCommandSettings("Microsoft.Word.Document")
                {
                    Enabled = true,
                    ExecuteAction = this.ResolveSystemAction(SystemActionType.WordPrintNormal),
                    Id = @"FilePrint"
                });

                this.CreateRibbonCommand(new RibbonCommandSettings("Microsoft.Word.Document")
                {
                    Enabled = true,
                    ExecuteAction = this.ResolveSystemAction(SystemActionType.WordPrintQuick),
                    Id = @"FilePrintQuick"
                });
            }
        }

        /// <summary>
        /// Loads predefined shortcuts.
        /// </summary>
        private void LoadSystemShortcuts()
        {
            // The shortcut is created even when disabled, so SetKeyboardShortcutState can turn it
            // on later.
            this.CreateKeyboardShortcut(new KeyboardShortcutSettings()
            {
                Enabled = this.DefaultShortCut,
                ExecuteAction = this.ResolveSystemAction(SystemActionType.ExecuteDocumentBuilder),
                ShortcutText = @"Ctrl+Shift+Alt+D",
            });
        }

        /// <summary>
        /// Loads global <c>&lt;variables name="*" /&gt;</c> nodes located in the provided <paramref name="rootElement"/>.
        /// </summary>
        /// <param name="rootElement">The root node.</param>
        private void LoadVariables(XmlElement rootElement)
        {
            if (rootElement == null)
            {
                throw new ArgumentNullException(nameof(rootElement));
            }

            // Collections are rebuilt on each load. A repeated name keeps the last element.
            _variableCollections.Clear();

            foreach (var variablesNode in rootElement.SelectNodes("variables[@name]")
                                              .OfType<XmlElement>())
            {
                var name = variablesNode.GetAttribute("name");
                var actionVariables = new ActionVariables(name);
                actionVariables.LoadXml(variablesNode);
                _variableCollections[name] = actionVariables;
            }
        }

        /// <summary>
        /// Removes physical files.
        /// </summary>
        /// <param name="files">The files that should be deleted.</param>
        private void RemoveObsoleteFiles(IEnumerable<string> files)
        {
            foreach (var file in files)
            {
                try
                {
                    File.Delete(file);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Stores file data on the local harddisk.
        /// </summary>
        /// <param name="path">The path of the file that should be created.</param>
        /// <param name="data">The file data.</param>
        /// <param name="forceOverwrite">if set to <c>true</c>, forces to
        ///         create or overwrite the file.</param>
        /// <returns><c>true</c> if the file was saved otherwise <c>false</c>.</returns>
        private bool SaveFileData(string path, byte[] data, bool forceOverwrite)
        {
            try
            {
                // An existing file is left in place and counted as saved when overwriting is not
                // forced.
                if (File.Exists(path) && !forceOverwrite)
                {
                    return true;
                }

                File.WriteAllBytes(path, data);
                return true;
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }

            return false;
        }

        /// <summary>
        /// Sets the current config info.
        /// </summary>
        /// <param name="xmlDocument">The XMLDocument.</param>
        /// <param name="configInfo">The configuration info.</param>
        /// <param name="files">The files.</param>
        private void SetConfigInfo(XmlDocument xmlDocument, ConfigInfo configInfo, string[] files)
        {
            if (xmlDocument == null)
            {
                return;
            }

            // To provide backwards-compatability to versions prior to 1.5.25
            // (rolebased hash in settings->config was obsolete), we need to handle
            // two states, where the config can be (rolebasedhash in settings instead
            // of config). We're doing this by checking, whether rolebasedhash exists or not.
            // After detecting whether this exists, we migrate it to the config attributes.

            try
            {
                // A hash found on an old settings element is moved onto the new config element,
                // and the settings element is removed.
                if (string.IsNullOrWhiteSpace(configInfo.RoleBasedHash))
                {
                    // this means it also isn't in the configInfo object, which means
                    // that this object was created at the "GetDefinition" method
                    // which -after the changes for v1.5.25- does not create the concrete
                    // role based hash at this point.
                    // this means, that the hash wouldn't have changed and we can safely
                    // keep it here.
                    // this scenario is applicable for all users that didn't have the
                    // "RolesBasedAuthentication" feature activated, because -in this case - the
                    // node and the attribute do not exist at this point in the code.
                    
                    // keeping it here, nethertheless, because we would also execute this
                    // code for those users that have already been updated - so the should
                    // then get the new version of the "role based hash"
                    if (xmlDocument.DocumentElement.SelectSingleNode("settings") is XmlElement settingsNode
                        && settingsNode.HasAttribute("rolebasedhash"))
                    {
                        // Get the obsolete role based hash from the config
                        configInfo.RoleBasedHash = settingsNode.GetAttribute("rolebasedhash");

                        // ... and remove it, since it is ob'sol'ete!
                        settingsNode.ParentNode.RemoveChild(settingsNode);
                    }
                }

                var configNode = xmlDocument.CreateElement("config");
                configNode.SetAttribute("projectname", configInfo.ProjectName);
                configNode.SetAttribute("majorversion", configInfo.MajorVersion.ToString());
                configNode.SetAttribute("minorversion", configInfo.MinorVersion.ToString());
                configNode.SetAttribute("hash", configInfo.Hash);
                if (!string.IsNullOrWhiteSpace(configInfo.RoleBasedHash))
                {
                    configNode.SetAttribute("rolebasedhash", configInfo.RoleBasedHash);
                }

                configNode.SetAttribute("culture", configInfo.Culture);

                // The new config element is inserted as the first child, and the whole document is
                // saved back to the config file.
                xmlDocument.DocumentElement.InsertBefore(configNode, xmlDocument.DocumentElement.FirstChild);

                var fileNode = xmlDocument.CreateElement("files");

                foreach (var file in files)
                {
                    var itemNode = xmlDocument.CreateElement("item");
                    itemNode.InnerText = file;
                    fileNode.AppendChild(itemNode);
                }

                configNode.AppendChild(fileNode);

                xmlDocument.Save(this.GetConfigFileName());
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sets the control image.
        /// </summary>
        /// <param name="component">The component.</param>
        /// <param name="controlActions">The control actions.</param>
        /// <param name="settings">The settings.</param>
        /// <exception cref="System.ArgumentNullException">settings</exception>
        private void SetControlImage(IADXRibbonComponent component, ControlActions controlActions, DynamicControlSettings settings, bool allowDarkImages)
        {
            if (settings is IRibbonImageControl imageControlSettings)
            {
                var image = imageControlSettings.Image;

                // When we have no image configured, try finding one based on the configured action
                if (string.IsNullOrWhiteSpace(image))
                {
                    if (this.IsValidActionValue(controlActions.ExecuteAction, out var action, out _))
                    {
                        if (action is IDefaultImage imageAction)
                        {
                            // Use default image, if available
                            image = imageAction.DefaultImage;
                        }
                    }
                }

                // When no image could be found (in the config or the action), check if this is a group
                // and provide a default image.
                if (string.IsNullOrWhiteSpace(image) && component is ADXRibbonGroup)
                {
                    image = DefaultImage;
                }

                if (!string.IsNullOrWhiteSpace(image))
                {
                    this._controlImageList[component.Id] = image;

                    // A name that is not in the image container is passed to Office as a built-in
                    // ImageMso.
                    if (this._imageContainer.HasImage(image))
                    {
                        // Use custom image
                        component.Glyph = this._imageContainer.GetImage(image, allowDarkImages);
                    }
                    else
                    {
                        // Use system image
                        component.ImageMso = image;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the insert before and after properties on an individual control.
        /// </summary>
        /// <param name="control">The control the handle the insert pos</param>
        /// <param name="insertBefore">Where we want to put this chile</param>
        /// <param name="insertAfter">Where we want to put this chile</param>
        private void SetInsertBeforeAndAfter(IADXRibbonComponent control, string insertBefore, string insertAfter)
        {
            // An id that matches a control created earlier is used as a custom id. Any other value
            // is taken as a built-in idMso. The referenced control must therefore be created
            // first.
            if (!string.IsNullOrEmpty(insertBefore))
            {
                // If this references an object in the DynamicToolbar
                if (_controlList.ContainsKey(insertBefore))
                {
                    // ALREADY_EMITTED
                    control.InsertBeforeId = insertBefore;
                }
                else
                {
                    // FIXED_ID_MSO
                    control.InsertBeforeIdMso = insertBefore;
                }

            }

            if (!string.IsNullOrEmpty(insertAfter))
            {
                if (_controlList.ContainsKey(insertAfter))
                {
                    control.InsertAfterId = insertAfter;
                }
                else
                {
                    control.InsertAfterIdMso = insertAfter;
                }
            }
        }

        /// <summary>
        /// Sets up the ribbon control.
        /// </summary>
        /// <param name="control"></param>
        /// <param name="settings"></param>
        private void SetupRibbonControl(IADXRibbonComponent control, DynamicControlSettings settings)
        {
            if (!string.IsNullOrEmpty(settings.Id))
            {
                control.IdMso = settings.Id;
            }

            if (settings is RibbonContainerSettings ribbonControl)
            {
                this.SetInsertBeforeAndAfter(control, ribbonControl.InsertBefore, ribbonControl.InsertAfter);

                if (ribbonControl.HasVisible)
                {
                    control.Visible = ribbonControl.Visible;
                }
                else if (ribbonControl is IVisibleAction actionControl)
                {
                    // Without an explicit visible attribute, a control that has a visible action
                    // starts hidden until the update cycle evaluates that action.
                    control.Visible = string.IsNullOrWhiteSpace(actionControl.VisibleAction);
                }
            }
        }

        /// <summary>
        /// Tries getting the action with the provided <paramref name="actionType" />.
        /// </summary>
        /// <param name="actionType">The type of the action.</param>
        /// <param name="action">The action.</param>
        /// <returns></returns>
        private bool TryResolveSystemAction(SystemActionType actionType, out IAction action)
        {
            action = _actionList.Values
                .OfType<ISystemAction>()
                .FirstOrDefault(a => a.ActionType == actionType);

            return action != null;
        }

        /// <summary>
        /// Updates the cached result of an <paramref name="action"/>.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="result">The result.</param>
        private void UpdateCachedResult(IAction action, bool result)
        {
            switch (action.CacheLevel)
            {
                case ActionCacheLevel.Document:
                {
                    _actionResultDocumentCache[action.Id] = result;
                    break;
                }

                // Run-level results are stored only while an update cycle runs. UpdateControls
                // clears them at the start and at the end, so they never live past one cycle.
                // Document-level results stay until a full host-state update clears them.
                case ActionCacheLevel.Run when _isUpdatingControls:
                {
                    _actionResultRunCache[action.Id] = result;
                    break;
                }
            }
        }

        /// <summary>
        /// Updates the state of a control.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <param name="controlType">The type of the control.</param>
        /// <param name="controlActions">The control actions.</param>
        private void UpdateControl(object control, Type controlType, ControlActions controlActions)
        {
            // Visible
            this.UpdateControlProperty(
                control,
                controlType,
                "Visible",
                controlActions.VisibleAction,
                out var visibile);

            // Enabled and Pressed are evaluated only when there is no visible action or it
            // returned true. This saves action calls for hidden controls.
            if (visibile == null || visibile != null && visibile.Value)
            {
                this.UpdateControlProperty(
                    control,
                    controlType,
                    "Enabled",
                    controlActions.EnabledAction,
                    out var isEnabled);

                this.UpdateControlProperty(
                    control,
                    controlType,
                    "Pressed",
                    controlActions.PressedAction,
                    out visibile);
            }
        }

        /// <summary>
        /// Updates the control property.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <param name="controlType">The type of the control.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="actionValue">The ID or action value.</param>
        private void UpdateControlProperty(object control, Type controlType, string propertyName, string actionValue, out bool? actionResult)
        {
            actionResult = null;
            if (actionValue == null)
            {
                return;
            }

            if (this.IsValidActionValue(actionValue, out var action, out var modifier))
            {
                var propertyInfo = controlType.GetProperty(propertyName);
                if (propertyInfo != null)
                {
                    actionResult = this.ExecuteAction(action, true);
                    // The modifier is applied after execution. The cache therefore always holds
                    // the raw result, which both "x" and "!x" can share.
                    actionResult = this.ApplyActionResultModifier(actionResult.Value, modifier);

                    // Properties are all boolean
                    var value = (bool)propertyInfo.GetValue(control, null);
                    // The control is written and the ribbon refresh message is sent only when the
                    // value actually changes.
                    if (value != actionResult)
                    {
                        propertyInfo.SetValue(control, actionResult, null);
                        this.OfficeAddin.SendMessage(OfficeAddinMessage.UpdateRibbonControl, (IntPtr)GCHandle.Alloc(control), IntPtr.Zero);
                    }
                }
            }
        }

        /// <summary>
        /// Updates controls.
        /// </summary>
        private void UpdateControls()
        {
            if (!this.UpdatingEnabled || _isUpdatingControls)
            {
                return;
            }

            // No update runs while any modal form is open.
            if (Application.OpenForms.OfType<Form>().Any(f => f.Modal))
            {
                // Do not update when a modal dialog is openend
                return;
            }

            if (this.OfficeAddin.DefaultDispatcher == null)
            {
                // During shutdown the default dispatcher can be null
                return;
            }

            using (OfficeAddinLogger.TimedOperation($"{nameof(UpdateControls)}"))
            {
                // The flag is set before the loop so that ExecuteAction uses the caches and does
                // not start a nested UpdateState from its finally block.
                _isUpdatingControls = true;

                _actionResultRunCache.Clear();
                try
                {
                    foreach (var pair in _controlActionList)
                    {
                        if (!(_controlList[pair.Key] is object control))
                        {
                            continue;
                        }

                        this.UpdateControl(control, control.GetType(), pair.Value);
                    }
                }
                catch
                {
                }
                finally
                {
                    _actionResultRunCache.Clear();

                    _isUpdatingControls = false;
                }
            }
        }

        /// <summary>
        /// Updates the local settings.
        /// </summary>
        /// <param name="configInfo">The configuration information.</param>
        private void UpdateLocalSettings(ConfigInfo configInfo)
        {
            // Both values are empty when there is no config info.
            _localProjectName = string.Empty;
            _localVersion = string.Empty;

            if (configInfo != null)
            {
                _localProjectName = configInfo.ProjectName;
                _localVersion = $"{configInfo.MajorVersion}.{configInfo.MinorVersion}";
            }
        }

        private string VerifyControlAction(string actionValue, string actionAttributeName)
        {
            if (this.IsValidActionValue(actionValue, out var action, out _))
            {
                // Actions marked ExecuteOnly are reported and removed from state slots.
                if (action.GetType().GetCustomAttribute<ExecuteOnlyAttribute>() != null)
                {
                    OfficeAddinEventHelper.HandleEvent(
                        OfficeAddinEventId.DynamicToolbarErrorInvalidControlAction,
                        actionValue,
                        actionAttributeName);
                    return null;
                }

                return actionValue;
            }

            return null;
        }
    }
}
