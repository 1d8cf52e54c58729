/*
 * Writes a DWORD value of 1, named after the add-in module, under the current user's
 * Resiliency\DoNotDisableAddinList key for the running host and Office version.
 */
namespace galvato.MicrosoftOfficeAddin.OfficeOutlook;

public static class SharedSettings
{
    public static void UpdateSettings(OfficeAddin officeAddin)
    {
        var hostVersion = officeAddin.AddinModule.HostMajorVersion;
        var hostName = OfficeAddinSystemInfo.HostName;
        var path =
            $@"Software\Microsoft\Office\{hostVersion}.0\{hostName}\Resiliency\DoNotDisableAddinList";

        RegistrySettings.SetValue(Microsoft.Win32.Registry.CurrentUser, path,
            "DocumentBuilderMicrosoftOfficeAddin.AddinModule", 1, Microsoft.Win32.RegistryValueKind.DWord);
    }
}
