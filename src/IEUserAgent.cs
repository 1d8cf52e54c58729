using System;
using Microsoft.Win32;

namespace galvato.MicrosoftOfficeAddin
{
    /// <summary>
    /// The user agent the add-in's own web requests send, in the form Internet Explorer (the
    /// embedded browser of the add-in's pages) uses, so that the server sees one kind of client.
    /// </summary>
    public static class IEUserAgent
    {
        private static string _userAgent;

        /// <summary>
        /// Built once from this machine: the Internet Explorer version (left out when none is
        /// installed), the operating system and the .NET runtime, e.g.
        /// "Mozilla/4.0 (compatible; MSIE 11; Windows NT 10.0; .NET CLR 4.0.30319.42000)".
        /// </summary>
        public static string GetUserAgent()
        {
            if (_userAgent == null)
            {
                var browserVersion = (Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Internet Explorer", "svcVersion", null)
                    ?? Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Internet Explorer", "Version", null)) as string;
                var os = Environment.OSVersion;
                var system = string.Format(
                    "{0} {1}.{2}",
                    os.Platform == PlatformID.Win32NT ? "Windows NT" : os.Platform.ToString(),
                    os.Version.Major,
                    os.Version.Minor);
                _userAgent = string.Format(
                    "Mozilla/4.0 (compatible; {0}{1}; .NET CLR {2})",
                    string.IsNullOrEmpty(browserVersion) ? string.Empty : "MSIE " + browserVersion.Split('.')[0] + "; ",
                    system,
                    Environment.Version);
            }
            return _userAgent;
        }
    }
}
