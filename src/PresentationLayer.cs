/*
 * Sits between the add-in's user interface and its ServiceLayer. It builds server URLs that carry
 * the session token and client details, opens web-hosted dialogs, and wraps service calls so that
 * a lost connection leads to at most one reauthentication and one retry. Execute drives a server
 * transaction loop: it answers UI-action, download and client-command results through Continue
 * until a final result arrives, and the static TransactionId tracks the current transaction for
 * dialog events. Client settings and user details are fetched lazily and cached. Authenticate
 * clears the settings cache, then tries single sign-on, a long-term token, stored certificates and
 * finally a login dialog, in that order.
 */
namespace galvato.MicrosoftOfficeAddin
{
    using galvato.MicrosoftOfficeAddin.DocumentBuilderApi;
    using galvato.MicrosoftOfficeAddin.DynamicToolbar;
    using galvato.MicrosoftOfficeAddin.OfficeOutlook;
    using galvaTo.Cache;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Threading;
    using System.Web.Script.Serialization;
    using System.Windows.Forms;
    using System.Xml;
    using galvaTo.Encryption;

    public class PresentationLayer
    {
        /// <summary>
        /// Remembered from the last non-logout Authenticate call so that Reauthenticate repeats the
        /// same certificate choice.
        /// </summary>
        private bool _allowCertify;
        /// <summary>
        /// Set only by the object-parameter Execute overload; the string overload leaves it
        /// unchanged.
        /// </summary>
        public static string _lastExecutePath;
        /// <summary>
        /// Holds the last window created by ShowMainWindow; every successful Authenticate path
        /// resets it to null.
        /// </summary>
        private WebDialogHost _cachedMainWindow;
        /// <summary>
        /// Static, so it is shared by all instances; it is updated from transaction results in
        /// Execute and HandleDialogEvent, and read by HandleDialogEvent and HandleUiRemoteDialog.
        /// </summary>
        public static Guid TransactionId;
        private ClientSettingsDescription _clientSettingsDescription;
        private MeDetails _me;

        /// <summary>
        /// Execute turns this error code into a ConnectionLostException so that
        /// RetryServiceLayerCall reauthenticates and retries.
        /// </summary>
        private const int ErrorCodeInvalidSession = -3;

        /// <summary>
        /// When set, Execute passes a final FileInformation result here instead of handing it to
        /// DefaultDispatcher.New.
        /// </summary>
        public Action<FileInformation> TransactionFileInformationHandler;

        /// <summary>
        /// RetryServiceLayerCall calls Reauthenticate only when this is true; when it is false, a
        /// lost connection is retried once without reauthenticating.
        /// </summary>
        public bool IsValid { get; set; }

        public ClientSettingsDescription ClientSettings
        {
            get
            {
                // The first read after construction, or after Authenticate has cleared the cache,
                // fetches the settings from the server.
                if (this._clientSettingsDescription == null)
                {
                    this.RefreshClientSettings();
                }
                return this._clientSettingsDescription;
            }
        }

        public MeDetails Me
        {
            get
            {
                // Unlike the client settings, nothing in this class clears _me, so the value stays
                // until RefreshMeSettings runs again.
                if (this._me == null)
                {
                    this.RefreshMeSettings();
                }
                return this._me;
            }
        }

        /// <summary>
        /// Lets callers check for cached settings without triggering the fetch that reading
        /// ClientSettings would cause.
        /// </summary>
        public bool HasClientSettings => this._clientSettingsDescription != null;

        public PresentationLayer(ServiceLayer serviceLayer, OfficeAddin officeAddin)
        {
            this.ServiceLayer = serviceLayer;
            this.OfficeAddin = officeAddin;
        }

        public ServiceLayer ServiceLayer { get; set; }

        public static string LastExecutePath => _lastExecutePath;

        public OfficeAddin OfficeAddin { get; private set; }

        /// <summary>
        /// Builds an absolute server URL from a relative path. The session token is appended only
        /// when one exists, followed by client and environment details; realm=disable-sso is added
        /// only when both the beta client and single sign-on settings are off.
        /// </summary>
        public Uri AbsoluteUri(string url)
        {
            return ServiceLayer.CreateFluentUrlBuilder(OfficeAddinSettings.SettingDefaultServer)
                .AddPath(url)
                .AddQueryParamWithCondition(!string.IsNullOrEmpty(ServiceLayer.SessionToken), "SessionToken", ServiceLayer.SessionToken)
                .AddQueryParam("applicationKind", OfficeAddin.ApplicationKind)
                .AddQueryParam("clientVersion", OfficeAddinSystemInfo.ClientVersion)
                .AddQueryParam("applicationVersion", OfficeAddinSystemInfo.ApplicationVersion)
                .AddQueryParam("osVersion", OfficeAddinSystemInfo.OSVersion)
                .AddQueryParam("runtimeVersion", OfficeAddinSystemInfo.GetRuntimeVersion())
                .AddQueryParamWithCondition(!OfficeAddinSettings.SettingBetaClient && !OfficeAddinSettings.SettingSingleSignOn, "realm", "disable-sso")
                .BuildUri();
        }

