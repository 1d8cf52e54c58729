/*
 * Tells whether the host application has the single-line (simplified) ribbon turned on, read from
 * a per-user registry value under the host's Preferences key. The subkey is built once in the
 * constructor from the host name. A missing value reads as false.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;

using Microsoft.Win32;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn.Office
{
    public class OfficeIsSimplifiedRibbonAction : Action, ISystemAction
    {
        private readonly string _subKey;

        public OfficeIsSimplifiedRibbonAction()
            : base("System.Office.IsSimplifiedRibbon")
        {
            // The host name becomes part of the key path, so each Office host reads its own
            // Preferences subkey.
            _subKey = @"Software\Microsoft\Office\16.0\" + OfficeAddinSystemInfo.HostName + @"\Preferences";
        }

        public SystemActionType ActionType
        {
            get { return SystemActionType.OfficeIsSimplifiedRibbon; }
        }

        public override ActionCacheLevel CacheLevel
        {
            get { return ActionCacheLevel.Run; }
        }

        public override bool Execute(bool pressed)
        {
            // Reads under HKEY_CURRENT_USER only; the final argument makes a missing value count
            // as false.
            return RegistrySettings.GetBoolValue(Registry.CurrentUser, _subKey, "EnableSingleLineRibbon", false);
        }
    }
}
