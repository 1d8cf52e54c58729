/*
 * Separates command entries from the signature-file list in the email configuration and applies
 * them; each command's value travels in the entry's Hash field. ProcessFromSettings first resets
 * UpdateSettings to true. It then handles three commands: it stores a delay timestamp in settings,
 * sets or removes a registry value, or clears UpdateSettings when the value is "0".
 * DelayUpdateSettings and GetUpdateSettingsTimerDueTime read the stored timestamp later, so they
 * reflect the last delay command that was processed.
 */
using System;
using System.Linq;
using System.Xml;
using Microsoft.Win32;

namespace galvato.MicrosoftOfficeAddin.OfficeOutlook;

internal static class OutlookCommands
{
    private const string CommandDelayUpdateSettingsUntil = "command:delayupdatesettingsuntil";

    private const string CommandDisableRoamingSignaturesTemporaryToggle =
        "command:disableroamingsignaturestemporarytoggle";

    private const string CommandUpdateSettings = "command:updatesettings";

    public static bool UpdateSettings { get; private set; }

    public static bool DelayUpdateSettings()
    {
        var value = GetDelayUpdateSettingsUntil();
        // False when no parseable timestamp is stored; the delay still holds at the stored instant
        // itself.
        return value is not null && DateTime.UtcNow <= value;
    }

    public static long GetUpdateSettingsTimerDueTime()
    {
        var value = GetDelayUpdateSettingsUntil();
        // Milliseconds until the stored time, or -1 when none parses; a time already past gives a
        // negative count, e.g. 5 s ago yields -5000.
        return value is null ? -1 : Convert.ToInt64((value.Value - DateTime.UtcNow).TotalMilliseconds);
    }

    public static DocumentBuilderApi.EmailSignatureFile[] ProcessFromSettings(
        DocumentBuilderApi.GetEmailConfigurationResult settings)
    {
        // Reset on every call, so the flag stays true unless this batch carries an updatesettings
        // command whose value is exactly "0".
        UpdateSettings = true;

        // The prefix match ignores case and the switch lowercases the name, so
        // "Command:UpdateSettings" matches its lowercase constant; prefixed names with no matching
        // case are only logged, yet still removed from the result.
        var outlookCommands = settings.SignatureFiles
            .Where(f => f.Filename.StartsWith("Command:", StringComparison.OrdinalIgnoreCase));

        foreach (var command in outlookCommands)
        {
            OfficeAddinLogger.Logger.Information("OutlookCommand '{Command}' with value '{Value}'", command.Filename,
                command.Hash);

            switch (command.Filename.ToLowerInvariant())
            {
                case CommandDelayUpdateSettingsUntil:
                    OfficeAddinSettings.SettingOutlookDelayUpdateSettingsUntil = command.Hash;
                    OfficeAddin.Instance.SetAutoRefreshConfig(true);
                    break;

                case CommandDisableRoamingSignaturesTemporaryToggle:
                    SetDisableRoamingSignaturesTemporaryToggle(command.Hash);
                    break;

                case CommandUpdateSettings:
                    UpdateSettings = command.Hash != "0";
                    break;
            }
        }

        // The deferred query is enumerated again here, and because Except is a set operation,
        // duplicate signature entries are collapsed as well.
        return settings.SignatureFiles.Except(outlookCommands).ToArray();
    }

    private static DateTime? ConvertTextToDateTime(string text)
    {
        if (!string.IsNullOrWhiteSpace(text))
            try
            {
                // Parses XML Schema date-time text and converts it to UTC; text that fails to
                // parse yields null instead of throwing.
                return XmlConvert.ToDateTime(text, XmlDateTimeSerializationMode.Utc);
            }
            catch
            {
                // ignored
            }

        return null;
    }

    private static DateTime? GetDelayUpdateSettingsUntil() =>
        ConvertTextToDateTime(OfficeAddinSettings.SettingOutlookDelayUpdateSettingsUntil);

    private static void SetDisableRoamingSignaturesTemporaryToggle(string value)
    {
        // The key includes the host's major version, e.g. version 16 gives "16.0".
        var path =
            $@"Software\Microsoft\Office\{OfficeAddin.Instance.AddinModule.HostMajorVersion}.0\Outlook\Setup";

        // "1" stores true and "0" stores false; any other value, including null, deletes the
        // registry value.
        if (value == "0" || value == "1")
            RegistrySettings.SetValue(Registry.CurrentUser, path, "DisableRoamingSignaturesTemporaryToggle",
                value == "1");
        else
            RegistrySettings.DeleteValue(Registry.CurrentUser, path, "DisableRoamingSignaturesTemporaryToggle");
    }
}
