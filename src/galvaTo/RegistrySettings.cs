#region Using Directives

using System;
using System.Collections.Generic;
using System.Security;
using Microsoft.Win32;

#endregion

// ReSharper disable CheckNamespace
namespace galvato
    // ReSharper restore CheckNamespace
{
    /// <summary>
    /// Registry settings wrapper
    /// </summary>
    public static class RegistrySettings
    {
        /// <summary>
        /// Silently does nothing when the subkey is missing; a missing value is ignored too because
        /// throwOnMissingValue is false.
        /// </summary>
        public static void DeleteValue(RegistryKey registryKey, string subKey, string name)
        {
            RegistryKey targetKey;

            if (TryOpenKey(registryKey, subKey, true, out targetKey))
            {
                targetKey.DeleteValue(name, false);
            }
        }

        /// <summary>
        /// Gets the byte[] (binary) value of the registry key specified
        /// </summary>
        /// <param name="subKey">Root key to use</param>
        /// <param name="name">Key name</param>
        /// <param name="defaultValue">Default setting in case it doesn't exist</param>
        /// <param name="registryRetrieveMode">How to merge current user/local machine settings</param>
        /// <returns>Returned value</returns>
        public static byte[] GetBinaryValue(string subKey, string name, byte[] defaultValue, RegistryRetrieveMode registryRetrieveMode)
        {
            RegistryValueKind valueKind;
            object value;

            // A value of another kind, e.g. a DWORD, is not converted and yields the default.
            return GetValue(subKey, name, true, out value, out valueKind, registryRetrieveMode) &&
                   IsValidValueKind(valueKind, RegistryFlattenedValueKind.Binary)
                       ? (byte[]) value
                       : defaultValue;
        }

        /// <summary>
        /// Gets the byte[] (binary) value of the registry key specified
        /// </summary>
        /// <param name="registryKey">Registry key to use</param>
        /// <param name="subKey">Root key to use</param>
        /// <param name="name">Key name</param>
        /// <param name="defaultValue">Default setting in case it doesn't exist</param>
        /// <returns>Returned value</returns>
        public static byte[] GetBinaryValue(RegistryKey registryKey, string subKey, string name, byte[] defaultValue)
       {
            RegistryValueKind valueKind;
            object value;

            return GetValue(registryKey, subKey, name, true, out value, out valueKind) &&
                   IsValidValueKind(valueKind, RegistryFlattenedValueKind.Binary)
                       ? (byte[]) value
                       : defaultValue;
        }

        /// <summary>
        /// Gets the bool value of the registry key specified
        /// </summary>
        /// <param name="subKey">Root key to use</param>
        /// <param name="name">Key name</param>
        /// <param name="defaultValue">Default setting in case it doesn't exist</param>
        /// <param name="registryRetrieveMode">How to merge current user/local machine settings</param>
        /// <returns>Returned value</returns>
        public static bool GetBoolValue(string subKey, string name, bool defaultValue, RegistryRetrieveMode registryRetrieveMode)
        {
            RegistryValueKind valueKind;
            object value;

            // Strings and integers are both accepted; see the private GetBoolValue for the
            // mapping.
            return GetValue(subKey, name, true, out value, out valueKind, registryRetrieveMode)
                       ? GetBoolValue(value, valueKind, defaultValue)
                       : defaultValue;
        }

        /// <summary>
        /// Gets the bool value of the registry key specified
        /// </summary>
        /// <param name="registryKey">Registry key to use</param>
        /// <param name="subKey">Root key to use</param>
        /// <param name="name">Key name</param>
        /// <param name="defaultValue">Default setting in case it doesn't exist</param>
        /// <returns>Returned value</returns>
        public static bool GetBoolValue(RegistryKey registryKey, string subKey, string name, bool defaultValue)
        {
            RegistryValueKind valueKind;
            object value;

            return GetValue(registryKey, subKey, name, true, out value, out valueKind)
                       ? GetBoolValue(value, valueKind, defaultValue)
                       : defaultValue;
        }

        /// <summary>
        /// Gets the value of an enum from the registry key specified
        /// </summary>
        /// <typeparam name="T">Enum type</typeparam>
        /// <param name="subKey">Root key to use</param>
        /// <param name="name">Key name</param>
        /// <param name="defaultValue">Default setting in case it doesn't exist</param>
        /// <param name="registryRetrieveMode">How to merge current user/local machine settings</param>
        /// <returns>Returned value</returns>
        public static T GetEnumValue<T>(string subKey, string name, T defaultValue, RegistryRetrieveMode registryRetrieveMode)
        {
            RegistryValueKind valueKind;
            object value;

            // Accepts an enum name, case-insensitive, or its numeric value; anything unparsable
            // yields the default.
            return GetValue(subKey, name, true, out value, out valueKind, registryRetrieveMode)
                       ? GetEnumValue(value, valueKind, defaultValue)
                       : defaultValue;
        }

        /// <summary>
        /// Gets the value of an enum from the registry key specified
        /// </summary>
        /// <typeparam name="T">Enum type</typeparam>
        /// <param name="registryKey">Registry key to use</param>
        /// <param name="subKey">Root key to use</param>
        /// <param name="name">Key name</param>
        /// <param name="defaultValue">Default setting in case it doesn't exist</param>
        /// <returns>Returned value</returns>
        public static T GetEnumValue<T>(RegistryKey registryKey, string subKey, string name, T defaultValue)
        {
            RegistryValueKind valueKind;
            object value;

            return GetValue(registryKey, subKey, name, true, out value, out valueKind)
                       ? GetEnumValue(value, valueKind, defaultValue)
                       : defaultValue;
        }

        /// <summary>
        /// Gets the int value of the registry key specified
        /// </summary>
        /// <param name="subKey">Root key to use</param>
        /// <param name="name">Key name</param>
        /// <param name="defaultValue">Default setting in case it doesn't exist</param>
        /// <param name="registryRetrieveMode">How to merge current user/local machine settings</param>
        /// <returns>Returned value</returns>
        public static int GetIntValue(string subKey, string name, int defaultValue, RegistryRetrieveMode registryRetrieveMode)
        {
            RegistryValueKind valueKind;
            object value;

            // A QWORD is boxed as a long; it is returned when it fits in an int, otherwise the
            // default is returned.
            return GetValue(subKey, name, true, out value, out valueKind, registryRetrieveMode) &&
                   IsValidValueKind(valueKind, RegistryFlattenedValueKind.Int)
                       ? ToIntValue(value, defaultValue)
                       : defaultValue;
        }

        /// <summary>
        /// Gets the int value of the registry key specified
        /// </summary>
        /// <param name="registryKey">Registry key to use</param>
        /// <param name="subKey">Root key to use</param>
        /// <param name="name">Key name</param>
        /// <param name="defaultValue">Default setting in case it doesn't exist</param>
        /// <returns>Returned value</returns>
        public static int GetIntValue(RegistryKey registryKey, string subKey, string name, int defaultValue)
        {
            RegistryValueKind valueKind;
            object value;

            return GetValue(registryKey, subKey, name, true, out value, out valueKind) &&
                   IsValidValueKind(valueKind, RegistryFlattenedValueKind.Int)
                       ? ToIntValue(value, defaultValue)
                       : defaultValue;
        }

        /// <summary>
        /// Gets the string value of the registry key specified
        /// </summary>
        /// <param name="subKey">Root key to use</param>
        /// <param name="name">Key name</param>
        /// <param name="defaultValue">Default setting in case it doesn't exist</param>
        /// <param name="registryRetrieveMode">How to merge current user/local machine settings</param>
        /// <returns>Returned value</returns>
        public static string GetStringValue(string subKey, string name, string defaultValue, RegistryRetrieveMode registryRetrieveMode)
        {
            return GetStringValue(subKey, name, true, defaultValue, registryRetrieveMode);
        }

        /// <summary>
        /// Gets the expanded string value of the registry key specified
        /// </summary>
        /// <param name="subKey">Root key to use</param>
        /// <param name="name">Key name</param>
        /// <param name="expand">Whether to expand non-literal keys or not</param>
        /// <param name="defaultValue">Default setting in case it doesn't exist</param>
        /// <param name="registryRetrieveMode">How to merge current user/local machine settings</param>
        /// <returns>Returned value</returns>
        public static string GetStringValue(string subKey, string name, bool expand, string defaultValue, RegistryRetrieveMode registryRetrieveMode)
        {
            // Only this overload catches SecurityException; the others let it propagate.
            try
            {
                RegistryValueKind valueKind;
                object value;

                // A MultiString passes the kind check but is a string array, so it yields the
                // default.
                return GetValue(subKey, name, expand, out value, out valueKind, registryRetrieveMode) &&
                       IsValidValueKind(valueKind, RegistryFlattenedValueKind.String)
                           ? (value as string ?? defaultValue)
                           : defaultValue;
            }
            catch (SecurityException)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Gets the string value of the registry key specified
        /// </summary>
        /// <param name="registryKey">Registry key to use</param>
        /// <param name="subKey">Root key to use</param>
        /// <param name="name">Key name</param>
        /// <param name="defaultValue">Default setting in case it doesn't exist</param>
        /// <returns>Returned value</returns>
        public static string GetStringValue(RegistryKey registryKey, string subKey, string name, string defaultValue)
        {
            return GetStringValue(registryKey, subKey, name, true, defaultValue);
        }

        /// <summary>
        /// Gets the string value of the registry key specified
        /// </summary>
        /// <param name="registryKey">Registry key to use</param>
        /// <param name="subKey">Root key to use</param>
        /// <param name="name">Key name</param>
        /// <param name="expand">Whether to expand non-literal keys or not</param>
        /// <param name="defaultValue">Default setting in case it doesn't exist</param>
        /// <returns>Returned value</returns>
        public static string GetStringValue(RegistryKey registryKey, string subKey, string name, bool expand, string defaultValue)
        {
            RegistryValueKind valueKind;
            object value;

            return GetValue(registryKey, subKey, name, expand, out value, out valueKind) &&
                   IsValidValueKind(valueKind, RegistryFlattenedValueKind.String)
                       ? (value as string ?? defaultValue)
                       : defaultValue;
        }

        /// <summary>
        /// Gets a registry value
        /// </summary>
        /// <param name="registryKey">Registry key to use</param>
        /// <param name="subKey">Key path</param>
        /// <param name="name">Value name</param>
        /// <param name="value">Returned value</param>
        /// <param name="valueKind">Returned value kind</param>
        /// <returns>True if retrieved, false if failed</returns>
        public static bool GetValue(RegistryKey registryKey, string subKey, string name, out object value, out RegistryValueKind valueKind)
        {
            return GetValue(registryKey, subKey, name, true, out value, out valueKind);
        }

        /// <summary>
        /// Gets a registry value
        /// </summary>
        /// <param name="registryKey">Registry key to use</param>
        /// <param name="subKey">Key path</param>
        /// <param name="name">Value name</param>
        /// <param name="expand">Expand non-literal strings or not</param>
        /// <param name="value">Returned value</param>
        /// <param name="valueKind">Returned value kind</param>
        /// <returns>True if retrieved, false if failed</returns>
        public static bool GetValue(RegistryKey registryKey, string subKey, string name, bool expand,
                                    out object value, out RegistryValueKind valueKind)
        {
            value = null;
            valueKind = RegistryValueKind.Unknown;

            if (registryKey == null)
            {
                return false;
            }

            // The opened subkey is never disposed; it stays open until finalized.
            registryKey = registryKey.OpenSubKey(subKey);

            if (registryKey == null)
            {
                return false;
            }

            // Passing 0 keeps the default expansion of environment variables in ExpandString
            // values.
            value = registryKey.GetValue(name, null, expand ? 0 : RegistryValueOptions.DoNotExpandEnvironmentNames);

            // A missing value and a missing key both report false, so callers cannot tell them
            // apart.
            if (value == null)
            {
                return false;
            }

            valueKind = registryKey.GetValueKind(name);

            return true;
        }

        /// <summary>
        /// Gets a registry value
        /// </summary>
        /// <param name="subKey">Key path</param>
        /// <param name="name">Value name</param>
        /// <param name="expand">Expand non-literal strings or not</param>
        /// <param name="value">Returned value</param>
        /// <param name="valueKind">Returned value kind</param>
        /// <returns>True if retrieved, false if failed</returns>
        public static bool GetValue(string subKey, string name, bool expand, out object value, out RegistryValueKind valueKind)
        {
            // Defaults to trying the current user first, then the local machine.
            return GetValue(subKey, name, expand, out value, out valueKind, RegistryRetrieveMode.CurrentUserToLocalMachine);
        }

            /// <summary>
        /// Gets a registry value
        /// </summary>
        /// <param name="subKey">Key path</param>
        /// <param name="name">Value name</param>
        /// <param name="expand">Expand non-literal strings or not</param>
        /// <param name="value">Returned value</param>
        /// <param name="valueKind">Returned value kind</param>
        /// <param name="registryRetrieveMode">How to merge current user/local machine settings</param>
        /// <returns>True if retrieved, false if failed</returns>
        public static bool GetValue(string subKey, string name, bool expand,
                                    out object value, out RegistryValueKind valueKind,
                                    RegistryRetrieveMode registryRetrieveMode)
        {
            // The first hive that has the value wins; the second is only read when the first lacks
            // it or is null for the mode.
            if (GetValue(GetRegistryKey(registryRetrieveMode, true), subKey, name, expand, out value, out valueKind))
            {
                return true;
            }

            return GetValue(GetRegistryKey(registryRetrieveMode, false), subKey, name, expand, out value, out valueKind);
        }

        /// <summary>
        /// Determines whether the specified key exists
        /// </summary>
        /// <param name="subKey">Key path</param>
        /// <param name="name">Value name</param>
        /// <param name="registryRetrieveMode">How to merge current user/local machine settings</param>
        /// <returns>
        ///   <c>true</c> if the specified key exists; otherwise, <c>false</c>.
        /// </returns>
        public static bool HasValue(string subKey, string name, RegistryRetrieveMode registryRetrieveMode)
        {
            object value;
            RegistryValueKind valueKind;

            return GetValue(subKey, name, true, out value, out valueKind, registryRetrieveMode);
        }

        /// <summary>
        /// Determines whether the specified key exists
        /// </summary>
        /// <param name="subKey">Key path</param>
        /// <param name="name">Value name</param>
        /// <param name="registryRetrieveMode">How to merge current user/local machine settings</param>
        /// <param name="requestedValueKind">Requested registy value kind</param>
        /// <returns>
        /// 	<c>true</c> if the specified key exists and is the correct value kind; otherwise, <c>false</c>.
        /// </returns>
        public static bool HasValue(string subKey, string name, RegistryRetrieveMode registryRetrieveMode, RegistryValueKind requestedValueKind)
        {
            object value;
            RegistryValueKind valueKind;

            // Compares the exact kind, so an ExpandString does not match a requested String.
            return GetValue(subKey, name, true, out value, out valueKind, registryRetrieveMode) &&
                valueKind == requestedValueKind;
        }

        /// <summary>
        /// Determines whether the specified key exists
        /// </summary>
        /// <param name="subKey">Key path</param>
        /// <param name="name">Value name</param>
        /// <param name="registryRetrieveMode">How to merge current user/local machine settings</param>
        /// <param name="requestedValueKind">Requested registry value kind, flattened to string/int/binary</param>
        /// <returns>
        /// 	<c>true</c> if the specified key exists and is the correct value kind; otherwise, <c>false</c>.
        /// </returns>
        public static bool HasValue(string subKey, string name, RegistryRetrieveMode registryRetrieveMode, RegistryFlattenedValueKind requestedValueKind)
        {
            object value;
            RegistryValueKind valueKind;

            return GetValue(subKey, name, true, out value, out valueKind, registryRetrieveMode) &&
                   IsValidValueKind(valueKind, requestedValueKind);
        }

        /// <summary>
        /// Determines whether the specified key exists
        /// </summary>
        /// <param name="registryKey">Registry key to use</param>
        /// <param name="subKey">Key path</param>
        /// <param name="name">Value name</param>
        /// <returns>
        ///   <c>true</c> if the specified key exists; otherwise, <c>false</c>.
        /// </returns>
        public static bool HasValue(RegistryKey registryKey, string subKey, string name)
        {
            return GetValue(registryKey, subKey, name, out _, out _);
        }

        /// <summary>
        /// Determines whether the specified key exists
        /// </summary>
        /// <param name="registryKey">Registry key to use</param>
        /// <param name="subKey">Key path</param>
        /// <param name="name">Value name</param>
        /// <param name="requestedValueKind">Requested value kind</param>
        /// <returns>
        /// 	<c>true</c> if the specified key exists and is the correct value kind; otherwise, <c>false</c>.
        /// </returns>
        public static bool HasValue(RegistryKey registryKey, string subKey, string name, RegistryValueKind requestedValueKind)
        {
            RegistryValueKind valueKind;

            return GetValue(registryKey, subKey, name, out _, out valueKind) &&
                   valueKind == requestedValueKind;
        }

        /// <summary>
        /// Determines whether the specified key exists
        /// </summary>
        /// <param name="registryKey">Registry key to use</param>
        /// <param name="subKey">Key path</param>
        /// <param name="name">Value name</param>
        /// <param name="requestedValueKind">Requested value kind, flattened to string/int/binary</param>
        /// <returns>
        /// 	<c>true</c> if the specified key exists and is the correct value kind; otherwise, <c>false</c>.
        /// </returns>
        public static bool HasValue(RegistryKey registryKey, string subKey, string name, RegistryFlattenedValueKind requestedValueKind)
        {
            RegistryValueKind valueKind;

            return GetValue(registryKey, subKey, name, out _, out valueKind) &&
                   IsValidValueKind(valueKind, requestedValueKind);
        }

        /// <summary>
        /// The overloads without a retrieve mode read the current user first, then the local
        /// machine, as GetValue does.
        /// </summary>
        public static bool GetBoolValue(string subKey, string name, bool defaultValue)
        {
            return GetBoolValue(subKey, name, defaultValue, RegistryRetrieveMode.CurrentUserToLocalMachine);
        }

        public static T GetEnumValue<T>(string subKey, string name, T defaultValue)
        {
            return GetEnumValue(subKey, name, defaultValue, RegistryRetrieveMode.CurrentUserToLocalMachine);
        }

        public static int GetIntValue(string subKey, string name, int defaultValue)
        {
            return GetIntValue(subKey, name, defaultValue, RegistryRetrieveMode.CurrentUserToLocalMachine);
        }

        public static string GetStringValue(string subKey, string name, string defaultValue = null)
        {
            return GetStringValue(subKey, name, defaultValue, RegistryRetrieveMode.CurrentUserToLocalMachine);
        }

        public static bool HasValue(string subKey, string name)
        {
            return HasValue(subKey, name, RegistryRetrieveMode.CurrentUserToLocalMachine);
        }

        /// <summary>
        /// Determines whether value kind is valid  (same or can be parsed as) for required value kind
        /// </summary>
        /// <param name="registryValueKind">value kind to test</param>
        /// <param name="registryFlattenedValueKind">value kind to test against</param>
        /// <returns>
        ///   <c>true</c> if it is a valid value kind; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsValidValueKind(RegistryValueKind registryValueKind, RegistryFlattenedValueKind registryFlattenedValueKind)
        {
            // Maps raw kinds onto three groups; kinds such as None or Unknown match nothing.
            switch (registryValueKind)
            {
                case RegistryValueKind.Binary:
                    return registryFlattenedValueKind == RegistryFlattenedValueKind.Binary;
                case RegistryValueKind.DWord:
                case RegistryValueKind.QWord:
                    return registryFlattenedValueKind == RegistryFlattenedValueKind.Int;
                case RegistryValueKind.ExpandString:
                case RegistryValueKind.MultiString:
                case RegistryValueKind.String:
                    return registryFlattenedValueKind == RegistryFlattenedValueKind.String;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Lists sub keys
        /// </summary>
        /// <param name="key">Key path</param>
        /// <returns>Sub key names of current user and local machine</returns>
        public static IEnumerable<string> ListSubKeys(string key)
        {
            // Current user names come first; local machine names are appended only when not
            // already listed, with a case-sensitive comparison.
            List<string> result = new List<string>();

            var currentUser = Registry.CurrentUser.OpenSubKey(key);
            var localMachine = Registry.LocalMachine.OpenSubKey(key);

            if (currentUser != null)
            {
                result.AddRange(currentUser.GetSubKeyNames());
            }

            if (localMachine != null)
            {
                foreach (var subKeyName in localMachine.GetSubKeyNames())
                {
                    if (!result.Contains(subKeyName))
                    {
                        result.Add(subKeyName);
                    }
                }
            }

            // Returned read-only so callers cannot change the merged list.
            return result.AsReadOnly();
        }

        /// <summary>
        /// Sets a value
        /// </summary>
        /// <param name="registryKey">Registry key to use</param>
        /// <param name="subKey">Sub key to use</param>
        /// <param name="name">Value name</param>
        /// <param name="value">Value data</param>
        /// <param name="registryValueKind">Value type</param>
        /// <returns>True if successfull, false if not</returns>
        public static bool SetValue(RegistryKey registryKey, string subKey, string name, object value, RegistryValueKind registryValueKind)
        {
            // Every failure, including the null key and access denied, is turned into false.
            try
            {
                if (registryKey == null)
                {
                    throw new ArgumentNullException("registryKey");
                }

                // Opens for writing when the key exists, otherwise creates it.
                var key = registryKey.OpenSubKey(subKey, true) ?? registryKey.CreateSubKey(subKey);

                key.SetValue(name, value, registryValueKind);
                key.Close();

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Sets a value
        /// </summary>
        /// <param name="registryKey">Registry key to use</param>
        /// <param name="subKey">Sub key to use</param>
        /// <param name="name">Value name</param>
        /// <param name="value">Value data</param>
        /// <returns>True if successfull, false if not</returns>
        public static bool SetValue(RegistryKey registryKey, string subKey, string name, bool value)
        {
            // A bool is stored as a DWORD of 1 or 0, which GetBoolValue reads back as non-zero
            // true.
            return SetValue(registryKey, subKey, name, value ? 1 : 0);
        }

        /// <summary>
        /// Sets a value
        /// </summary>
        /// <param name="registryKey">Registry key to use</param>
        /// <param name="subKey">Sub key to use</param>
        /// <param name="name">Value name</param>
        /// <param name="value">Value data</param>
        /// <returns>True if successfull, false if not</returns>
        public static bool SetValue(RegistryKey registryKey, string subKey, string name, int value)
        {
            return SetValue(registryKey, subKey, name, value, RegistryValueKind.DWord);
        }

        /// <summary>
        /// Tries to open a key
        /// </summary>
        /// <param name="registryKey">Registry root key to use</param>
        /// <param name="subKey">Registry subkey to use</param>
        /// <param name="writable">Whether to open the key writable or not</param>
        /// <param name="targetKey">Resulted opened key or null if failure</param>
        /// <returns>True if succeeded as result is in "targetKey" parameter, false if it didn't succeed</returns>
        public static bool TryOpenKey(RegistryKey registryKey, string subKey, bool writable, out RegistryKey targetKey)
        {
            targetKey = null;

            if (registryKey == null)
            {
                // Unlike GetValue, a null root key here throws instead of returning false.
                throw new ArgumentNullException("registryKey");
            }

            targetKey = registryKey.OpenSubKey(subKey, writable);

            return targetKey != null;
        }

        private static bool GetBoolValue(object value, RegistryValueKind valueKind, bool defaultValue)
        {
            if (IsValidValueKind(valueKind, RegistryFlattenedValueKind.String))
            {
                // Matching is case-insensitive against a fixed word list; any other string,
                // including a failed match, means false rather than the default.
                return value is string
                    ? IsMatchingString((string) value, "yes", "on", "true", "enabled", "1", "ja", "oui", "si", "sí")
                    : defaultValue;
            }

            // A QWORD passes the kind check and is boxed as a long, so it is converted as a long.
            return IsValidValueKind(valueKind, RegistryFlattenedValueKind.Int) ? Convert.ToInt64(value) != 0 : defaultValue;
        }

        private static int ToIntValue(object value, int defaultValue)
        {
            long longValue = Convert.ToInt64(value);

            return longValue >= int.MinValue && longValue <= int.MaxValue ? (int) longValue : defaultValue;
        }

        private static T GetEnumValue<T>(object value, RegistryValueKind valueKind, T defaultValue)
        {
            // Thrown outside the try so a non-enum type is reported and not masked by the default.
            if (!typeof (T).IsEnum)
            {
                throw new Exception("Type is not an enum");
            }

            try
            {
                if (IsValidValueKind(valueKind, RegistryFlattenedValueKind.String))
                {
                    // Enum.Parse also accepts numeric strings and comma-separated flag names.
                    return (T) Enum.Parse(typeof (T), (string) value, true);
                }

                return IsValidValueKind(valueKind, RegistryFlattenedValueKind.Int)
                    ? (T) Enum.ToObject(typeof (T), value)
                    : defaultValue;
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Returns null for the second attempt in single-hive modes, which GetValue treats as not
        /// found.
        /// </summary>
        private static RegistryKey GetRegistryKey(RegistryRetrieveMode registryRetrieveMode, bool firstAttempt)
        {
            switch (registryRetrieveMode)
            {
                case RegistryRetrieveMode.CurrentUser:
                    return firstAttempt ? Registry.CurrentUser : null;

                case RegistryRetrieveMode.CurrentUserToLocalMachine:
                    return firstAttempt ? Registry.CurrentUser : Registry.LocalMachine;

                case RegistryRetrieveMode.LocalMachine:
                    return firstAttempt ? Registry.LocalMachine : null;

                case RegistryRetrieveMode.LocalMachineToCurrentUser:
                    return firstAttempt ? Registry.LocalMachine : Registry.CurrentUser;

                default:
                    return null;
            }
        }

        private static bool IsMatchingString(string value, params string[] possibleValues)
        {
            foreach (string possibleValue in possibleValues)
            {
                // The comparison ignores case and uses the current culture.
                if (string.Compare(value, possibleValue, true) == 0)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
