/*
 * Reads the cookies WinINet holds for a URL, including HTTP-only ones, and returns them either as
 * the raw cookie string or parsed into a CookieContainer. Both readers call InternetGetCookieEx
 * with a large initial buffer. If that call fails, they retry once with a buffer sized from the
 * length the first call wrote back through the ref argument.
 */
using System;
using System.Text;
using System.Net;
using System.Runtime.InteropServices;

namespace galvato.MicrosoftOfficeAddin
{
    public static class CookieHelper
    {
        /// <summary>
        /// Enables the retrieval of cookies that are marked as "HTTPOnly".
        /// </summary>
        private const int INTERNET_COOKIE_HTTPONLY = 0x2000;

        [DllImport("wininet.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool InternetGetCookieEx(
            string pchURL,
            string pchCookieName,
            System.Text.StringBuilder
            pchCookieData,
            ref uint pcchCookieData,
            int dwFlags,
            IntPtr lpReserved);

        [DllImport("wininet.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern Boolean InternetSetCookie(string lpszUrlName, string lpszCookieName,
            string lpszCookieData);

        [DllImport("wininet.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool InternetSetOption(int hInternet, int dwOption, string lpBuffer, int dwBufferLength);

        /// <summary>
        /// Starts with a 262,144-character buffer (256 * 1024) and returns null when the retry also
        /// fails. The result is the cookie string as WinINet formats it, with name=value pairs
        /// separated by semicolons.
        /// </summary>
        public static string GetCookieString(this Uri uri)
        {
            uint dataSize = 256 * 1024;
            StringBuilder cookieData = new StringBuilder(Convert.ToInt32(dataSize));
            if (!InternetGetCookieEx(uri.ToString(), null, cookieData, ref dataSize, INTERNET_COOKIE_HTTPONLY, IntPtr.Zero))
            {
                if (dataSize < 0)
                    return null;
                cookieData = new StringBuilder(Convert.ToInt32(dataSize));
                if (!InternetGetCookieEx(uri.ToString(), null, cookieData, ref dataSize, INTERNET_COOKIE_HTTPONLY, IntPtr.Zero))
                    return null;
            }
            return cookieData.ToString();
        }

        public static CookieContainer GetUriCookieContainer(Uri uri)
        {
            CookieContainer cookies = null;
            // This buffer is half the size of the one in GetCookieString: 256 * 512 gives 131,072
            // characters.
            uint datasize = 256 * 512;
            StringBuilder cookieData = new StringBuilder(Convert.ToInt32(datasize));
            if (!InternetGetCookieEx(uri.ToString(), null, cookieData, ref datasize, INTERNET_COOKIE_HTTPONLY, IntPtr.Zero))
            {
                if (datasize < 0)
                    return null;
                cookieData = new StringBuilder(Convert.ToInt32(datasize));
                if (!InternetGetCookieEx(uri.ToString(), null, cookieData, ref datasize, INTERNET_COOKIE_HTTPONLY, IntPtr.Zero))
                    return null;
            }
            // When no cookie text came back, the method returns null rather than an empty
            // container.
            if (cookieData.Length > 0)
            {
                cookies = new CookieContainer();
                // SetCookies parses a comma-separated list, so the semicolons between WinINet's
                // name=value pairs are turned into commas; for example "a=1; b=2" becomes "a=1,
                // b=2".
                cookies.SetCookies(uri, cookieData.ToString().Replace(';', ','));
            }
            return cookies;
        }
    }
}
