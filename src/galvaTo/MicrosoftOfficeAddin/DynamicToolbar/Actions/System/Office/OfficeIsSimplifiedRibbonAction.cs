/*
 * Reports whether the single-line ribbon preference is on by reading EnableSingleLineRibbon under
 * the Office 16.0 Preferences key of the current host, for the current user.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;
using Microsoft.Win32;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.System.Office
{
    public class OfficeIsSimplifiedRibbonAction : Action, ISystemAction, IAction
    {
        private readonly string _subKey;

        public OfficeIsSimplifiedRibbonAction()
            : base("System.Office.IsSimplifiedRibbon")
        {
            // The key path is fixed when the action is constructed, so with a host name of Word it
            // becomes Software\Microsoft\Office\16.0\Word\Preferences.
            _subKey = string.Concat("Software\\Microsoft\\Office\\16.0\\", OfficeAddinSystemInfo.HostName, "\\Preferences");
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
            // If the key or value is absent, false is passed as the default.
            return RegistrySettings.GetBoolValue(Registry.CurrentUser, _subKey, "EnableSingleLineRibbon", false);
        }
    }
}
