/*
 * Toggles the Word logo by asking the dynamic toolbar whether the logo is visible and then running
 * the hide or show system action. Its pressed state defaults to WordLogoIsVisible and its
 * visibility to WordLogoIsAvailable, and it requires an active document.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.System.Word.Logo
{
    [ExecuteOnly]
    [SupportedHosts(Word = true)]
    public class WordLogoToggleAction : HostAction, ISystemAction, IAction, IDefaultPressedSystemAction,
        IDefaultVisibleSystemAction, IDefaultImage
    {
        public WordLogoToggleAction()
            : base("System.Word.Logo.Toggle")
        {
        }

        public SystemActionType ActionType
        {
            get { return SystemActionType.WordLogoToggle; }
        }

        public override ActionCacheLevel CacheLevel
        {
            get { return ActionCacheLevel.None; }
        }

        public string DefaultImage
        {
            get { return "ToggleLogo"; }
        }

        public SystemActionType DefaultPressedSystemAction
        {
            get { return SystemActionType.WordLogoIsVisible; }
        }

        public SystemActionType DefaultVisibleSystemAction
        {
            get { return SystemActionType.WordLogoIsAvailable; }
        }

        /// <summary>
        /// The check and the chosen action are separate ExecuteAction calls. The return value is
        /// whatever WordLogoHide or WordLogoShow returns, and the pressed argument is not used.
        /// Example: IsVisible true runs Hide, IsVisible false runs Show.
        /// </summary>
        protected override bool DoExecute(bool pressed)
        {
            return OfficeAddin.DynamicToolbar.ExecuteAction(SystemActionType.WordLogoIsVisible, true)
                ? OfficeAddin.DynamicToolbar.ExecuteAction(SystemActionType.WordLogoHide, true)
                : OfficeAddin.DynamicToolbar.ExecuteAction(SystemActionType.WordLogoShow, true);
        }

        protected override ActionRequirement GetRequirements()
        {
            return ActionRequirement.ActiveDocument;
        }
    }
}
