// Stand-in for the DocumentBuilder and platform server: HTTP on 127.0.0.1 (SOAP endpoint, logon URLs, JSON API, beta REST transport).
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using galvato.MicrosoftOfficeAddin;
using galvato.MicrosoftOfficeAddin.ApiClients;
using galvato.MicrosoftOfficeAddin.DocumentBuilderApi;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    /// <summary>
    /// Serves the server's URLs on http://127.0.0.1:PORT/. Repeated slashes in a path count as one
    /// (the add-in builds some URLs with "//"). Web pages are not served.
    /// </summary>
    public class HttpServer : IDisposable
    {
        private const string SessionCookie = "SessionToken";
        private const string RestPath = "/DocumentBuilder/Api/1.0/Json/";

        private readonly HttpListener _listener = new HttpListener();
        private readonly DataFolder _data;
        private readonly Sessions _sessions = new Sessions();
        private readonly DeveloperService _service;
        private readonly SoapEndpoint _soap;

        public HttpServer(string dataFolder, int port)
        {
            _data = new DataFolder(dataFolder);
            _service = new DeveloperService(_data, _sessions, $"127.0.0.1:{port}");
            _soap = new SoapEndpoint(_service);
            _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        }

        public void Start()
        {
            _listener.Start();
            new Thread(() =>
            {
                while (_listener.IsListening)
                {
                    try
                    {
                        var context = _listener.GetContext();
                        ThreadPool.QueueUserWorkItem(_ => Handle(context));
                    }
                    catch (HttpListenerException)
                    {
                    }
                    catch (ObjectDisposedException)
                    {
                    }
                }
            }) { IsBackground = true, Name = "HttpServer" }.Start();
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            var path = Regex.Replace(request.Url.AbsolutePath, "/{2,}", "/");
            Console.WriteLine($"{request.HttpMethod} {path} {request.Headers["SOAPAction"]}");
            try
            {
                if (Is(path, "/DocumentBuilder/Api/1.0/developer") && request.HttpMethod == "POST")
                {
                    // The whole body is read before answering; bytes left unread would spoil the connection.
                    var body = new MemoryStream();
                    request.InputStream.CopyTo(body);
                    body.Position = 0;
                    bool fault;
                    var envelope = _soap.Handle(body, out fault);
                    Answer(context, fault ? 500 : 200, "text/xml; charset=utf-8", envelope);
                }
                else if (Is(path, "/DocumentBuilder/Web/Logon") && request.QueryString["format"] == "json")
                {
                    Logon(context);
                }
                else if (Is(path, "/DocumentBuilder/api/1.0/json/Logon"))
                {
                    JsonLogon(context);
                }
                else if (Is(path, "/api/v2/setup"))
                {
                    // The subscription stand-in: no host is available.
                    AnswerJson(context, 200, new SubscriptionSetupDetails { Name = request.QueryString["subscription"] ?? string.Empty, Available = false });
                }
                else if (Is(path, "/api/v2/me"))
                {
                    Me(context);
                }
                else if (Is(path, "/api/v2/destinations/send") && request.HttpMethod == "POST")
                {
                    SendToDestination(context);
                }
                else if (path.StartsWith(RestPath, StringComparison.OrdinalIgnoreCase))
                {
                    Rest(context, path.Substring(RestPath.Length));
                }
                else
                {
                    Answer(context, 404, "text/plain", $"{path} is not served here (the server stand-in serves no web pages).");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                Answer(context, 500, "text/plain", ex.Message);
            }
        }

        private static bool Is(string path, string expected)
        {
            return string.Equals(path.TrimEnd('/'), expected, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The logon URL in its JSON form: a "credentials" cookie signs in the user its long-term
        /// token belongs to; without one the user the query names is signed in, as Windows
        /// sign-on would (no Windows credentials reach this stand-in). The answer carries the
        /// user's long-term token as "credentials" cookie.
        /// </summary>
        private void Logon(HttpListenerContext context)
        {
            var longTermToken = context.Request.Cookies["credentials"]?.Value;
            var user = longTermToken != null ? _sessions.GetLongTermTokenUser(longTermToken) : context.Request.QueryString["userName"];
            if (string.IsNullOrEmpty(user))
            {
                Answer(context, 401, "text/plain", "Not signed in.");
                return;
            }

            var token = _sessions.SignIn(user);
            context.Response.Headers.Add("Set-Cookie", $"credentials={_sessions.GetLongTermToken(user)}; path=/");
            context.Response.Headers.Add("Set-Cookie", $"{SessionCookie}={token}; path=/");
            AnswerJson(context, 200, new { Token = token, Username = user });
        }

        /// <summary>
        /// The REST logon after a certificate logon: sets the session cookie the beta REST
        /// transport signs in with.
        /// </summary>
        private void JsonLogon(HttpListenerContext context)
        {
            var token = context.Request.QueryString["sessiontoken"];
            var user = _sessions.GetUser(token);
            if (user == null)
            {
                Answer(context, 401, "text/plain", "The session is not valid.");
                return;
            }

            context.Response.Headers.Add("Set-Cookie", $"{SessionCookie}={token}; path=/");
            AnswerJson(context, 200, new { Token = token, Username = user });
        }

        private void Me(HttpListenerContext context)
        {
            if (_sessions.GetUser(context.Request.Headers["SessionId"]) == null)
            {
                Answer(context, 401, "text/plain", "The session is not valid.");
                return;
            }

            var me = new MeDetails();
            me.TaskPane.Available = _data.BoolSetting("taskpane", "available");
            me.TaskPane.Visible = _data.BoolSetting("taskpane", "visible");
            AnswerJson(context, 200, me);
        }

        /// <summary>
        /// Stores the sent document under its file name in the folder "Sent" beside the data and
        /// answers with its stored size.
        /// </summary>
        private void SendToDestination(HttpListenerContext context)
        {
            if (_sessions.GetUser(context.Request.Headers["SessionId"]) == null)
            {
                AnswerJson(context, 401, new PlatformApiExceptionModel { ErrorCode = "InvalidSession", ErrorMessage = "The session is not valid.", MessageText = "Unauthorized", Status = 401, TraceId = Guid.NewGuid().ToString(), Version = "2" });
                return;
            }

            var body = JObject.Parse(new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd());
            var document = (string)body["document"];
            var fileName = Path.GetFileName((string)body["filename"] ?? string.Empty);
            if (document == null || fileName.Length == 0)
            {
                AnswerJson(context, 200, new { success = false, errorMessage = "A document and a file name are needed.", apiResponse = (object)null });
                return;
            }

            var data = Convert.FromBase64String(document);
            var folder = Directory.CreateDirectory(Path.Combine(_data.Folder, "..", "Sent")).FullName;
            File.WriteAllBytes(Path.Combine(folder, fileName), data);
            AnswerJson(context, 200, new { success = true, errorMessage = (string)null, apiResponse = new { destination = (string)body["name"], fileName, size = data.Length } });
        }

        /// <summary>
        /// The beta REST transport: the same operations, with the arguments in the query and the
        /// body, and the result as plain XML. The session comes from the session cookie.
        /// </summary>
        private void Rest(HttpListenerContext context, string method)
        {
            var query = context.Request.QueryString;
            var body = context.Request.HasEntityBody ? new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd() : null;
            var token = new AuthenticationToken { SessionToken = context.Request.Cookies[SessionCookie]?.Value };
            var reference = new Reference { Id = query["id"], DetailId = query["detailid"], Name = query["name"] };
            InvokeResult result;

            switch (method.ToLowerInvariant())
            {
                case "logon":
                    JsonLogon(context);
                    return;
                case "authenticate":
                    result = _service.Authenticate(RestCredentials(query));
                    break;
                case "executeobject":
                    result = _service.Execute(token, new Reference { Id = query["path"] }, new ExecuteTransactionRequest { Action = query["method"], Parameter = body });
                    break;
                case "continuetransaction":
                    result = _service.Run(token, new ContinueTransactionRequest { TransactionId = Guid.Parse(query["transactionId"]), Data = body });
                    break;
                case "handledialogevent":
                    result = _service.Run(token, new HandleDialogEventTransactionRequest { TransactionId = Guid.Parse(query["transactionId"]), EventBody = body });
                    break;
                case "rename":
                    result = _service.Rename(token, reference, query["newname"]);
                    break;
                case "client/clientsettings":
                    result = _service.Run(token, new ClientSettingsRequest());
                    break;
                case "client/dynamictoolbar":
                    result = _service.Run(token, new DynamicToolbarDefinitionDetailsRequest { Hash = query["hash"], MajorVersion = int.Parse(query["majorVersion"] ?? "0"), MinorVersion = int.Parse(query["minorVersion"] ?? "0"), OfficeClient = true, ProjectName = query["projectName"] });
                    break;
                case "client/emailconfiguration":
                    var existing = Enumerable.Range(1, int.Parse(query["count"] ?? "0")).Select(i => new EmailSignatureFile { Filename = query["name" + i], Hash = query["hash" + i] }).ToArray();
                    result = _service.Run(token, new GetEmailConfigurationRequest { ExistingFiles = existing });
                    break;
                default:
                    Answer(context, 404, "text/plain", $"{method} is not served.");
                    return;
            }

            var xml = new StringBuilder();
            using (var writer = XmlWriter.Create(xml, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                new XmlSerializer(result.GetType()).Serialize(writer, result);
            }
            Answer(context, 200, "text/xml; charset=utf-8", xml.ToString());
        }

        private static CredentialsBase RestCredentials(NameValueCollection query)
        {
            var application = (ApplicationKind)Enum.Parse(typeof(ApplicationKind), query["application"] ?? "Unknown");
            if (query["id"] != null)
            {
                return new CertifyRequest { Application = application, Id = query["id"], Username = query["username"] };
            }
            if (query["password"] != null)
            {
                return new LoginCredentials { Application = application, UserName = query["username"], Password = query["password"] };
            }
            return new CredentialsAdviseRequest { Application = application, Subscription = query["subscription"] };
        }

        private static void AnswerJson(HttpListenerContext context, int status, object value)
        {
            Answer(context, status, "application/json; charset=utf-8", JsonConvert.SerializeObject(value));
        }

        private static void Answer(HttpListenerContext context, int status, string contentType, string text)
        {
            var data = Encoding.UTF8.GetBytes(text);
            context.Response.StatusCode = status;
            // No connection is kept open: after a restart the add-in would send on a dead one.
            context.Response.KeepAlive = false;
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = data.Length;
            context.Response.OutputStream.Write(data, 0, data.Length);
            context.Response.Close();
        }
    }
}
