/*
 * Defines the shapes entry of the library actions: a LibraryAction registered as
 * System.Library.Shapes with ContentType "Shapes". Its interfaces report the LibraryShapes action
 * type, the image key "LibraryShapes" and CanAcceptShape as the system action linked to its
 * enabled state.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn.Library
{
    [ExecuteOnly]
    public class LibraryShapesAction : LibraryAction, ISystemAction, IDefaultImage, IDefaultEnabledSystemAction
    {
        public LibraryShapesAction()
            : base("System.Library.Shapes")
        {
            // Only this string, the identifier and the linked action types separate this class
            // from the other library actions. It carries no SupportedHosts attribute, unlike the
            // layouts and slides variants.
            ContentType = "Shapes";
        }

        public SystemActionType ActionType
        {
            get
            {
                return SystemActionType.LibraryShapes;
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
                // Returns CanAcceptShape through IDefaultEnabledSystemAction, so the
                // shape-acceptance action is the one paired with enabling this button.
                return SystemActionType.CanAcceptShape;
            }
        }

        public string DefaultImage
        {
            get
            {
                return "LibraryShapes";
            }
        }

        protected override ActionRequirement GetRequirements()
        {
            return ActionRequirement.ActiveDocument;
        }
    }
}