        /// <summary>
        /// Convenience overload that returns whatever the dialog window produced, or null if the
        /// dialog ended with an exception.
        /// </summary>
        public object ShowDialog(string url, string caption, int width, int height, bool hidden = false) =>
            ShowDialog(new ShowDialogOptions(url) { Caption = caption, Width = width, Height = height, Hidden = hidden });

        /// <summary>
        /// Returns true only when the user entered a non-blank name and the server rename
        /// succeeded; cancelling the dialog gives false.
        /// </summary>
        public bool ShowRenameDialog(string path)
        {
            // Only the last backslash-separated segment goes to the dialog, escaped. For example,
            // C:\Docs\a b.docx becomes originalName=a%20b.docx.
            var fileSplit = path.Split(new[] { @"\" }, StringSplitOptions.None);

            var filename = string.Empty;
            if (fileSplit != null && fileSplit.Length != 0)
            {
                //Escape the file name for use in the uri
                filename = Uri.EscapeDataString(fileSplit[fileSplit.Length - 1]);
            }

            // The dialog result is read dynamically for its Name member.
            dynamic result = ShowDialog(new ShowDialogOptions($"/DocumentBuilder/Web/Rename?originalName={filename}") { Width = 400, Height = 160 });
            if (result != null && (!String.IsNullOrWhiteSpace(result.Name)))
            {
                return Rename(path, result.Name).IsSuccess;
            }
            return false;
        }

        /// <summary>
        /// Builds the window but does not show it; the wait cursor is shown while the window is
        /// constructed.
        /// </summary>
        public WebDialogHost CreateDialog(ShowDialogOptions options)
        {
            return RetryServiceLayerCall(() =>
            {
                Uri uri = null;
                // Absolute URLs are used as given, so they carry no session token or client query
                // parameters; relative URLs go through AbsoluteUri.
                if (Uri.IsWellFormedUriString(options.Url, UriKind.Absolute))
                {
                    uri = new Uri(options.Url);
                }
                else
                {
                    uri = AbsoluteUri(options.Url);
                }
                var window = new WebDialogHost(this, uri, options.PostData);

                if (!string.IsNullOrEmpty(options.Caption))
                {
                    window.Text = options.Caption;
                }

                // The minimum size applies only when both minimums are positive and is scaled by
                // the DPI factor. For example, a MinWidth of 500 at a scale of 1.5 gives 750
                // pixels.
                if (options.MinWidth > 0 && options.MinHeight > 0)
                {
                    var dpiScale = DPITools.GetDPIScale();
                    window.MinimumSize = new Size((int)(options.MinWidth * dpiScale.X), (int)(options.MinHeight * dpiScale.Y));
                }

                // If either dimension is zero and any minimum is set, both dimensions fall back to
                // the minimums. For example, Width 0 with minimums 500x350 gives a 500x350
                // request. This changes the caller's options object.
                if (options.Width == 0 || options.Height == 0)
                {
                    if (options.MinHeight != 0 || options.MinWidth != 0)
                    {
                        options.Width = options.MinWidth;
                        options.Height = options.MinHeight;
                    }
                }

                // A window that still has zero width after the fallback, or a hidden window, gets
                // no border.
                window.FormBorderStyle = (options.Width == 0 || options.Hidden)
                    ? FormBorderStyle.None
                    : (options.AllowResize ? FormBorderStyle.Sizable : FormBorderStyle.FixedDialog);

                // Hidden windows shrink to 1x1 and skip RestoreSize; visible windows pass
                // options.Name to RestoreSize first.
                if (options.Hidden)
                {
                    window.Hidden = true;
                    window.Width = 1;
                    window.Height = 1;
                }
                else
                {
                    window.SizeName = options.Name;
                    window.RestoreSize(true);
                }

                window.SetSize(options.Width, options.Height, true);
                return window;
            }, true);
        }

        /// <summary>
        /// The using block disposes the window once the modal dialog closes, so the window is not
        /// reused.
        /// </summary>
        public object ShowDialog(ShowDialogOptions options)
        {
            using (var window = this.CreateDialog(options))
            {
                // DelayedShow prepares the window before it is shown, as the remote transaction
                // dialogs request.
                if (options.DelayedShow)
                {
                    window.PrepareDelayedShow();
                }

                return ShowDialog(window);
            }
        }

        /// <summary>
        /// Toolbar updating is switched off while the modal dialog runs and is restored afterwards,
        /// even when an exception occurs; if updating was on, one forced UpdateState(true) brings
        /// the toolbar up to date.
        /// </summary>
        public object ShowDialog(WebDialogHost dialog)
        {
            var updatingEnabled = OfficeAddin.Instance.DynamicToolbar.UpdatingEnabled;
            OfficeAddin.Instance.DynamicToolbar.UpdatingEnabled = false;

            try
            {
                // Because the dialog runs inside the retry wrapper, a ConnectionLostException
                // escaping it causes the same window to be shown again.
                return RetryServiceLayerCall(() =>
                {
                    dialog.ShowDialog();
                    // An Exception stored as the window result is dropped and reported as null,
                    // the same as no result.
                    if (dialog.WindowResult is Exception)
                    {
                        // UnhandledException
                        return null;
                    }

                    return dialog.WindowResult;
                });
            }
            finally
            {
                OfficeAddin.Instance.DynamicToolbar.UpdatingEnabled = updatingEnabled;
                if (updatingEnabled)
                {
                    OfficeAddin.Instance.DynamicToolbar.UpdateState(true);
                }
            }
        }

        /// <summary>
        /// Adapter that lets void actions share the generic retry logic.
        /// </summary>
        private void RetryServiceLayerCall(Action action)
        {
            this.RetryServiceLayerCall<bool>(() =>
            {
                action();
                return true;
            });
        }

        /// <summary>
        /// Runs the action and retries at most once after a ConnectionLostException. Before the
        /// retry, it calls Reauthenticate when IsValid is true and rethrows if that fails. A second
        /// loss is rethrown, and timeouts and other exceptions pass straight through. Calls nest
        /// (Execute calls Continue, ShowMainWindow calls CreateDialog), so an inner call resets the
        /// cursor to Default before the outer call ends.
        /// </summary>
        private T RetryServiceLayerCall<T>(Func<T> action, bool waitCursor = true)
        {
            var retried = false;
            if (waitCursor)
            {
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            }
            try
            {
                while (true)
                {
                    try
                    {
                        return action();
                    }
                    catch (TimeoutException)
                    {
                        throw;
                    }
                    catch (ConnectionLostException exception)
                    {
                        OfficeAddinLogger.Logger.Error(exception, "Service call failed");
                        // A second connection loss within one call ends the retry loop.
                        if (retried)
                        {
                            throw;
                        }
                        if (this.IsValid && !this.Reauthenticate())
                        {
                            throw;
                        }
                        retried = true;
                    }
                }
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Each call creates a new main window and keeps it in _cachedMainWindow;
        /// ShowDialog(WebDialogHost) does not dispose it.
        /// </summary>
        public object ShowMainWindow()
        {
            return this.RetryServiceLayerCall(() =>
            {
                _cachedMainWindow = CreateDialog(new ShowDialogOptions("/DocumentBuilder/Web/Index?callback=void")
                {
                    Name = "MainWindow",
                    AllowResize = true,
                    Width = 900,
                    Height = 600,
                    MinWidth = 500,
                    MinHeight = 350
                });

                return this.ShowDialog(_cachedMainWindow);
            });
        }

        /// <summary>
        /// Returns null in every case so that it fits where a result object is expected.
        /// </summary>
        public object MessageBox(string message)
        {
            OfficeAddinEventHelper.HandleServerWarning(message, MessageBoxButtons.OK);
            return null;
        }

        public bool ConfirmBox(string message)
        {
            // True only when the user chooses Yes.
            return OfficeAddinEventHelper.HandleServerWarning(message, MessageBoxButtons.YesNo) == DialogResult.Yes;
        }

        /// <summary>
        /// Opens the server's remote dialog for the given transaction and dialog; the "n" format
        /// writes each Guid as 32 hex digits without hyphens. The method returns null in every
        /// case.
        /// </summary>
        public object ShowDialog(Guid transactionId, Guid dialogId)
        {
            return this.RetryServiceLayerCall(() =>
            {
                ShowDialog(new ShowDialogOptions($"/DocumentBuilder/Web/RemoteDialog?transactionId={transactionId:n}&dialogId={dialogId:n}")
                {
                    Width = 660,
                    Height = 480,
                    AllowResize = true,
                    DelayedShow = true
                });
                return (object)null;
            });
        }

        /// <summary>
        /// Sends the event under the current static TransactionId and stores the id from the reply,
        /// so later events continue the same transaction. A null reply gives an empty string and
        /// leaves the id unchanged.
        /// </summary>
        public string HandleDialogEvent(string message)
        {
            return this.RetryServiceLayerCall(
                () =>
                {
                    var result = ServiceLayer.HandleDialogEvent(TransactionId, message);
                    if (result == null)
                    {
                        return string.Empty;
                    }
                    TransactionId = result.TransactionId;
                    return result.ResponseScript;
                });
        }

        /// <summary>
        /// Answers a UI action that the server requests during a transaction. ConfirmBox returns
        /// "true" or "false" through XmlConvert, and every other action returns an empty string.
        /// For Dialog, the message must parse as a Guid, or the Guid constructor throws.
        /// </summary>
        public string HandleUiRemoteDialog(UIActionType action, string message)
        {
            switch (action)
            {
                case UIActionType.MessageBox:
                    this.MessageBox(message);
                    break;

                case UIActionType.ConfirmBox:
                    return XmlConvert.ToString(ConfirmBox(message));

                case UIActionType.Dialog:
                    Guid dialogId = new Guid(message);
                    this.ShowDialog(TransactionId, dialogId);
                    break;
            }

            return string.Empty;
        }

        public InvokeResult Rename(string path, string newName)
        {
            return this.RetryServiceLayerCall(() =>
            {
                return this.ServiceLayer.Rename(path, newName);
            });
        }

        public InvokeResult Delete(string path)
        {
            return this.RetryServiceLayerCall(() =>
            {
                return this.ServiceLayer.Delete(path);
            });
        }

        /// <summary>
        /// Used by Execute to resume a transaction. Because it goes through RetryServiceLayerCall,
        /// a connection lost during a transaction step is retried at this level first.
        /// </summary>
        public InvokeResult Continue(Guid transactionId, string value)
        {
            return this.RetryServiceLayerCall(() =>
            {
                return this.ServiceLayer.Continue(transactionId, value);
            });
        }

        /// <summary>
        /// Serializes the parameter object to JSON before delegating; a null parameter is passed on
        /// as null, not as the text "null".
        /// </summary>
        public InvokeResult Execute(string path, string action, object parameter, bool throwOnError = false)
        {
            _lastExecutePath = path;
            string serializedParameterObject = null;
            if (parameter != null)
            {
                var serializer = new JavaScriptSerializer();
                serializedParameterObject = serializer.Serialize(parameter);
            }
            return Execute(path, action, serializedParameterObject, throwOnError);
        }

        /// <summary>
        /// Runs a server action and loops over the transaction results it returns. A UI action is
        /// answered and continued, and a download is continued with an empty value. Client commands
        /// are run locally and return null, and a FileInformation is handed off and returns null.
        /// Any other successful result is returned as it is; failures are returned after their
        /// errors are reported.
        /// </summary>
        public InvokeResult Execute(string path, string action = null, string parameter = null, bool throwOnError = false)
        {
            return this.RetryServiceLayerCall(() =>
            {
                var result = ServiceLayer.Execute(path, action, parameter);
                while (result != null)
                {
                    if (!result.IsSuccess)
                    {
                        if (result.Errors != null)
                        {
                            foreach (var error in result.Errors)
                            {
                                // An invalid-session error anywhere in the list takes priority
                                // over throwOnError and triggers the outer retry with
                                // reauthentication.
                                if (error.ErrorCode == ErrorCodeInvalidSession)
                                {
                                    throw new ConnectionLostException();
                                }
                            }

                            if (throwOnError)
                            {
                                throw new ServiceException(result);
                            }
                            else
                            {
                                // All error messages appear in one dialog, one per line; an empty
                                // array shows nothing. When Errors is null, nothing is reported or
                                // thrown, even with throwOnError set.
                                if (result.Errors.Length > 0)
                                {
                                    OfficeAddinEventHelper.HandleServerError(string.Join(Environment.NewLine, Array.ConvertAll(result.Errors, error => error.Message)), MessageBoxButtons.OK);
                                }
                            }
                        }
                        return result;
                    }

                    // Loops back with the server's reply to the answered prompt, so several
                    // prompts can follow each other within one call.
                    if (result is TransactionExecuteUIActionResult)
                    {
                        // Continue Transaction
                        var actionResult = result as TransactionExecuteUIActionResult;
                        // The id is stored before the prompt is handled so that dialogs and dialog
                        // events raised from it use this transaction.
                        TransactionId = actionResult.TransactionId;
                        var response = HandleUiRemoteDialog(actionResult.Action, actionResult.Parameter);
                        result = Continue(actionResult.TransactionId, response);
                        continue;
                    }

                    if (result is TransactionClientCommandsResult)
                    {
                        // Execute client commands
                        var addClipResult = result as TransactionClientCommandsResult;

                        TransactionId = addClipResult.TransactionId;

                        // Collects file arguments that arrived without data and are not in the
                        // template cache; only these are requested from the server, by hash.
                        var referencedFiles = new List<FileInformation>();
                        foreach (var clientCommand in addClipResult.Commands.Commands)
                        {
                            foreach (var argument in clientCommand.Arguments)
                            {
                                var fileInformation = argument as FileInformation;
                                if (fileInformation != null)
                                {
                                    if (fileInformation.FileData == null || fileInformation.FileData.Length == 0)
                                    {
                                        if (!OfficeAddinSettings.TryGetCachedTemplate(fileInformation))
                                        {
                                            referencedFiles.Add(fileInformation);
                                        }
                                    }
                                }
                            }
                        }

                        var serializer = new JavaScriptSerializer();
                        // Sends the hashes as a JSON array, such as ["h1","h2"], and expects a
                        // FileInformationList back. The array is sent even when it is empty.
                        string fileHashes = serializer.Serialize(Array.ConvertAll(referencedFiles.ToArray(), fileInformation => fileInformation.Hash));
                        var referenceFileResult = Continue(addClipResult.TransactionId, fileHashes) as FileInformationList;
                        foreach (var localFile in referencedFiles)
                        {
                            // Files are matched by hash; a file the server did not return keeps
                            // its empty data.
                            var remoteFile = Array.Find(referenceFileResult.Files, file => file.Hash == localFile.Hash);
                            if (remoteFile != null)
                            {
                                localFile.FileData = remoteFile.FileData;
                            }
                        }

                        // The commands run after the missing data has been filled in, because
                        // their arguments are the same FileInformation objects that were just
                        // updated.
                        OfficeAddin.DefaultDispatcher.ExecuteCommands(addClipResult.Commands);

                        // In Word with the beta panel setting on, the default view is restored and
                        // the toolbar refreshed after the commands run.
                        if (OfficeAddinSettings.SettingBetaPanel && OfficeAddin.IsWord)
                        {
                            OfficeAddin.DefaultDispatcher.DefaultView();
                            OfficeAddin.DynamicToolbar.UpdateState(true);
                        }
                        return null;
                    }

                    // A download result needs no client work here; continuing with an empty value
                    // asks the server for the next step.
                    if (result is TransactionExecuteDownloadResult)
                    {
                        var downloadResult = result as TransactionExecuteDownloadResult;
                        TransactionId = downloadResult.TransactionId;
                        result = Continue(downloadResult.TransactionId, string.Empty);
                        continue;
                    }

                    if (result is FileInformation)
                    {
                        if (TransactionFileInformationHandler != null)
                        {
                            TransactionFileInformationHandler.Invoke(result as FileInformation);
                        }
                        else
                        {
                            OfficeAddin.DefaultDispatcher.New(result as FileInformation);
                        }

                        return null;
                    }

                    // Any other successful result type ends the loop and is returned to the caller
                    // unchanged.
                    return result;
                }

                // Reached only when the service returned null.
                return null;
            });
        }

        /// <summary>
        /// Returns only the IsSuccess flag of the service's login result.
        /// </summary>
        public bool Login(string userName, string password, ApplicationKind application)
        {
            return this.RetryServiceLayerCall(() =>
            {
                return ServiceLayer.Login(userName, password, application).IsSuccess;
            });
        }

        /// <summary>
        /// With force set, or when no config is cached, an empty ConfigInfo is sent instead of the
        /// cached toolbar config. A null service reply gives null.
        /// </summary>
        public DynamicToolbarDefinitionDetails GetDynamicToolbarSettings(bool force)
        {
            return this.RetryServiceLayerCall(() =>
            {
                var configInfo = force ? null : OfficeAddin.DynamicToolbar.GetConfigInfo();
                if (configInfo == null)
                {
                    configInfo = new ConfigInfo();
                }

                var arg = configInfo;
                var result = ServiceLayer.GetDynamicToolbarSettings(arg);
                return result?.Details;
            });
        }

        /// <summary>
        /// Replaces the cached settings; if the call throws, the assignment does not happen and the
        /// previous value stays.
        /// </summary>
        public void RefreshClientSettings()
        {
            this.RetryServiceLayerCall(() => _clientSettingsDescription = ServiceLayer.GetUserClientSettings());
        }

        /// <summary>
        /// Client settings are passed only in Word, and reading ClientSettings there may first
        /// trigger its own server fetch.
        /// </summary>
        public void RefreshMeSettings()
        {
            var clientSettings = OfficeAddin.IsWord ? ClientSettings : null;
            this.RetryServiceLayerCall(() => _me = ServiceLayer.GetUserMeSettings(clientSettings));
        }

        public void DeleteSmartPartLanguage(EditSmartPartOptions options)
        {
            this.RetryServiceLayerCall(() =>
            {
                this.ServiceLayer.DeleteSmartPartLanguage(options);
            });
        }

        /// <summary>
        /// Returns the new smart part's path, or null when the service returns no result.
        /// </summary>
        public string CreateSmartPart(CreateSmartPartOptions options)
        {
            return this.RetryServiceLayerCall(() =>
            {
                var smartPartCreateResult = this.ServiceLayer.CreateSmartPart(options);
                if (smartPartCreateResult != null)
                {
                    return smartPartCreateResult.Path;
                }
                return null;
            });
        }

        public FileInformation EditSmartPart(EditSmartPartOptions options)
        {
            return this.RetryServiceLayerCall(() =>
            {
                var smartPartEditResult = this.ServiceLayer.EditSmartPart(options);
                if (smartPartEditResult != null)
                {
                    return smartPartEditResult.FileInformation;
                }
                return null;
            });
        }

        public bool SaveSmartPart(SaveSmartPartOptions options)
        {
            return this.RetryServiceLayerCall(() =>
            {
                return this.ServiceLayer.SaveSmartPart(options);
            });
        }

        /// <summary>
        /// Brings local mail signatures and the mail font in line with the server configuration. It
        /// exits early when the setting is off or, if checkDelayUpdateSettings is set, when updates
        /// are delayed. Fetch errors are reported rather than thrown, and are shown to the user
        /// only for user-requested updates.
        /// </summary>
        public void UpdateOutlookSettings(bool checkDelayUpdateSettings, bool isUserRequested)
        {
            if (!OfficeAddinSettings.SettingOutlookUpdateSettings)
            {
                return;
            }

            if (checkDelayUpdateSettings && OutlookCommands.DelayUpdateSettings())
            {
                OfficeAddinLogger.Logger.Information("UpdateOutlookSettings: {State}", "Delayed");
                return;
            }

            // One verifier is shared by the upload filter, the byte check and the write retries
            // below.
            var fileResourceVerifier = new OfficeAddinFileResourceVerifier(new Base64HashConverter());
            using (OfficeAddinLogger.TimedOperation("UpdateOutlookSettings"))
            {
                this.RetryServiceLayerCall(() =>
                {
                    var outlookDispatcher = this.OfficeAddin.OutlookDispatcher;
                    if (outlookDispatcher != null)
                    {
                        var repository = outlookDispatcher.GetSignatureRepository();
                        GetEmailConfigurationResult configuration = null;

                        IEnumerable<ICacheFile> availableFiles;
                        try
                        {
                            // Only local signature files whose contents still match their recorded
                            // hash are reported to the server. The Where clause is lazy, so each
                            // file is verified whenever the sequence is enumerated.
                            availableFiles = repository.GetFiles(false).Where(f => fileResourceVerifier.VerifyFile(repository.AbsolutePath(f.Filename), f.Hash, false));
                            configuration = this.ServiceLayer.GetMailSettings(availableFiles);
                        }
                        catch (TimeoutException)
                        {
                            // Because the general catch below also takes ConnectionLostException,
                            // errors from this fetch end the update here and never reach the retry
                            // wrapper.
                            OfficeAddinEventHelper.HandleEvent(OfficeAddinEventId.SystemExceptionTimeout, userVisible: isUserRequested);
                            return;
                        }
                        catch (Exception exception)
                        {
                            OfficeAddinEventHelper.HandleException(OfficeAddinEventId.SystemExceptionUnknown, exception, userVisible: isUserRequested);
                            return;
                        }

                        if (configuration == null)
                        {
                            return;
                        }

                        // The signature file list is replaced by the result of ProcessFromSettings
                        // before anything is written.
                        configuration.SignatureFiles = galvato.MicrosoftOfficeAddin.OfficeOutlook.OutlookCommands.ProcessFromSettings(configuration);

                        // Nothing on disk or in the mail client changes unless UpdateSettings is
                        // true.
                        if (!OutlookCommands.UpdateSettings)
                        {
                            return;
                        }

                        outlookDispatcher.SetEnvironmentOptions();

                        foreach (var file in configuration.SignatureFiles)
                        {
                            string absoluteFileName = repository.AbsolutePath(file.Filename);
                            fileResourceVerifier.HasData(absoluteFileName, file.Data);

                            // Server data whose bytes don't match their hash is skipped, and any
                            // existing file of that name is left untouched.
                            if (!fileResourceVerifier.VerifyBytes(absoluteFileName, file.Data, file.Hash))
                            {
                                continue;
                            }

                            // Writes the file and verifies it again until it checks out or the
                            // verifier's retry count runs out; a file that never verifies is
                            // deleted.
                            var fileCreated =
                                RetryableAction.RunUntilTrue(() =>
                                {
                                    repository.CreateFile(file.Filename, file.Data);
                                    var fileAvailable = fileResourceVerifier.VerifyFile(absoluteFileName, file.Hash);
                                    return fileAvailable;
                                }, fileResourceVerifier.FileActionRetryCount, fileResourceVerifier.FileActionRetryDelayInMilliseconds);
                            if (!fileCreated)
                            {
                                repository.Delete(file.Filename);
                            }
                        }
                        // Deletions run only after all writes.
                        foreach (var file in configuration.DeletedSignatureFiles)
                        {
                            repository.Delete(file.Filename);
                        }

                        // Active signatures are set after the file writes and deletions, so they
                        // can refer to files written above.
                        outlookDispatcher.SetActiveSignature(configuration.NewMailSignature, configuration.ReplySignature);

                        // The font changes only when the theme names one; FontColor is read as a
                        // 32-bit ARGB value.
                        if (configuration.Theme != null && !string.IsNullOrEmpty(configuration.Theme.FontName))
                        {
                            var font = new OutlookFont
                            {
                                Name = configuration.Theme.FontName,
                                Size = configuration.Theme.FontSize,
                                AutoColor = configuration.Theme.AutoColor,
                                Color = Color.FromArgb(configuration.Theme.FontColor)
                            };
                            outlookDispatcher.SetMailFont(font);
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Repeats authentication with the stored certificate choice. UI is allowed only when
        /// InvokeRequired returns false, and on success automatic config refresh is turned on.
        /// </summary>
        public bool Reauthenticate()
        {
            OfficeAddinLogger.Logger.Information("Reauthenticate");
            var authenticated = this.Authenticate(this.OfficeAddin.ApplicationKind, !this.OfficeAddin.InvokeRequired(), this._allowCertify, false);
            if (authenticated)
            {
                this.OfficeAddin.SetAutoRefreshConfig(true);
            }
            return authenticated;
        }

        /// <summary>
        /// For example, a subscription setting of "Sales" gives the caption "Login (Sales)".
        /// </summary>
        private string GetLoginCaption()
        {
            if (!string.IsNullOrWhiteSpace(OfficeAddinSettings.SettingSubscription))
            {
                return $"Login ({OfficeAddinSettings.SettingSubscription})";
            }
            return "Login";
        }

        /// <summary>
        /// Tries each login method in turn and returns true at the first success: single sign-on, a
        /// long-term token for hosted servers, stored certificates, and then the login page. The
        /// page is shown in a dialog or, without UI, in a hidden dialog on a separate STA thread.
        /// Any exception gives false and is reported only when allowUi is set.
        /// </summary>
        public bool Authenticate(ApplicationKind application, bool allowUi, bool allowCertify, bool logout = false)
        {
            OfficeAddinLogger.Logger.Information("Authenticate");

            // Clearing the cache makes the next ClientSettings read fetch settings for the new
            // session.
            _clientSettingsDescription = null;

            // A logout leaves the stored choice as it is, so a later Reauthenticate keeps it.
            if (!logout)
            {
                this._allowCertify = allowCertify;
            }

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                CredentialsRequest credentialsRequest = ServiceLayer.AdviceAuthentication(application);
                // A null answer means the server's advice could not be obtained; the connection
                // error is shown only when UI is allowed.
                if (credentialsRequest == null)
                {
                    if (allowUi)
                    {
                        OfficeAddinEventHelper.HandleEvent(OfficeAddinEventId.SystemExceptionConnection);
                    }
                    return false;
                }

                // Single sign-on applies only to provider requests with the SSO setting on and the
                // beta client off; if it fails, certificate logins are skipped for the rest of
                // this call.
                if (OfficeAddinSettings.SettingSingleSignOn && !OfficeAddinSettings.SettingBetaClient && (credentialsRequest is ProviderCredentialsRequest))
                {
                    bool success = ServiceLayer.SingleSignOnLogin(this.OfficeAddin);
                    if (success)
                    {
                        _cachedMainWindow = null;
                        return true;
                    }

                    allowCertify = false;
                }

                if (credentialsRequest is LoginCredentialsRequest || credentialsRequest is ProviderCredentialsRequest)
                {
                    // Hosted servers use the long-term token cookie: a logout removes it, and
                    // allowCertify is then cleared whether or not the token worked, so no
                    // certificate is tried or issued afterwards.
                    if ((credentialsRequest.ServerInformation.ServerMode & ServerMode.Hosted) != 0)
                    {
                        RegistryCookies cookies = new RegistryCookies();

                        if (logout)
                        {
                            cookies.Remove("LongTermToken");
                        }

                        if (allowCertify)
                        {
                            string token = cookies.Read("LongTermToken", string.Empty);
                            if (!string.IsNullOrWhiteSpace(token))
                            {
                                bool success = ServiceLayer.LongTermTokenLogin(token, this.OfficeAddin);
                                if (success)
                                {
                                    _cachedMainWindow = null;
                                    return true;
                                }
                            }
                        }

                        allowCertify = false;
                    }

                    string certificateFileName = GetCertificateFileName(credentialsRequest);

                    // Each stored certificate is tried in turn; the first one the server accepts
                    // ends authentication.
                    if (allowCertify)
                    {
                        CertificateManager certificateManager = new CertificateManager();
                        certificateManager.LoadFromFile(certificateFileName);
                        foreach (Certificate certificate in certificateManager)
                        {
                            bool success = ServiceLayer.CertificateLogon(this.OfficeAddin, certificate, application);
                            if (success)
                            {
                                _cachedMainWindow = null;
                                return true;
                            }
                        }
                    }

                    string loginUrl = ServiceLayer.GetLoginUrl(this.OfficeAddin, false, logout);

                    bool certified = false;
                    if (allowUi)
                    {
                        // A dialog that closes without a result object gives false; properties
                        // named Token and Username are looked up on the result by reflection.
                        IReflect resultObject = this.ShowDialog(loginUrl, this.GetLoginCaption(), 500, 280) as IReflect;
                        if (resultObject == null)
                        {
                            return false;
                        }

                        PropertyInfo tokenProperty = resultObject.GetProperty("Token", BindingFlags.Default);
                        PropertyInfo usernameProperty = resultObject.GetProperty("Username", BindingFlags.Default);

                        // The token becomes the session token. With certificates allowed, a
                        // certificate is issued for the username and registered with the server,
                        // and it is saved to the file only if the server accepts it.
                        if (tokenProperty != null)
                        {
                            string token = tokenProperty.GetValue(resultObject, null) as string;

                            ServiceLayer.SessionToken = token;
                            if (allowCertify)
                            {
                                if (usernameProperty != null)
                                {
                                    string username = usernameProperty.GetValue(resultObject, null) as string;
                                    CertificateManager certificateManager = new CertificateManager();
                                    Certificate certificate = certificateManager.IssueCertificate(username);
                                    if (certificate != null)
                                    {
                                        bool success = ServiceLayer.Certify(certificate.Id, certificate.AsXml);
                                        if (success)
                                        {
                                            certificateManager.SaveToFile(certificateFileName, false);
                                        }
                                    }
                                }
                            }
                            // Returns true once a Token property exists, whether or not the
                            // certificate step ran or succeeded.
                            _cachedMainWindow = null;
                            return true;
                        }
                    }
                    else
                    {
                        // Without UI, the hidden login dialog runs on a new STA thread, as Windows
                        // Forms windows require, and this call blocks until that thread ends; the
                        // dialog is skipped when a session token already exists.
                        Thread thread = new Thread(() =>
                        {
                            if (string.IsNullOrEmpty(ServiceLayer.SessionToken))
                            {
                                IReflect resultObject = this.ShowDialog(loginUrl, this.GetLoginCaption(), 500, 280, hidden: true) as IReflect;
                                if (resultObject != null)
                                {
                                    PropertyInfo tokenProperty = resultObject.GetProperty("Token", BindingFlags.Default);
                                    if (tokenProperty != null)
                                    {
                                        string token = tokenProperty.GetValue(resultObject, null) as string;

                                        ServiceLayer.SessionToken = token;
                                        certified = true;
                                    }
                                }
                            }
                        });
                        // If the apartment state cannot be set, the thread never starts and the
                        // call returns false.
                        if (thread.TrySetApartmentState(ApartmentState.STA))
                        {
                            thread.Start();
                            thread.Join();
                        }
                    }

                    // Only the hidden-login thread sets certified; in the UI path, reaching this
                    // line means no Token property was found, so the result is false.
                    return certified;
                }
                else
                {
                    // The catch below turns this exception into a false result.
                    throw new PlatformNotSupportedException($"CredentialRequest of type \"{credentialsRequest.GetType().FullName}\" is not supported");
                }
            }
            catch (Exception exception)
            {
                if (allowUi)
                {
                    OfficeAddinEventHelper.HandleException(OfficeAddinEventId.SystemExceptionConnection, exception);
                }
                return false;
            }
        }

        private static string GetCertificateFileName(CredentialsRequest authenticateKind)
        {
            var fileName = authenticateKind.ServerInformation.ServerName;
            if (fileName.StartsWith("http://", StringComparison.InvariantCultureIgnoreCase))
            {
                fileName = fileName.Substring("http://".Length);
            }
            if (fileName.StartsWith("https://", StringComparison.InvariantCultureIgnoreCase))
            {
                fileName = fileName.Substring("https://".Length);
            }
            fileName = fileName.Replace(':', '$');

            var invalidFileNameChars = Path.GetInvalidFileNameChars();
            foreach (var character in invalidFileNameChars)
            {
                fileName = fileName.Replace(character, '_');
            }
            fileName = fileName.Trim('_');
            return Path.Combine(OfficeAddinSettings.FolderCertificates, fileName + ".xml");
        }
    }
}
