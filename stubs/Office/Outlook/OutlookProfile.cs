// Stand-in for Microsoft Outlook's interop library (Microsoft.Office.Interop.Outlook): Outlook's settings in the registry (its folders, the mail profile) and the signatures it adds to new mails.
using Microsoft.Win32;
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>
    /// Outlook's settings under the user's Office key: the signature folder's name (under the
    /// roaming application data's "microsoft" folder, or a full path) and the mail profile
    /// "Outlook" with one account, whose values name the signature of new mails and the one of
    /// replies and forwards (a string, or UTF-16 bytes ending in a zero).
    /// </summary>
    internal static class OutlookProfile
    {
        private const string OfficeKey = @"HKEY_CURRENT_USER\Software\Microsoft\Office\16.0\";
        private const string AccountKey = OfficeKey + @"Outlook\Profiles\Outlook\9375CFF0413111d3B88A00104B2A6676\00000001";

        /// <summary>
        /// Writes what Outlook sets up when it first starts, keeping the values that are there.
        /// </summary>
        internal static void Prepare(Account account)
        {
            SetDefault(OfficeKey + @"Common\General", "Signatures", "Signatures");
            SetDefault(OfficeKey + "Outlook", "DefaultProfile", "Outlook");
            SetDefault(AccountKey, "Display Name", account.DisplayName);
        }

        /// <summary>
        /// The body of the signature for a new mail, or for a reply or forward: the HTML file of
        /// that name in the signature folder. Null when none is set or its file is missing.
        /// </summary>
        internal static string GetSignature(bool reply)
        {
            object value = Registry.GetValue(AccountKey, reply ? "Reply-Forward Signature" : "New Signature", null);
            string name = value is byte[] bytes ? Encoding.Unicode.GetString(bytes).TrimEnd('\0') : value as string;
            string folder = Registry.GetValue(OfficeKey + @"Common\General", "Signatures", null) as string;
            string file = string.IsNullOrEmpty(name) || folder == null
                ? null
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "microsoft", folder, name + ".htm");

            if (file == null || !File.Exists(file))
            {
                return null;
            }

            string html = File.ReadAllText(file);
            Match body = Regex.Match(html, "<body[^>]*>(.*)</body>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            return body.Success ? body.Groups[1].Value : html;
        }

        private static void SetDefault(string key, string name, string value)
        {
            if (Registry.GetValue(key, name, null) == null)
            {
                Registry.SetValue(key, name, value);
            }
        }
    }
}
