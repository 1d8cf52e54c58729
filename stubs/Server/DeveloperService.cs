// Stand-in for the DocumentBuilder server: the operations of its developer service (sign-in, Run, Execute, Delete, Rename).
using System;
using System.Linq;
using galvato.MicrosoftOfficeAddin.DocumentBuilderApi;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Entities;

namespace Server
{
    /// <summary>
    /// The add-in's service contract, answered from the data folder and the request. Every call
    /// but Authenticate needs a known session token; an unknown one is answered with the
    /// invalid-session error, on which the add-in signs in again.
    /// </summary>
    internal class DeveloperService : DeveloperServiceSoap
    {
        public const int ErrorCodeFailed = -1;
        public const int ErrorCodeInvalidSession = -3;

        private readonly DataFolder _data;
        private readonly Sessions _sessions;
        private readonly Transactions _transactions;
        private readonly string _serverName;

        public DeveloperService(DataFolder data, Sessions sessions, string serverName)
        {
            _data = data;
            _sessions = sessions;
            _serverName = serverName;
            _transactions = new Transactions(data);
        }

        public static InvokeResult Success()
        {
            return new InvokeResult { IsSuccess = true };
        }

        public static InvokeResult Failure(int errorCode, string message)
        {
            return new InvokeResult { IsSuccess = false, Errors = new[] { new ErrorDescription { ErrorCode = errorCode, Message = message } } };
        }

        public InvokeResult Authenticate(CredentialsBase credentials)
        {
            switch (credentials)
            {
                case CredentialsAdviseRequest _:
                    var mode = (ServerMode)Enum.Parse(typeof(ServerMode), ((string)_data.Settings.Attribute("mode")).Replace(' ', ','));
                    return new ProviderCredentialsRequest { IsSuccess = true, ServerInformation = new ServerInformation { ServerMode = mode, ServerName = _serverName } };

                case CertifyRequest request:
                    var challenge = _sessions.Challenge(request.Id, request.Username);
                    return challenge == null
                        ? Failure(ErrorCodeFailed, "No certificate is registered under this id for this user.")
                        : new CertifyRequestResult { IsSuccess = true, Challenge = challenge, ServerCertificate = _sessions.ServerCertificate.AsXml };

                case CertifyResponse response:
                    var token = _sessions.Respond(response.Id, response.Username, response.Response);
                    return token == null
                        ? Failure(ErrorCodeFailed, "The answer to the challenge is wrong or too late.")
                        : new AuthenticationResult { IsSuccess = true, Token = token };
            }

            return Failure(ErrorCodeFailed, $"Sign-in by {credentials.GetType().Name} is not offered.");
        }

        public InvokeResult Run(AuthenticationToken authenticationToken, RunRequestBase request)
        {
            var user = _sessions.GetUser(authenticationToken?.SessionToken);
            if (user == null)
            {
                return Failure(ErrorCodeInvalidSession, "The session is not valid.");
            }

            switch (request)
            {
                case ContinueTransactionRequest continueRequest:
                    return _transactions.Continue(continueRequest.TransactionId, continueRequest.Data);

                case HandleDialogEventTransactionRequest dialogEvent:
                    return _transactions.HandleDialogEvent(dialogEvent.TransactionId);

                case CertifyCommand certify:
                    return _sessions.Certify(user, certify.Id, certify.Certificate) ? Success() : Failure(ErrorCodeFailed, "The certificate is not the signed-in user's.");

                case ClientSettingsRequest _:
                    return new ClientSettingsResult
                    {
                        IsSuccess = true,
                        Description = new ClientSettingsDescription
                        {
                            SidePanelAllowed = _data.BoolSetting("clientsettings", "sidepanelallowed"),
                            ShareRecordsAllowed = _data.BoolSetting("clientsettings", "sharerecordsallowed"),
                            SelectEmailRecordsAllowed = _data.BoolSetting("clientsettings", "selectemailrecordsallowed"),
                            User = new ClientSettingsUserDescription { SidePanelEnabled = _data.BoolSetting("clientsettings", "sidepanelenabled") }
                        }
                    };

                case DynamicToolbarDefinitionDetailsRequest toolbarRequest:
                    return GetToolbar(toolbarRequest);

                case GetEmailConfigurationRequest emailRequest:
                    return GetEmailConfiguration(emailRequest);

                case SmartPartCreateRequest create:
                    var path = (create.LibraryPath ?? string.Empty).TrimEnd('\\') + "\\" + create.Name;
                    var extension = create.DocumentFileFormat == FileFormat.Default ? "docx" : create.DocumentFileFormat.ToString().ToLowerInvariant();
                    var smartPart = new ServerObject(path, extension, null);
                    smartPart.Data[string.Empty] = create.Document ?? new byte[0];
                    _data.Objects[path] = smartPart;
                    return new SmartPartCreateResult { IsSuccess = true, Path = path };
            }

            return Failure(ErrorCodeFailed, $"{request.GetType().Name} is not offered.");
        }

