using System;

namespace galvato.MicrosoftOfficeAddin
{
    /// <summary>
    /// A failed navigation: the address and the status the browser reports, e.g. 404 from the
    /// server or a negative error code when the server cannot be reached. Setting Cancel stops the
    /// browser from showing its own error page.
    /// </summary>
    public class WebBrowserNavigateErrorEventArgs : EventArgs
    {
        public WebBrowserNavigateErrorEventArgs(string url, int statusCode)
        {
            Url = url;
            StatusCode = statusCode;
        }

        public string Url { get; }

        public int StatusCode { get; }

        public bool Cancel { get; set; }
    }
}
