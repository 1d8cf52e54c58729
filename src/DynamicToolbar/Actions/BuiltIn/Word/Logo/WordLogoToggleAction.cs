/*
 * Toggles the Word logo by checking whether it is visible and then running either the hide or the
 * show system action. The button's pressed state is taken from WordLogoIsVisible and its
 * visibility from WordLogoIsAvailable, and an active document is required. The action reports no
 * caching, so every call reads the current visibility again.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn.Word.Logo
{
    [SupportedHosts(Word = true)]
    [ExecuteOnly]
    public class WordLogoToggleAction : HostAction, ISystemAction, IDefaultPressedSystemAction, IDefaultVisibleSystemAction, IDefaultImage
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
        /// The pressed argument is ignored. The decision comes from the logo's current visibility,
        /// so toggling works even when the button state is stale.
        /// </summary>
        protected override bool DoExecute(bool pressed)
        {
            // Returns the result of whichever action ran. If the logo is visible, the result is
            // WordLogoHide's; otherwise it is WordLogoShow's.
            return OfficeAddin.DynamicToolbar.ExecuteAction(SystemActionType.WordLogoIsVisible)
                       ? OfficeAddin.DynamicToolbar.ExecuteAction(SystemActionType.WordLogoHide)
                       : OfficeAddin.DynamicToolbar.ExecuteAction(SystemActionType.WordLogoShow);
        }

        protected override ActionRequirement GetRequirements()
        {
            return ActionRequirement.ActiveDocument;
        }
    }
}
