/*
 * Makes sure the current user's PowerPoint Options registry key for the running Office version
 * holds 1 for the keep-source-formatting value used when inserting slides from a file. When the
 * value is not already 1, it writes the value and asks the add-in for a restart.
 */
using Microsoft.Win32;
using Serilog;

namespace galvato.MicrosoftOfficeAddin.OfficePowerPoint
{
    public static class PowerPointSettings
    {
        #region Constants

        private const string InsertSlideFromFileKeepSourceFormatting = "InsertSlideFromFileKeepSourceFormatting";

        #endregion

        #region Methods

        /// <param name="officeAddin">Office addin</param>
        public static void UpdateSettings(OfficeAddin officeAddin)
        {
            // With a host major version of 16, the key becomes
            // Software\Microsoft\Office\16.0\PowerPoint\Options.
            var keyName = string.Format(@"Software\Microsoft\Office\{0}.0\PowerPoint\Options", officeAddin.AddinModule.HostMajorVersion);
            var restartRequired = false;

            if (RegistrySettings.HasValue(Registry.CurrentUser, keyName, InsertSlideFromFileKeepSourceFormatting))
            {
                // Only a stored value of 1 sets the flag, which skips the write and the restart
                // below; a missing value, any other number or the -1 default all lead to the
                // write.
                restartRequired = RegistrySettings.GetIntValue(Registry.CurrentUser, keyName, InsertSlideFromFileKeepSourceFormatting, -1) == 1;
            }
            
            if (!restartRequired)
            {
                RegistrySettings.SetValue(Registry.CurrentUser
                    , keyName
                    , InsertSlideFromFileKeepSourceFormatting
                    , 1
                    , RegistryValueKind.DWord
                );

                // The restart is requested only on the path that has just written the value.
                officeAddin.SetRestartRequired(RestartReason.PowerPointEnvironmentOptions);
            }        
        }

        #endregion
    }
}
