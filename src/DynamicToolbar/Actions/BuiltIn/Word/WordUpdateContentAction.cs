/*
 * Triggers Word content updating by asking OfficeAddin.ExecuteBuiltInAction to run
 * BuiltInActionType.WordUpdateContent. The action is execute-only, uncached, limited to Word and
 * requires an active document.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn.Word
{
    [ExecuteOnly]
    [SupportedHosts(Word = true)]
    public class WordUpdateContentAction : HostAction, ISystemAction
    {
        public WordUpdateContentAction()
            : base("System.Word.UpdateContent")
        {
        }

        public SystemActionType ActionType
        {
            get
            {
                return SystemActionType.WordUpdateContent;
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
            // This delegates to the built-in action path rather than a dispatcher method, and
            // returns that call's result directly.
            return OfficeAddin.ExecuteBuiltInAction(BuiltInActionType.WordUpdateContent);
        }

        protected override ActionRequirement GetRequirements()
        {
            return ActionRequirement.ActiveDocument;
        }
    }
}
