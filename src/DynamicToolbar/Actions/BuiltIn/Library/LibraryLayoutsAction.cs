/*
 * Defines the layouts entry of the library actions: a LibraryAction registered as
 * System.Library.Layouts with ContentType "Layouts". It reports the LibraryLayouts action type,
 * the image key "LibraryLayouts" and CanAcceptLayout as its default enabled-state action.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn.Library
{
    /// <summary>
    /// Besides ExecuteOnly, this class carries SupportedHosts with only PowerPoint set. The same
    /// holds for the slides variant, while the charts, icons, images and shapes variants in this
    /// group carry no host attribute.
    /// </summary>
    [ExecuteOnly]
    [SupportedHosts(PowerPoint = true)]
    public class LibraryLayoutsAction : LibraryAction, ISystemAction, IDefaultImage, IDefaultEnabledSystemAction
    {
        public LibraryLayoutsAction()
            : base("System.Library.Layouts")
        {
            ContentType = "Layouts";
        }

        public SystemActionType ActionType
        {
            get
            {
                return SystemActionType.LibraryLayouts;
            }
        }
        public override ActionCacheLevel CacheLevel
        {
            get
            {
                return ActionCacheLevel.None;
            }
        }

        public SystemActionType DefaultEnabledSystemAction
        {
            get
            {
                // Returns CanAcceptLayout as the system action paired with this button's enabled
                // state.
                return SystemActionType.CanAcceptLayout;
            }
        }

        public string DefaultImage
        {
            get
            {
                return "LibraryLayouts";
            }
        }

        protected override ActionRequirement GetRequirements()
        {
            return ActionRequirement.ActiveDocument;
        }
    }
}
