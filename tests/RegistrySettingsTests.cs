/*
 * Writes values of several registry kinds under a fresh key and reads them back through
 * RegistrySettings. The tests check how each reader converts kinds, when it falls back on the
 * default and which hive wins. The key is unique to each test instance and is removed from both
 * hives afterwards.
 */
using System;
using Microsoft.Win32;
using Xunit;

namespace galvato.MicrosoftOfficeAddin.Tests
{
    public class RegistrySettingsTests : IDisposable
    {
        /// <summary>
        /// A new GUID in N format for each instance keeps a test's values apart from those of other
        /// tests and runs.
        /// </summary>
        private readonly string _key = @"Software\galvato\Tests\" + Guid.NewGuid().ToString("N");

        public void Dispose()
        {
            // With throwOnMissingSubKey false, a hive the test never wrote to is skipped without
            // an exception.
            Registry.CurrentUser.DeleteSubKeyTree(_key, false);
            Registry.LocalMachine.DeleteSubKeyTree(_key, false);
        }

        [Fact]
        public void BoolValuesAcceptWordsAndNumbersAndFallBackOnOtherKinds()
        {
            RegistrySettings.SetValue(Registry.CurrentUser, _key, "Word", "Ja", RegistryValueKind.String);
            RegistrySettings.SetValue(Registry.CurrentUser, _key, "Other", "maybe", RegistryValueKind.String);
            RegistrySettings.SetValue(Registry.CurrentUser, _key, "Number", 0);
            RegistrySettings.SetValue(Registry.CurrentUser, _key, "Flag", true);
            RegistrySettings.SetValue(Registry.CurrentUser, _key, "Binary", new byte[] { 1 }, RegistryValueKind.Binary);

            Assert.True(RegistrySettings.GetBoolValue(_key, "Word", false));
            // An unrecognised word reads as false, not as the default, while a binary value and a
            // missing name give the default.
            Assert.False(RegistrySettings.GetBoolValue(_key, "Other", true));
            Assert.False(RegistrySettings.GetBoolValue(_key, "Number", true));
            Assert.True(RegistrySettings.GetBoolValue(_key, "Flag", false));
            Assert.True(RegistrySettings.GetBoolValue(_key, "Binary", true));
            Assert.True(RegistrySettings.GetBoolValue(_key, "Missing", true));
        }

        [Fact]
        public void WideNumbersAndTextListsGiveTheirNumberOrTheDefault()
        {
            RegistrySettings.SetValue(Registry.CurrentUser, _key, "Wide", 7L, RegistryValueKind.QWord);
            RegistrySettings.SetValue(Registry.CurrentUser, _key, "Lines", new[] { "yes" }, RegistryValueKind.MultiString);

            // A 64-bit 7 reads as the number 7 and as true; a multi-string gives the default
            // string through either overload.
            Assert.Equal(7, RegistrySettings.GetIntValue(_key, "Wide", 0));
            Assert.True(RegistrySettings.GetBoolValue(_key, "Wide", false));
            Assert.Equal("none", RegistrySettings.GetStringValue(_key, "Lines", "none"));
            Assert.Equal("none", RegistrySettings.GetStringValue(Registry.CurrentUser, _key, "Lines", "none"));
            Assert.False(RegistrySettings.GetBoolValue(_key, "Lines", false));
        }

        [Fact]
        public void ValuesAreReadFromTheCurrentUserFirstThenTheLocalMachine()
        {
            RegistrySettings.SetValue(Registry.LocalMachine, _key, "Level", "Warning", RegistryValueKind.String);
            RegistrySettings.SetValue(Registry.LocalMachine, _key, "Timeout", 10);
            RegistrySettings.SetValue(Registry.CurrentUser, _key, "Timeout", 20);
            RegistrySettings.SetValue(Registry.CurrentUser, _key, "Path", "%HOME%", RegistryValueKind.ExpandString);

            // Timeout is in both hives: the default mode returns the current user's 20, and the
            // LocalMachine mode returns the 10.
            Assert.Equal(20, RegistrySettings.GetIntValue(_key, "Timeout", 0));
            Assert.Equal(10, RegistrySettings.GetIntValue(_key, "Timeout", 0, RegistryRetrieveMode.LocalMachine));
            Assert.Equal(Serilog.Events.LogEventLevel.Warning, RegistrySettings.GetEnumValue(_key, "Level", Serilog.Events.LogEventLevel.Information));
            // Level exists only under the local machine, so the CurrentUser mode gives the
            // default; read as an int, the text Warning gives the default 5.
            Assert.Equal(Serilog.Events.LogEventLevel.Information, RegistrySettings.GetEnumValue(_key, "Level", Serilog.Events.LogEventLevel.Information, RegistryRetrieveMode.CurrentUser));
            Assert.Equal(5, RegistrySettings.GetIntValue(_key, "Level", 5));
            // The expandable string is expanded by default and kept as %HOME% when expansion is
            // turned off.
            Assert.Equal(Environment.GetEnvironmentVariable("HOME"), RegistrySettings.GetStringValue(_key, "Path"));
            Assert.Equal("%HOME%", RegistrySettings.GetStringValue(_key, "Path", false, null, RegistryRetrieveMode.CurrentUser));
            Assert.True(RegistrySettings.HasValue(_key, "Timeout"));
            // Timeout is stored as a number, so asking for a string kind finds no value.
            Assert.False(RegistrySettings.HasValue(_key, "Timeout", RegistryRetrieveMode.CurrentUser, RegistryFlattenedValueKind.String));
        }
    }
}
