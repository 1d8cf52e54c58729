/*
 * Reads and writes the LastISO19005-1 flag as a boolean under the current user's Office
 * Common\FixedFormat registry key, whose path depends on the running host's major version.
 */
using AddinExpress.MSO;

namespace galvato.MicrosoftOfficeAddin.OfficeExcel
{
    public static class ExcelSettings
    {
        public static bool LastISO19005_1
        {
            // False is passed as the default value for the read.
            get => RegistrySettings.GetBoolValue(Microsoft.Win32.Registry.CurrentUser, GetCommonFixedFormatSubKey(), "LastISO19005-1", false);
            set => RegistrySettings.SetValue(Microsoft.Win32.Registry.CurrentUser, GetCommonFixedFormatSubKey(), "LastISO19005-1", value);
        }

        private static string GetCommonFixedFormatSubKey()
        {
            // For a host major version of 16 this yields
            // Software\Microsoft\Office\16.0\Common\FixedFormat.
            return $@"Software\Microsoft\Office\{ADXAddinModule.CurrentInstance.HostMajorVersion}.0\Common\FixedFormat";
        }
    }
}
