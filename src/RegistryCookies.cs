/*
 * Keeps string name/value pairs as registry values under a Cookies subkey of the client key in
 * HKEY_CURRENT_USER, and is visible to COM. Write and Remove create the key path if it is missing.
 * Read only opens the path and returns the default when it is absent. Also declares a class
 * holding a single Name property.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace galvato.MicrosoftOfficeAddin
{
    [ComVisible(true)]
    public class RegistryCookies
    {
        private const string Folder = "Cookies";
        public void Write(string name, string value)
        {
            RegistryKey key = Registry.CurrentUser.CreateSubKey(OfficeAddinSettings.ClientRegistryKey)
                .CreateSubKey(Folder);

            key.SetValue(name, value, RegistryValueKind.String);
            key.Dispose();
        }

        /// <summary>
        /// The Optional and DefaultParameterValue attributes let callers, including COM clients,
        /// leave out defaultValue.
        /// </summary>
        public string Read(string name, [Optional] [DefaultParameterValue("")] string defaultValue)
        {
            RegistryKey key = Registry.CurrentUser.OpenSubKey(OfficeAddinSettings.ClientRegistryKey)?.OpenSubKey(Folder);

            if(key == null)
            {
                return defaultValue;
            }

            // GetValue returns defaultValue for a missing name. A value that is not a string also
            // falls back to defaultValue through the as cast.
            string value = key.GetValue(name, defaultValue) as string ?? defaultValue;

            key.Dispose();

            return value;
        }

        public void Remove(string name)
        {
            RegistryKey key = Registry.CurrentUser.CreateSubKey(OfficeAddinSettings.ClientRegistryKey).CreateSubKey(Folder);

            if(key != null)
            {
                // Passing false makes deleting a name that does not exist a no-op rather than an
                // error.
                key.DeleteValue(name, false);
                key.Dispose();
            }
        }

    }

    public class Info2
    {
        public string Name { get; set; }
    }
}
