/*
 * Decides whether the add-in should draw in dark mode. It uses the add-in module's color scheme
 * and falls back to Office and Windows registry settings.
 */
using AddinExpress.MSO;
using Microsoft.Win32;

namespace galvato.MicrosoftOfficeAddin
{
    public class OfficeAddinThemeHelper
    {
        #region Constants

        private const int UIThemeBlack = 4;
        private const int UIThemeSystem = 6;

        #endregion Constants

        #region Methods

        public bool IsDarkModeActive()
        {
            OfficeColorScheme colorScheme = ADXAddinModule.CurrentInstance.OfficeColorScheme;
            if (colorScheme == OfficeColorScheme.Dark)
            {
                return true;
            }
            else if (colorScheme == OfficeColorScheme.Auto)
            {
                return IsSystemDarkModeActive();
            }
            // Default to Office 'UI Theme' setting when the 'OfficeColorScheme' is equal to 'OfficeDefault'
            else if (colorScheme == OfficeColorScheme.OfficeDefault)
            {
                // For example, host major version 16 reads Software\Microsoft\Office\16.0\Common.
                // A missing value defaults to 0, which matches neither constant and so means
                // light.
                string subKey = string.Format(@"Software\Microsoft\Office\{0}.0\Common", ADXAddinModule.CurrentInstance.HostMajorVersion);
                int uiTheme = RegistrySettings.GetIntValue(Registry.CurrentUser, subKey, "UI Theme", 0);
                if (uiTheme == UIThemeSystem)
                {
                    return IsSystemDarkModeActive();
                }

                return uiTheme == UIThemeBlack;
            }

            // Any other color scheme is treated as light.
            return false;
        }

        public bool IsSystemDarkModeActive()
        {
            string keyName = @"Software\Microsoft\Windows\CurrentVersion\Themes\Personalize";
            // Windows stores 0 here for a dark app theme. A missing value defaults to 1, so an
            // absent value means light.
            int value = RegistrySettings.GetIntValue(Registry.CurrentUser, keyName, "AppsUseLightTheme", 1);
            return value == 0;
        }

        #endregion Methods
    }
}
