using System;
using System.Net;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace galvato.MicrosoftOfficeAddin
{
    /// <summary>
    /// The WinForms browser with the navigation error event it lacks, and the plain HTTP download
    /// the REST client uses.
    /// </summary>
    public class WebBrowser2 : WebBrowser
    {
        /// <summary>
        /// One client for every download, so cookies a response sets go with the later requests,
        /// as they do in the browser.
        /// </summary>
        private static readonly HttpClient _httpClient = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), UseDefaultCredentials = true });

        private AxHost.ConnectionPointCookie _cookie;

        /// <summary>
        /// Raised when a page cannot be loaded: the server is unreachable or answers with an error
        /// status.
        /// </summary>
        public event WebBrowserNavigateErrorEventHandler NavigateError;

        /// <summary>
        /// Sends the request and returns the response body as text. A body goes as UTF-8 text; a
        /// status outside 200-299 throws HttpRequestException.
        /// </summary>
        public static string Download(string url, HttpMethod method, string body)
        {
            using (var request = new HttpRequestMessage(method, url))
            {
                if (body != null)
                {
                    request.Content = new StringContent(body, Encoding.UTF8);
                }

                using (var response = _httpClient.SendAsync(request).GetAwaiter().GetResult())
                {
                    response.EnsureSuccessStatusCode();
                    return response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                }
            }
        }

        /// <summary>
        /// Connects to the browser's events once it exists, besides the ones the base class
        /// handles.
        /// </summary>
        protected override void CreateSink()
        {
            base.CreateSink();
            _cookie = new AxHost.ConnectionPointCookie(ActiveXInstance, new EventSink(this), typeof(DWebBrowserEvents2));
        }

        protected override void DetachSink()
        {
            if (_cookie != null)
            {
                _cookie.Disconnect();
                _cookie = null;
            }
            base.DetachSink();
        }

        protected virtual void OnNavigateError(WebBrowserNavigateErrorEventArgs e)
        {
            NavigateError?.Invoke(this, e);
        }

        /// <summary>
        /// Receives the browser's events on behalf of the control.
        /// </summary>
        private class EventSink : StandardOleMarshalObject, DWebBrowserEvents2
        {
            private readonly WebBrowser2 _webBrowser;

            public EventSink(WebBrowser2 webBrowser)
            {
                _webBrowser = webBrowser;
            }

            public void NavigateError(object pDisp, ref object URL, ref object frame, ref object statusCode, ref bool cancel)
            {
                var e = new WebBrowserNavigateErrorEventArgs((string)URL, (int)statusCode);
                _webBrowser.OnNavigateError(e);
                cancel = e.Cancel;
            }
        }
    }
}
