/*
 * Gathers descriptions of the host Office application, the add-in build, the operating system and
 * the .NET runtime for diagnostic text. Several values are computed once and cached in static
 * fields, while the host name and major version are looked up on each read from the add-in
 * module's current instance. GetEnvironmentDetails collects these, together with user, culture and
 * server settings, into a name-to-value map. FormatException lays that map out as aligned lines
 * after an optional exception dump.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

namespace galvato.MicrosoftOfficeAddin
{
    public static class OfficeAddinSystemInfo
    {
        [DllImport("kernel32.dll")]
        private static extern uint GetSystemDefaultLCID();

        private static string _applicationVersion;
        private static int? _clientRevision;
        private static string _clientVersion;
        private static string _osVersion;

        public static string ApplicationVersion
        {
            get
            {
                if (string.IsNullOrWhiteSpace(_applicationVersion))
                {
                    _applicationVersion = string.Format("{0} {1}", GetHostName(false, true), GetHostVersionString());
                }
                return _applicationVersion;
            }
        }

        public static int ClientRevision
        {
            get
            {
                if (!_clientRevision.HasValue)
                {
                    // Takes the private, fourth part of the file version of the assembly that
                    // contains OfficeAddin.
                    FileVersionInfo info = FileVersionInfo.GetVersionInfo(typeof(OfficeAddin).Assembly.Location);
                    _clientRevision = info.FilePrivatePart;
                }
                return _clientRevision.Value;
            }
        }

        public static string ClientVersion
        {
            get
            {
                if (string.IsNullOrWhiteSpace(_clientVersion))
                {
                    _clientVersion = galvaTo.AssemblyFileInfo.GetVersion(typeof(OfficeAddin).Assembly);
                }
                return _clientVersion;
            }
        }

        /// <summary>
        /// Set from outside this class. GetHostCulture turns null into an empty string.
        /// </summary>
        public static CultureInfo HostCulture { get; set; }

        public static string HostName
        {
            get
            {
                // Returns null for any host other than the four listed, and GetHostName then
                // builds its text around an empty name.
                switch (AddinExpress.MSO.ADXAddinModule.CurrentInstance.HostType)
                {
                    case AddinExpress.MSO.ADXOfficeHostApp.ohaExcel:
                        return "Excel";

                    case AddinExpress.MSO.ADXOfficeHostApp.ohaOutlook:
                        return "Outlook";

                    case AddinExpress.MSO.ADXOfficeHostApp.ohaPowerPoint:
                        return "PowerPoint";

                    case AddinExpress.MSO.ADXOfficeHostApp.ohaWord:
                        return "Word";
                }
                return null;
            }
        }

        public static string HostVersion
        {
            get
            {
                // Maps the host's major version to a product year. Any other major, including 13,
                // gives an empty string.
                switch (AddinExpress.MSO.ADXAddinModule.CurrentInstance.HostMajorVersion)
                {
                    case 11:
                        return "2003";

                    case 12:
                        return "2007";

                    case 14:
                        return "2010";

                    case 15:
                        return "2013";

                    case 16:
                        return "2016";
                }
                return string.Empty;
            }
        }

        public static string OSVersion
        {
            get
            {
                if (string.IsNullOrWhiteSpace(_osVersion))
                {
                    _osVersion = GetOSVersionString();
                }
                return _osVersion;
            }
        }

        /// <summary>
        /// A null exception leaves only the Environment section. Each "key:" is padded to the
        /// longest key plus two: when "Thread UI Culture" (17 characters) is present and longest,
        /// every key is padded to 19 characters so the values line up.
        /// </summary>
        public static string FormatException(Exception ex)
        {
            StringBuilder str = new StringBuilder();
            if (ex != null)
            {
                str.AppendLine("Exception:");
                str.AppendLine(ex.ToString());
                str.AppendLine();
            }
            str.AppendLine("Environment:");

            Dictionary<string, string> systemInfo = GetEnvironmentDetails(true);
            int maxLength = systemInfo.Max(s => s.Key.Length) + 2;
            string sys = string.Join(Environment.NewLine, systemInfo.Select(a => (a.Key + ":").PadRight(maxLength) + a.Value));
            str.AppendLine(sys);
            return str.ToString();
        }

        public static string GetClientInformationalVersion(bool includeCommitHash)
        {
            // Falls back to ClientVersion when the assembly has no informational version
            // attribute. Without includeCommitHash, everything from the first '+' on is cut, so
            // "1.2.3+abc" becomes "1.2.3".
            string version = typeof(OfficeAddin).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion ?? ClientVersion;
            if (version.Contains('+') && (!includeCommitHash))
            {
                return version.Split('+')[0];
            }
            return version;
        }

        public static Dictionary<string, string> GetEnvironmentDetails(bool includeTimestamp)
        {
            // Entries whose value is null or blank are dropped. So Timestamp, in UTC, appears only
            // when requested, and Server is absent until OfficeAddinSettings has resolved the
            // default server.
            var info = new Dictionary<string, string>
            {
                { "Timestamp", includeTimestamp ? DateTime.UtcNow.ToString("yyyyMMdd HH:mm:ss") : null },
                { "UserName", Environment.UserName },
                { "DomainName", Environment.UserDomainName },
                { "Application", ApplicationVersion },
                { "Client Version", GetClientInformationalVersion(false) },
                { "Server", OfficeAddinSettings.SettingServerHostName },
                { "Subscription", OfficeAddinSettings.SubscriptionDisplayValue },
                { "Operating System", OSVersion },
                { ".NET Runtime", GetRuntimeVersion(true) },
                { "System Locale", new CultureInfo(unchecked((int)GetSystemDefaultLCID())).Name },
                { "Thread Culture", Thread.CurrentThread.CurrentCulture.Name },
                { "Thread UI Culture", Thread.CurrentThread.CurrentUICulture.Name }
            }.Where(k => !string.IsNullOrWhiteSpace(k.Value));

            return info.ToDictionary(item => item.Key, item => item.Value);
        }

        public static string GetHostCulture()
        {
            if (HostCulture == null)
            {
                return string.Empty;
            }
            return HostCulture.Name;
        }

        public static string GetHostName(bool includeMicrosoft, bool includeVersion)
        {
            // With both flags true, a Word 2016 host gives "Microsoft Word 2016".
            string hostName = HostName;
            if (includeMicrosoft)
            {
                hostName = "Microsoft " + hostName;
            }
            if (includeVersion)
            {
                hostName = hostName + " " + HostVersion;
            }
            return hostName;
        }

        public static string GetHostVersionString()
        {
            // Prefers the file version of the running executable and falls back to the add-in
            // library's host version if reading it throws.
            string version = string.Empty;
            try
            {
                version = FileVersionInfo.GetVersionInfo(Application.ExecutablePath).FileVersion;
            }
            catch
            {
                version = AddinExpress.MSO.ADXAddinModule.CurrentInstance.HostVersion;
            }
            string culture = GetHostCulture();
            // Any bitness other than 32-bit is reported as 64-bit. The culture is appended only
            // when HostCulture is set, e.g. "<version> (32-bit)" versus "<version> (32-bit,
            // de-DE)".
            string bitness = string.Format("{0}-bit", AddinExpress.MSO.ADXAddinModule.CurrentInstance.HostBitness == AddinExpress.MSO.ADXHostBitness.htb32 ? "32" : "64");
            culture = string.IsNullOrWhiteSpace(culture) ? bitness : string.Format("{0}, {1}", bitness, culture);
            return string.Format("{0} ({1})", version, culture);
        }

        public static string GetOSVersionString()
        {
            // The text is built only when CurrentBuild parses as a number: builds from 22000 up
            // are labelled Windows 11 and lower ones Windows 10, followed by edition, display
            // version, architecture, installed UI culture and build.UBR. Any exception or an
            // unparsable build falls back to Environment.OSVersion.VersionString.
            try
            {
                string build = RegistrySettings.GetStringValue(Registry.LocalMachine, "Software\\Microsoft\\Windows NT\\CurrentVersion", "CurrentBuild", string.Empty);
                if (int.TryParse(build, out var buildNumber))
                {
                    const int WIN11_BUILD = 22000;
                    string clrVersion = buildNumber >= WIN11_BUILD ? "Windows 11" : "Windows 10";
                    string arch = Environment.Is64BitOperatingSystem ? "64" : "32";
                    string displayVersion = RegistrySettings.GetStringValue(Registry.LocalMachine, "Software\\Microsoft\\Windows NT\\CurrentVersion", "DisplayVersion", string.Empty);
                    string edition = RegistrySettings.GetStringValue(Registry.LocalMachine, "Software\\Microsoft\\Windows NT\\CurrentVersion", "EditionID", string.Empty);
                    int ubr = RegistrySettings.GetIntValue(Registry.LocalMachine, "Software\\Microsoft\\Windows NT\\CurrentVersion", "UBR", 0);
                    return clrVersion + $" {edition} {displayVersion} ({arch}-bit, {CultureInfo.InstalledUICulture.Name}, build {build}.{ubr})";
                }
            }
            catch { }
            return Environment.OSVersion.VersionString;
        }

        public static string GetRuntimeVersion(bool pretty = false)
        {
            // A missing Release value reads as -1 and falls back to Environment.Version. Otherwise
            // pretty maps it to a framework version, and the plain form returns the raw number.
            int release = RegistrySettings.GetIntValue(Registry.LocalMachine, @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full\", "Release", -1);
            if (release == -1)
            {
                return Environment.Version.ToString();
            }
            if (pretty)
            {
                return GetRuntimeVersion(release);
            }
            return release.ToString();
        }

        private static string GetRuntimeVersion(int release)
        {
            // Thresholds are checked from the highest down, and the first one reached wins. For
            // example, 461814 fails 528040 but meets 461808, giving "4.7.2". Anything below 378389
            // comes back as its own number.
            if (release >= 528040)
            {
                return "4.8";
            }
            if (release >= 461808)
            {
                return "4.7.2";
            }
            if (release >= 461308)
            {
                return "4.7.1";
            }
            if (release >= 460798)
            {
                return "4.7";
            }
            if (release >= 394802)
            {
                return "4.6.2";
            }
            if (release >= 394254)
            {
                return "4.6.1";
            }
            if (release >= 393295)
            {
                return "4.6";
            }
            if (release >= 379893)
            {
                return "4.5.2";
            }
            if (release >= 378675)
            {
                return "4.5.1";
            }
            return release >= 378389 ? "4.5" : release.ToString();
        }
    }
}