        public InvokeResult Execute(AuthenticationToken authenticationToken, Reference reference, RequestBase request)
        {
            if (_sessions.GetUser(authenticationToken?.SessionToken) == null)
            {
                return Failure(ErrorCodeInvalidSession, "The session is not valid.");
            }

            var path = reference?.Id ?? string.Empty;
            var transaction = request as ExecuteTransactionRequest;
            if (transaction != null)
            {
                return _transactions.Execute(path, transaction.Action, transaction.Parameter);
            }

            ServerObject item;
            if (!_data.Objects.TryGetValue(path, out item))
            {
                return Failure(ErrorCodeFailed, $"There is no object '{path}'.");
            }

            switch (request)
            {
                case SmartPartEditRequest edit:
                    var data = item.GetData(edit.Culture);
                    return data == null ? Failure(ErrorCodeFailed, "The smart part has no file.") : new SmartPartEditResult { IsSuccess = true, FileInformation = item.GetFile(data, true) };

                case SmartPartSaveRequest save:
                    item.Data[save.Culture ?? string.Empty] = save.FileData ?? new byte[0];
                    return Success();

                case SmartPartDeleteRequest delete:
                    byte[] removed;
                    return item.Data.TryRemove(delete.Culture ?? string.Empty, out removed) ? Success() : Failure(ErrorCodeFailed, "The smart part has no such language.");
            }

            return Failure(ErrorCodeFailed, $"{request?.GetType().Name} is not offered.");
        }

        public InvokeResult Delete(AuthenticationToken authenticationToken, Reference reference)
        {
            if (_sessions.GetUser(authenticationToken?.SessionToken) == null)
            {
                return Failure(ErrorCodeInvalidSession, "The session is not valid.");
            }

            ServerObject removed;
            return _data.Objects.TryRemove(reference?.Id ?? string.Empty, out removed) ? Success() : Failure(ErrorCodeFailed, $"There is no object '{reference?.Id}'.");
        }

        public InvokeResult Rename(AuthenticationToken authenticationToken, Reference reference, string newName)
        {
            if (_sessions.GetUser(authenticationToken?.SessionToken) == null)
            {
                return Failure(ErrorCodeInvalidSession, "The session is not valid.");
            }

            var path = reference?.Id ?? string.Empty;
            var newPath = path.Substring(0, path.LastIndexOf('\\') + 1) + newName;
            ServerObject item;
            if (string.IsNullOrWhiteSpace(newName) || _data.Objects.ContainsKey(newPath) || !_data.Objects.TryRemove(path, out item))
            {
                return Failure(ErrorCodeFailed, $"'{path}' cannot be renamed to '{newName}'.");
            }

            item.Path = newPath;
            _data.Objects[newPath] = item;
            return Success();
        }

        #region Operations the add-in does not call

        public AuthenticationResult Login(string user, string password)
        {
            throw new NotSupportedException("Login is not offered.");
        }

        public void Logout(AuthenticationToken authenticationToken)
        {
            throw new NotSupportedException("Logout is not offered.");
        }

        public Reference GetObject(AuthenticationToken authenticationToken, Reference parent, string id)
        {
            throw new NotSupportedException("GetObject is not offered.");
        }

        public ExecuteContentResponse ExecuteContent(ExecuteContentRequest request)
        {
            throw new NotSupportedException("ExecuteContent is not offered.");
        }

        public InvokeResult KeepAlive(AuthenticationToken authenticationToken)
        {
            throw new NotSupportedException("KeepAlive is not offered.");
        }

        public InvokeResult Move(AuthenticationToken authenticationToken, Reference reference, Reference referenceTo)
        {
            throw new NotSupportedException("Move is not offered.");
        }

        #endregion

        /// <summary>
        /// The toolbar definition with its files, or, when the add-in already has this project,
        /// version and hash, the same details without definition and files.
        /// </summary>
        private InvokeResult GetToolbar(DynamicToolbarDefinitionDetailsRequest request)
        {
            var details = _data.ReadToolbar();
            if (string.Equals(request.ProjectName, details.ProjectName, StringComparison.OrdinalIgnoreCase)
                && request.MajorVersion == details.MajorVersion
                && request.MinorVersion == details.MinorVersion
                && (request.Hash ?? string.Empty).Split(';')[0] == details.Hash)
            {
                details.Definition = null;
                details.Files = new DynamicToolbarFile[0];
                details.Images = new DynamicToolbarFile[0];
            }

            return new DynamicToolbarDefinitionDetailsResult { IsSuccess = true, Details = details };
        }

        /// <summary>
        /// The signature files the add-in lacks or holds in another version, those it holds that
        /// are gone, the active signatures and theme, and the Outlook commands set in Server.xml.
        /// The add-in names its files with a leading separator ("\Company.htm").
        /// </summary>
        private InvokeResult GetEmailConfiguration(GetEmailConfigurationRequest request)
        {
            var existing = request.ExistingFiles ?? new EmailSignatureFile[0];
            var signatures = _data.ReadSignatures();
            var theme = _data.Settings.Element("theme");

            return new GetEmailConfigurationResult
            {
                IsSuccess = true,
                SignatureFiles = signatures
                    .Where(file => !existing.Any(e => string.Equals(e.Filename.TrimStart('\\'), file.Filename, StringComparison.OrdinalIgnoreCase) && e.Hash == file.Hash))
                    .Concat(_data.Settings.Elements("command").Select(c => new EmailSignatureFile { Filename = (string)c.Attribute("name"), Hash = (string)c.Attribute("value") }))
                    .ToArray(),
                DeletedSignatureFiles = existing
                    .Where(e => !signatures.Any(file => string.Equals(e.Filename.TrimStart('\\'), file.Filename, StringComparison.OrdinalIgnoreCase)))
                    .Select(e => new EmailSignatureFile { Filename = e.Filename })
                    .ToArray(),
                NewMailSignature = _data.Setting("email", "newmailsignature", null),
                ReplySignature = _data.Setting("email", "replysignature", null),
                Theme = theme == null ? null : new EmailTheme
                {
                    Name = (string)theme.Attribute("name"),
                    FontName = (string)theme.Attribute("fontname"),
                    FontSize = (float)theme.Attribute("fontsize"),
                    AutoColor = (bool)theme.Attribute("autocolor"),
                    FontColor = (int)theme.Attribute("fontcolor")
                }
            };
        }
    }
}
