/*
 * Toggles whether the list at the current Word position continues the previous list, by delegating
 * to WordDispatcher.ToggleContinuePreviousList. The action is execute-only, uncached and requires
 * an active document.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn.Word
{
    [ExecuteOnly]
    [SupportedHosts(Word = true)]
    public class WordToggleContinuePreviousListAction : HostAction, ISystemAction
    {
        public WordToggleContinuePreviousListAction()
            : base("System.Word.ToggleContinuePreviousList")
        {
        }

        public SystemActionType ActionType
        {
            get
            {
                return SystemActionType.WordToggleContinuePreviousList;
            }
        }
        public override ActionCacheLevel CacheLevel
        {
            get
            {
                return ActionCacheLevel.None;
            }
        }

        protected override bool DoExecute(bool pressed)
        {
            // The dispatcher's boolean is returned as is, and exceptions are not caught here.
            return OfficeAddin.WordDispatcher.ToggleContinuePreviousList();
        }

        protected override ActionRequirement GetRequirements()
        {
            return ActionRequirement.ActiveDocument;
        }
    }
}
