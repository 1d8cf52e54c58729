/*
 * Defines the slides entry of the library actions: a LibraryAction registered as
 * System.Library.Slides with ContentType "Slides". It reports the LibrarySlides action type, the
 * image key "LibrarySlides" and CanAcceptSlide as its default enabled-state action.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn.Library
{
    /// <summary>
    /// ExecuteOnly is combined with SupportedHosts listing only PowerPoint, the same pair the
    /// layouts variant carries. The other library actions in this group have no host attribute.
    /// </summary>
    [ExecuteOnly]
    [SupportedHosts(PowerPoint = true)]
    public class LibrarySlidesAction : LibraryAction, ISystemAction, IDefaultImage, IDefaultEnabledSystemAction
    {
        public LibrarySlidesAction()
            : base("System.Library.Slides")
        {
            ContentType = "Slides";
        }

        public SystemActionType ActionType
        {
            get
            {
                return SystemActionType.LibrarySlides;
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
                // Returns CanAcceptSlide as the system action paired with this button's enabled
                // state.
                return SystemActionType.CanAcceptSlide;
            }
        }

        public string DefaultImage
        {
            get
            {
                return "LibrarySlides";
            }
        }

        protected override ActionRequirement GetRequirements()
        {
            return ActionRequirement.ActiveDocument;
        }
    }
}
