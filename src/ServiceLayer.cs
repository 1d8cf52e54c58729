/*
 * Wraps every call the Office add-in makes to the document server: login in several forms, object
 * operations such as delete, rename and execute, transaction steps, settings lookups and smart
 * part editing. Each operation builds a fresh SOAP or REST client through CreateClient, attaches
 * the current SessionToken in an AuthenticationToken, and turns communication failures into
 * ConnectionLostException. SessionToken is the shared state: one of the login methods has to fill
 * it before the token-bearing calls are useful. Logins that go through the web logon pages use
 * HttpWebRequest directly, and some JSON endpoints are read with the static InvokeRestApi helper.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Cache;
using System.Security;
using System.ServiceModel;
using System.Text;
using System.Web;
using System.Web.Script.Serialization;
using galvato.DocumentBuilder;
using galvato.MicrosoftOfficeAddin.DocumentBuilderApi;
using galvato.MicrosoftOfficeAddin.DynamicToolbar;
using galvaTo.Cache;
using galvaTo.Encryption;


namespace galvato.MicrosoftOfficeAddin
{
    /// <summary>
    /// Holds the server base address and the session token; callers keep one instance so a token
    /// set at login is reused by later calls.
    /// </summary>
    public class ServiceLayer
    {
        /// <summary>
        /// Set by Login, SingleSignOnLogin and CertificateLogon, and copied into a new
        /// AuthenticationToken on each authenticated call; until one of them succeeds the token
        /// sent is whatever was last assigned, initially null.
        /// </summary>
        public string SessionToken { get; set; }
        /// <summary>
        /// Base address with no trailing path; the direct web requests concatenate it with paths
        /// that start with a slash.
        /// </summary>
        public string Server { get; set; }
        /// <summary>
        /// SOAP service address; only CreateSoapClient uses it, so the REST client ignores it.
        /// </summary>
        private EndpointAddress EndPoint { get; set; }

        public ServiceLayer(string server)
        {
            Server = server;
            // The developer API path is appended as-is, so a Server value ending in a slash would
            // produce a double slash.
            EndPoint = new EndpointAddress(server + "/DocumentBuilder/Api/1.0/developer");
        }

        /// <summary>
        /// Sends a value for a running transaction through the Run path rather than against an
        /// object reference, and logs the raw result before returning it unchecked.
        /// </summary>
        public InvokeResult Continue(Guid transactionId, string value)
        {
            using (OfficeAddinLogger.TimedOperation("Continue {TransactionId} {Value}", transactionId, value))
            {
                try
                {
                    var continueRequest = new ContinueTransactionRequest { TransactionId = transactionId, Data = value };

                    var result = Execute(continueRequest);

                    OfficeAddinLogger.Logger.Information("Result {Result}", result);

                    return result;
                }
                catch (CommunicationException e)
                {
                    throw new ConnectionLostException(e);
                }
            }
        }
        /// <summary>
        /// Builds a new client on every call with no caching, so a change to the beta-client
        /// setting takes effect on the next request.
        /// </summary>
        private IClient CreateClient()
        {
            if (OfficeAddinSettings.SettingBetaClient)
            {
                return CreateRestClient();
            }

            return CreateSoapClient();
        }
        private RestClient CreateRestClient()
        {
            return new RestClient();
        }
        /// <summary>
        /// The binding lifts size limits to Int32.MaxValue so large documents and strings fit in
        /// one message, and the send and receive timeouts come from the request-timeout setting,
        /// read as milliseconds.
        /// </summary>
        private SoapClient CreateSoapClient()
        {
            try
            {
                var binding = new BasicHttpBinding
                {
                    MaxReceivedMessageSize = Int32.MaxValue,
                    ReceiveTimeout = TimeSpan.FromMilliseconds(OfficeAddinSettings.SettingRequestTimeout),
                    SendTimeout = TimeSpan.FromMilliseconds(OfficeAddinSettings.SettingRequestTimeout)
                };
                binding.ReaderQuotas.MaxStringContentLength = Int32.MaxValue;
                binding.ReaderQuotas.MaxArrayLength = Int32.MaxValue;
                // Transport mode makes the binding require HTTPS; without the secure-connection
                // setting the binding keeps its default mode.
                if (OfficeAddinSettings.SettingIsSecureConnection)
                {
                    binding.Security.Mode = BasicHttpSecurityMode.Transport;
                }
                // Passing the user's network credentials to the default proxy lets requests pass
                // an authenticating proxy; a SecurityException here is ignored so the client is
                // still created.
                try
                {
                    WebRequest.DefaultWebProxy.Credentials = CredentialCache.DefaultNetworkCredentials;
                }
                catch (SecurityException)
                {
                }

                return new SoapClient(binding, EndPoint);
            }
            catch (CommunicationException e)
            {
                throw new ConnectionLostException(e);
            }
        }

        /// <summary>
        /// Hands the long-term token, this instance and the add-in to the client; any exception it
        /// raises reaches the caller unwrapped.
        /// </summary>
        public bool LongTermTokenLogin(string longTermToken, OfficeAddin officeAddin)
        {
            var client = CreateClient();

            return client.LongTermTokenLogin(longTermToken, this, officeAddin);
        }

        /// <summary>
        /// Asks the server which credentials it expects for the application and the configured
        /// subscription.
        /// </summary>
        public CredentialsRequest AdviceAuthentication(ApplicationKind application)
        {
            try
            {
                var credentialsAdviseRequest = new CredentialsAdviseRequest { Application = application, Subscription = OfficeAddinSettings.SettingSubscription};

                // Handle authentication
                var authenticationResult = CreateClient().Authenticate(credentialsAdviseRequest);
                // A null or failed result is turned into a CommunicationException so it ends in
                // the same ConnectionLostException as a transport error.
                if (authenticationResult == null || !authenticationResult.IsSuccess)
                {
                    throw new CommunicationException();
                }

                return authenticationResult as CredentialsRequest;
            }
            catch (EndpointNotFoundException)
            {
                return null;
            }
            catch (CommunicationException e)
            {
                throw new ConnectionLostException(e);
            }
        }

        /// <summary>
        /// Authenticates with a user name and password and, on success, stores the returned token
        /// as the session token for later calls.
        /// </summary>
        public AuthenticationResult Login(string userName, string password, ApplicationKind application)
        {
            try
            {
                var credentialsRequest = new LoginCredentials() { UserName = userName, Password = password, Application = application };

                // Handle authentication
                var authenticationResult = CreateClient().Authenticate(credentialsRequest);
                // Failure from the server and transport errors both surface as
                // ConnectionLostException, so callers cannot tell rejected credentials from a lost
                // connection by exception type.
                if (authenticationResult == null || !authenticationResult.IsSuccess)
                {
                    throw new CommunicationException();
                }

                var result = authenticationResult as AuthenticationResult;
                SessionToken = result.Token;
                return result;
            }
            catch (CommunicationException e)
            {
                throw new ConnectionLostException(e);
            }
        }

        /// <summary>
        /// The path is used unchanged as the reference Id; no checking or normalising is done.
        /// </summary>
        public Reference MakeReference(string path)
        {
            return new Reference { Id = path };
        }

        public InvokeResult Delete(string path)
        {
            return Delete(MakeReference(path));
        }

        /// <summary>
        /// Returns the server result without checking it for null or success, unlike the smart part
        /// methods.
        /// </summary>
        public InvokeResult Delete(Reference objRef)
        {
            try
            {
                var authenticationToken = new AuthenticationToken { SessionToken = SessionToken };
                return CreateClient().Delete(authenticationToken, objRef);
            }
            catch (CommunicationException e)
            {
                throw new ConnectionLostException(e);
            }
        }

        /// <summary>
        /// Runs a named action with a parameter on the object at the path; the request is logged
        /// with its arguments and the result is logged with its structure.
        /// </summary>
        public InvokeResult Execute(string path, string action, string parameter)
        {
            using (OfficeAddinLogger.TimedOperation("Execute: {Path} {Action} {Parameter}", path, action, parameter))
            {
                try
                {
                    var r = MakeReference(path);
                    var p = new ExecuteTransactionRequest() { Action = action, Parameter = parameter };
                    var result = Execute(r, p);

                    OfficeAddinLogger.Logger.Information("Result {@Result}", result);

                    return result;
                }
                catch (CommunicationException e)
                {
                    throw new ConnectionLostException(e);
                }
            }
        }

        /// <summary>
        /// Object-targeted form: the reference picks the object and the request says what to do
        /// with it.
        /// </summary>
        protected InvokeResult Execute(Reference objRef, RequestBase request)
        {
            try
            {
                var authenticationToken = new AuthenticationToken { SessionToken = SessionToken };
                return CreateClient().Execute(authenticationToken, objRef, request);
            }
            catch (CommunicationException e)
            {
                throw new ConnectionLostException(e);
            }
        }

        /// <summary>
        /// Reference-free form, used for transaction steps, client settings and smart part
        /// creation.
        /// </summary>
        protected InvokeResult Execute(RunRequestBase request)
        {
            try
            {
                var authenticationToken = new AuthenticationToken { SessionToken = SessionToken };
                return CreateClient().Run(authenticationToken, request);
            }
            catch (CommunicationException e)
            {
                throw new ConnectionLostException(e);
            }
        }

        /// <summary>
        /// The timed log scope covers the whole rename, including the server round trip.
        /// </summary>
        public InvokeResult Rename(string path, string newName)
        {
            using (OfficeAddinLogger.TimedOperation("Rename: {Path} {NewName}", path, newName))
            {
                return Rename(
                    MakeReference(path),
                    newName
                );
            }
        }

        public InvokeResult Rename(Reference objRef, string newName)
        {
            try
            {
                var authenticationToken = new AuthenticationToken { SessionToken = SessionToken };
                return CreateClient().Rename(authenticationToken, objRef, newName);
            }
            catch (CommunicationException e)
            {
                throw new ConnectionLostException(e);
            }
        }

        /// <summary>
        /// Sends a dialog event for a running transaction and returns the reply as a dialog
        /// response.
        /// </summary>
        public TransactionExecuteDialogResponseResult HandleDialogEvent(Guid transactionId, string message)
        {
            using (OfficeAddinLogger.TimedOperation("HandleDialogEvent: {TransactionId} {Message}", transactionId, message))
            {
                try
                {
                    var continueRequest = new HandleDialogEventTransactionRequest() { TransactionId = transactionId, EventBody = message };

                    var result = Execute(continueRequest);
                    // Only a null result is rejected here; IsSuccess is not checked, and a result
                    // of another type gives null from the cast.
                    if (result == null)
                    {
                        throw new CommunicationException();
                    }

                    OfficeAddinLogger.Logger.Information("Result {@Result}", result);

                    return result as TransactionExecuteDialogResponseResult;
                }
                catch (CommunicationException e)
                {
                    throw new ConnectionLostException(e);
                }
            }
        }

        /// <summary>
        /// Returns the server's success flag directly instead of throwing on failure.
        /// </summary>
        public bool Certify(string id, string certificate)
        {
            try
            {
                var authenticationToken = new AuthenticationToken { SessionToken = SessionToken };
                var command = new CertifyCommand() { Id = id, Certificate = certificate };
                var result = CreateClient().Run(authenticationToken, command);
                return result.IsSuccess;
            }
            catch (CommunicationException e)
            {
                throw new ConnectionLostException(e);
            }
        }

        /// <summary>
        /// Finds the identifier, then the first attribute="..." after it, and returns the text up
        /// to the next quote. Example: for &lt;input name="SAMLResponse" value="abc"&gt; with
        /// identifier SAMLResponse and attribute value, the search lands on value=", moves past its
        /// 7 characters (5 + 2) and yields abc.
        /// </summary>
        private static bool TryExtractHtmlAttribute(string input, string identifier, string attribute, out string value)
        {
            value = null;
            var startIndex = input.IndexOf(identifier, StringComparison.InvariantCultureIgnoreCase);
            // Both checks use > 0, so a match at position 0 counts as not found.
            if (startIndex > 0)
            {
                startIndex = input.IndexOf(attribute + "=\"", startIndex, StringComparison.InvariantCultureIgnoreCase);
                if (startIndex > 0)
                {
                    startIndex = startIndex + attribute.Length + 2;
                    value = input.Substring(startIndex, input.IndexOf("\"", startIndex) - startIndex);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The subscription query parameter is added only for a non-cloud installation with a
        /// non-blank subscription setting; otherwise the builder starts with just the base URL.
        /// </summary>
        public static IFluentUrlBuilder CreateFluentUrlBuilder(string baseUrl = null)
        {
            return new FluentUrlBuilder(baseUrl)
                .AddQueryParamWithCondition(!OfficeAddinSettings.IsCloud && !String.IsNullOrWhiteSpace(OfficeAddinSettings.SettingSubscription), "subscription", OfficeAddinSettings.SettingSubscription);
        }
        /// <summary>
        /// Builds the web logon path and query without a base address, so callers prepend Server
        /// themselves.
        /// </summary>
        internal string GetLoginUrl(OfficeAddin officeAddin, bool json, bool logout)
        {
            // Client, culture and version details go in the query; format=json asks for a
            // machine-readable reply, logout=true requests a logout, and realm=disable-sso is
            // added only when neither the beta client nor single sign-on is enabled.
            return CreateFluentUrlBuilder(null)
                .AddPath("DocumentBuilder/Web/Logon")
                .AddQueryParam("applicationKind", officeAddin.ApplicationKind)
                .AddQueryParam("userName", OfficeAddinSettings.SettingDefaultUserName)
                .AddQueryParam("DefaultPageCulture", CultureInfo.CurrentCulture.Name)
                .AddQueryParam("DefaultPageUICulture", CultureInfo.CurrentUICulture.Name)
                .AddQueryParam("clientVersion", OfficeAddinSystemInfo.ClientVersion)
                .AddQueryParam("applicationVersion", OfficeAddinSystemInfo.ApplicationVersion)
                .AddQueryParam("osVersion", OfficeAddinSystemInfo.OSVersion)
                .AddQueryParam("runtimeVersion", OfficeAddinSystemInfo.GetRuntimeVersion(false))
                .AddQueryParamWithCondition(json, "format", "json")
                .AddQueryParamWithCondition(logout, "logout", "true")
                .AddQueryParamWithCondition(!OfficeAddinSettings.SettingBetaClient && !OfficeAddinSettings.SettingSingleSignOn, "realm", "disable-sso")
                .BuildUrl();
        }
        /// <summary>
        /// Logs on through the web logon page using the Windows identity, follows a SAML form post
        /// if the page returns one, and stores the token from the final JSON reply; any exception
        /// gives false.
        /// </summary>
        public bool SingleSignOnLogin(OfficeAddin officeAddin)
        {
            var responseData = string.Empty;

            try
            {

                // Create a new instance of Uri
                new Uri(Server);
                // JSON format and no logout, so a direct success reply can be deserialized below.
                var path = GetLoginUrl(officeAddin, true, false);

                // One container is shared by both requests so cookies set by the logon page go
                // along with the SAML post.
                var myContainer = new CookieContainer();

                // Create request and receive response
                var myRequest2 = WebRequest.Create(Server + path) as HttpWebRequest;
                myRequest2.CachePolicy = new RequestCachePolicy(RequestCacheLevel.BypassCache);
                myRequest2.CookieContainer = myContainer;
                myRequest2.ContentType = "application/json; charset=utf-8";
                myRequest2.UserAgent = IEUserAgent.GetUserAgent();
                // Sends the current user's Windows credentials so an integrated-authentication
                // server can sign the user in without a password.
                myRequest2.UseDefaultCredentials = true;
                using (var response2 = myRequest2.GetResponse() as HttpWebResponse)
                {
                    using (Stream stream = response2.GetResponseStream())
                    {
                        using (StreamReader sr = new StreamReader(stream))
                        {
                            responseData = sr.ReadToEnd();
                        }
                    }
                }
                // SAML authentication
                {
                    string samlResponse;
                    string samlPostAction;
                    // The cheap Contains check skips attribute parsing when no SAML form is
                    // present; the post is made only when both the SAMLResponse value and the form
                    // action were found.
                    if (responseData.Contains("SAMLResponse")
                        && TryExtractHtmlAttribute(responseData, "SAMLResponse", "value", out samlResponse)
                        && TryExtractHtmlAttribute(responseData, "form", "action", out samlPostAction)
                    )
                    {
                        // The body is form-urlencoded, so the value must be URL-encoded or
                        // characters such as + and = would be misread by the receiver.
                        samlResponse = HttpUtility.UrlEncode(samlResponse);
                        var myRequest3 = WebRequest.Create(samlPostAction) as HttpWebRequest;
                        myRequest3.CachePolicy = new RequestCachePolicy(RequestCacheLevel.BypassCache);
                        myRequest3.CookieContainer = myContainer;
                        myRequest3.ProtocolVersion = HttpVersion.Version11;

                        // set parameters to POST
                        myRequest3.Method = WebRequestMethods.Http.Post;
                        byte[] postData = Encoding.UTF8.GetBytes("SAMLResponse=" + samlResponse);

                        myRequest3.ContentType = "application/x-www-form-urlencoded";
                        // ContentLength has to be set before GetRequestStream, since the request
                        // headers are sent when the stream is opened.
                        myRequest3.ContentLength = postData.Length;
                        Stream stream = myRequest3.GetRequestStream();
                        stream.Write(postData, 0, postData.Length);
                        stream.Close();

                        // send request to logon url like the HTML form does
                        using (var response3 = myRequest3.GetResponse() as HttpWebResponse)
                        {
                            using (Stream stream2 = response3.GetResponseStream())
                            {
                                using (StreamReader sr = new StreamReader(stream2))
                                {
                                    responseData = sr.ReadToEnd();
                                }
                            }
                        }
                    }
                }
                // responseData holds either the first reply or, after a SAML post, the reply to
                // that post; an empty reply gives false without deserializing.
                if (!String.IsNullOrWhiteSpace(responseData))
                {
                    var serializer = new JavaScriptSerializer();
                    var res = serializer.Deserialize<LogonTokenResult>(responseData);
                    SessionToken = res.Token;
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Challenge-response logon: the server returns a challenge and its certificate, the local
        /// certificate builds a response from both, and a second Authenticate call checks it.
        /// </summary>
        public bool CertificateLogon(OfficeAddin officeAddin, Certificate certificate, ApplicationKind application)
        {
            try
            {
                var client = CreateClient();

                var challengeRequest = new CertifyRequest
                {
                    Application = application,
                    Id = certificate.Id,
                    Username = certificate.Name
                };
                // A result of another type becomes null here, and the member access on the next
                // line then throws, which the general catch turns into false.
                var challengeResponse = client.Authenticate(challengeRequest) as CertifyRequestResult;

                var serverCertificate = Certificate.Create(challengeResponse.ServerCertificate);

                var certifyRequest = new CertifyResponse
                {
                    Application = application,
                    Id = certificate.Id,
                    Username = certificate.Name,
                    Response = certificate.CreateResponse(challengeResponse.Challenge, serverCertificate)
                };

                var authenticationResult = client.Authenticate(certifyRequest) as AuthenticationResult;
                // On success the token is kept before the REST logon below, because that logon
                // passes it in the query string.
                if (authenticationResult != null && authenticationResult.IsSuccess)
                {
                    SessionToken = authenticationResult.Token;

                    // do a REST login to set Add-In session cookie
                    var path = String.Format(
                        "/DocumentBuilder/api/1.0/json/Logon?applicationKind={0}&userName={1}&DefaultPageCulture={2}&DefaultPageUICulture={3}&clientVersion={4}&sessiontoken={5}&applicationVersion={6}&osVersion={7}&runtimeVersion={8}",
                        Uri.EscapeDataString(officeAddin.ApplicationKind.ToString()),
                        OfficeAddinSettings.SettingDefaultUserName,
                        Uri.EscapeDataString(CultureInfo.CurrentCulture.Name),
                        Uri.EscapeDataString(CultureInfo.CurrentUICulture.Name),
                        Uri.EscapeDataString(OfficeAddinSystemInfo.ClientVersion),
                        SessionToken,
                        Uri.EscapeDataString(OfficeAddinSystemInfo.ApplicationVersion),
                        Uri.EscapeDataString(OfficeAddinSystemInfo.OSVersion),
                        Uri.EscapeDataString(OfficeAddinSystemInfo.GetRuntimeVersion(false)));

                    var myContainer = new CookieContainer();

                    // Create request and receive response
                    var myRequest2 = WebRequest.Create(Server + path) as HttpWebRequest;
                    myRequest2.CachePolicy = new RequestCachePolicy(RequestCacheLevel.BypassCache);
                    myRequest2.CookieContainer = myContainer;
                    myRequest2.ContentType = "application/json; charset=utf-8";
                    myRequest2.UserAgent = IEUserAgent.GetUserAgent();
                    myRequest2.UseDefaultCredentials = true;

                    using (var response2 = myRequest2.GetResponse() as HttpWebResponse)
                    {
                        using (Stream stream = response2.GetResponseStream())
                        {
                            using (StreamReader sr = new StreamReader(stream))
                            {
                                sr.ReadToEnd();
                            }
                        }
                    }

                    return true;
                }
            }
            catch (EndpointNotFoundException e)
            {
                throw new ConnectionLostException(e);
            }
            catch
            {
                // ignored
            }

            return false;
        }

        /// <summary>
        /// Sends the name and hash of each locally cached signature file, letting the server return
        /// mail configuration relative to what the client already has.
        /// </summary>
        public GetEmailConfigurationResult GetMailSettings(IEnumerable<ICacheFile> currentFiles)
        {
            var authenticationToken = new AuthenticationToken { SessionToken = SessionToken };
            var command = new GetEmailConfigurationRequest
            {
                ExistingFiles = currentFiles.Select(file => new EmailSignatureFile { Filename = file.Filename, Hash = file.Hash }).ToArray()
            };
            var result = CreateClient().Run(authenticationToken, command);
            // The null-conditional check returns null for both a null and an unsuccessful result;
            // exceptions from the client are not wrapped here.
            if (result?.IsSuccess == true)
            {
                return result as GetEmailConfigurationResult;
            }
            return null;
        }

        /// <summary>
        /// Unlike GetMailSettings, a null or failed result throws ConnectionLostException instead
        /// of returning null.
        /// </summary>
        public GetMailConfigurationResult GetMailSettingsOld()
        {
            try
            {
                var authenticationToken = new AuthenticationToken { SessionToken = SessionToken };
                var command = new GetMailConfigurationCommand();
                var result = CreateClient().Run(authenticationToken, command);
                if (result == null || !result.IsSuccess)
                { 
                    throw new CommunicationException();
                }

                return result as GetMailConfigurationResult;
            }
            catch (CommunicationException e)
            {
                throw new ConnectionLostException(e);
            }
        }


        internal DynamicToolbarDefinitionDetailsResult GetDynamicToolbarSettings(ConfigInfo configInfo)
        {
            using (OfficeAddinLogger.TimedOperation("GetDynamicToolbarSettings: {Config}", configInfo))
            {
                try
                {
                    var authenticationToken = new AuthenticationToken { SessionToken = SessionToken };
                    // The role-based hash is appended after a semicolon when present. Example:
                    // Hash abc with RoleBasedHash xyz sends abc;xyz, while a blank RoleBasedHash
                    // sends just abc.
                    var command = new DynamicToolbarDefinitionDetailsRequest
                    {
                        Hash = string.IsNullOrWhiteSpace(configInfo.RoleBasedHash) ? configInfo.Hash : $"{configInfo.Hash};{configInfo.RoleBasedHash}",
                        MajorVersion = configInfo.MajorVersion,
                        MinorVersion = configInfo.MinorVersion,
                        OfficeClient = true,
                        ProjectName = configInfo.ProjectName
                    };

                    var result = CreateClient().Run(authenticationToken, command);
                    if (result == null || !result.IsSuccess)
                    {
                        throw new CommunicationException();
                    }

                    OfficeAddinLogger.Logger.Information("Result {@Result}", result);

                    return result as DynamicToolbarDefinitionDetailsResult;
                }
                catch (CommunicationException e)
                {
                    throw new ConnectionLostException(e);
                }
            }
        }

        /// <summary>
        /// Static GET helper: the URL comes from the default-server setting rather than Server, and
        /// the JSON body is deserialized into T; any exception, including HTTP errors and bad JSON,
        /// returns null.
        /// </summary>
        public static T InvokeRestApi<T>(string path, string sessionToken) where T : class
        {
            using var write = OfficeAddinLogger.BeginTimedOperation("Calling Api {Path}", path);
            T o = null;
            try
            {
                var myContainer = new CookieContainer();

                // Create request and receive response
                var myRequest2 = WebRequest.Create(CreateFluentUrlBuilder(OfficeAddinSettings.SettingDefaultServer).AddPath(path).BuildUrl()) as HttpWebRequest;
                myRequest2.CachePolicy = new RequestCachePolicy(RequestCacheLevel.BypassCache);
                myRequest2.CookieContainer = myContainer;
                // The session header is sent only for a non-blank token, so GetSubscriptionSetup
                // calls with no session.
                if (!String.IsNullOrWhiteSpace(sessionToken))
                {
                    myRequest2.Headers.Add("SessionId", sessionToken);
                }
                myRequest2.ContentType = "application/json; charset=utf-8";
                myRequest2.UserAgent = IEUserAgent.GetUserAgent();
                myRequest2.UseDefaultCredentials = true;
                using (var response2 = myRequest2.GetResponse() as HttpWebResponse)
                {
                    using (Stream stream = response2.GetResponseStream())
                    {
                        using (StreamReader sr = new StreamReader(stream))
                        {
                            var data = sr.ReadToEnd();

                            var serializer = new JavaScriptSerializer();
                            o = serializer.Deserialize<T>(data);

                            // Completes the timed operation with the raw response; the failure
                            // path returns without completing it.
                            write.Complete("with response {Response}", data);

                            return o;
                        }
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static SubscriptionSetupDetails GetSubscriptionSetup()
        {
            var result = InvokeRestApi<SubscriptionSetupDetails>("/api/v2/setup", null);
            return result;
        }
        /// <summary>
        /// Reads the user's settings from the REST API; if that returns null, a default is built
        /// from the client settings instead.
        /// </summary>
        public MeDetails GetUserMeSettings(ClientSettingsDescription settings)
        {
            var result = InvokeRestApi<MeDetails>("/api/v2/me", SessionToken);
            if(result == null)
            {
                result = new MeDetails();
                if (settings != null)
                {
                    // The task pane is visible only when the side panel is allowed and the user
                    // has it enabled. Example: allowed true with SidePanelEnabled true gives
                    // Visible and Available true; with User null, Visible is false and Available
                    // keeps its default.
                    result.TaskPane.Visible = settings.SidePanelAllowed && (settings.User != null && settings.User.SidePanelEnabled);
                    if (result.TaskPane.Visible)
                        result.TaskPane.Available = true;
                }
            }   
            return result;
        }

        /// <summary>
        /// Throws ConnectionLostException without an inner exception on a null or failed result;
        /// transport exceptions from Execute arrive already wrapped.
        /// </summary>
        public ClientSettingsDescription GetUserClientSettings()
        {
            var request = new ClientSettingsRequest();

            var result = Execute(request);
            if (result == null || !result.IsSuccess)
            {
                throw new ConnectionLostException();
            }

            return (result as ClientSettingsResult).Description;
        }

        /// <summary>
        /// Deletes one format and culture variant of the smart part at the path rather than the
        /// whole object.
        /// </summary>
        public InvokeResult DeleteSmartPartLanguage(EditSmartPartOptions options)
        {
            try
            {
                var activeCommand = new SmartPartDeleteRequest()
                {
                    FormatCategory = options.FormatCategory,
                    Culture = options.Culture,
                };

                var result = Execute(MakeReference(options.Path), activeCommand);
                if (result == null || !result.IsSuccess)
                {
                    throw new CommunicationException();
                }

                return result;
            }
            catch (CommunicationException e)
            {
                throw new ConnectionLostException(e);
            }
        }

        /// <summary>
        /// Creation has no existing object to reference, so it goes through the Run path with the
        /// target library named in the request.
        /// </summary>
        public SmartPartCreateResult CreateSmartPart(CreateSmartPartOptions options)
        {
            try
            {
                var activeCommand = new SmartPartCreateRequest()
                {
                    Document = options.FileData,
                    Name = options.Name,
                    LibraryPath = options.TargetLibraryName,
                    DocumentFileFormat = options.FileFormat,
                };

                var result = Execute(activeCommand);
                if (result == null || !result.IsSuccess)
                {
                    throw new CommunicationException();
                }

                return result as SmartPartCreateResult;
            }
            catch (CommunicationException e)
            {
                throw new ConnectionLostException(e);
            }
        }

        public SmartPartEditResult EditSmartPart(EditSmartPartOptions options)
        {
            try
            {
                var activeCommand = new SmartPartEditRequest()
                {
                    FormatCategory = options.FormatCategory,
                    Culture = options.Culture,
                };

                var result = Execute(MakeReference(options.Path), activeCommand);

                if (result == null || !result.IsSuccess)
                {
                    throw new CommunicationException();
                }

                return result as SmartPartEditResult;
            }
            catch (CommunicationException e)
            {
                throw new ConnectionLostException(e);
            }
        }

        /// <summary>
        /// Returns true only on success; every failure throws ConnectionLostException, so the
        /// result is never false.
        /// </summary>
        public bool SaveSmartPart(SaveSmartPartOptions options)
        {
            try
            {
                var activeCommand = new SmartPartSaveRequest()
                {
                    FileData = options.FileData,
                    FileFormat = options.FileFormat,
                    Culture = options.Culture,
                };

                var result = Execute(MakeReference(options.Path), activeCommand);

                if (result == null || !result.IsSuccess)
                {
                    throw new CommunicationException();
                }

                return true;
            }
            catch (CommunicationException e)
            {
                throw new ConnectionLostException(e);
            }
        }
    }

    /// <summary>
    /// Shape of the JSON logon reply read by SingleSignOnLogin; only Token is used there.
    /// </summary>
    public class LogonTokenResult
    {
        public string Token { get; set; }
        public string Username { get; set; }
    }
}
