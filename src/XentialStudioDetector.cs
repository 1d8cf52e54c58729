using System;
using System.Linq;

namespace galvato.MicrosoftOfficeAddin
{
    /// <summary>
    /// Tells whether Xential Studio is active in the host: an add-in of that name registered to
    /// load at startup. The add-in stays inactive beside it.
    /// </summary>
    internal static class XentialStudioDetector
    {
        public static bool IsActive()
        {
            string addinsKey = string.Format(@"Software\Microsoft\Office\{0}\Addins", OfficeAddinSystemInfo.HostName);
            // Bit 1 of LoadBehavior means the add-in is loaded; no such add-in means not installed.
            return RegistrySettings.ListSubKeys(addinsKey)
                .Where(name => name.IndexOf("Xential", StringComparison.OrdinalIgnoreCase) >= 0)
                .Any(name => (RegistrySettings.GetIntValue(addinsKey + "\\" + name, "LoadBehavior", 0) & 1) != 0);
        }
    }
}
