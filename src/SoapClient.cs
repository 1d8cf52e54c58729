/*
 * A SOAP client for the developer service that also logs in with a long-term token through a
 * separate HTTP request. The binding and endpoint go unchanged to the base client.
 */
using System;
using System.IO;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Web.Script.Serialization;
using galvato.DocumentBuilder;

namespace galvato.MicrosoftOfficeAddin
{
    public class SoapClient : DocumentBuilderApi.DeveloperServiceSoapClient, IClient
    {
        public SoapClient(BasicHttpBinding binding, EndpointAddress endpointAddress) : base(binding, endpointAddress)
        {
        }

        /// <summary>
        /// Sends a GET to the server joined with the login URL, carrying the token as a
        /// "credentials" cookie for the server host, bypassing the cache and using default
        /// credentials. A non-blank JSON reply is parsed as LogonTokenResult and its Token becomes
        /// the session token. Any exception returns false, including an error status that
        /// GetResponse throws as WebException.
        /// </summary>
        public bool LongTermTokenLogin(string longTermToken, ServiceLayer serviceLayer, OfficeAddin officeAddin)
        {
            string jsonData = string.Empty;
            try
            {
                Uri webserverUri = new Uri(serviceLayer.Server);
                string url = serviceLayer.GetLoginUrl(officeAddin, true, false);
                CookieContainer cc = new CookieContainer();
                // Without a token, the request goes out with an empty cookie container.
                if (!string.IsNullOrEmpty(longTermToken))
                {
                    cc.Add(new Cookie("credentials", longTermToken, "/", webserverUri.Host));
                }
                HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(serviceLayer.Server + url);
                request.CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.BypassCache);
                request.CookieContainer = cc;
                request.ContentType = "application/json; charset=utf-8";
                request.UserAgent = IEUserAgent.GetUserAgent();
                request.UseDefaultCredentials = true;
                using (var response = (HttpWebResponse)request.GetResponse())
                using (var streamReader = new StreamReader(response.GetResponseStream()))
                {
                    jsonData = streamReader.ReadToEnd();
                }
                if (!string.IsNullOrWhiteSpace(jsonData)) {
                    JavaScriptSerializer serializer = new JavaScriptSerializer();
                    LogonTokenResult result =  serializer.Deserialize<LogonTokenResult>(jsonData);
                    serviceLayer.SessionToken = result.Token;
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }
    }
}
