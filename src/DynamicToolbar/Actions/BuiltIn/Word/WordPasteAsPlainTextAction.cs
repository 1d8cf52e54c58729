/*
 * Pastes into Word as plain text through WordDispatcher.PasteAsPlainText, requiring an active
 * document and passing on the dispatcher's result unchanged. It names IsEditableSelection as its
 * default enabled-state action, so its enabled state is tied to the selection being editable
 * rather than only to a document being open.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn.Word
{
    [ExecuteOnly]
    [SupportedHosts(Word = true)]
    public class WordPasteAsPlainTextAction : HostAction, ISystemAction, IDefaultEnabledSystemAction
    {
        public WordPasteAsPlainTextAction()
            : base("System.Word.PasteAsPlainText")
        {
        }

        public SystemActionType ActionType
        {
            get
            {
                return SystemActionType.WordPasteAsPlainText;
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
                // Returns IsEditableSelection through IDefaultEnabledSystemAction, the system
                // action paired with this button's enabled state.
                return SystemActionType.IsEditableSelection;
            }
        }

        protected override bool DoExecute(bool pressed)
        {
            // There is no try/catch here, so an exception from the dispatcher propagates to the
            // caller, unlike the index check.
            return OfficeAddin.WordDispatcher.PasteAsPlainText();
        }

        protected override ActionRequirement GetRequirements()
        {
            return ActionRequirement.ActiveDocument;
        }
    }
}
