/*
 * Runs the Quick variant of the Word print handling, requiring an active document. It hands
 * WordPrintAction.Quick to OfficeAddin.HandleWordPrintEvent and returns the negated result, as the
 * Event, Normal and Prepare actions do.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn.Word.Print
{
    [ExecuteOnly]
    [SupportedHosts(Word = true)]
    public class WordPrintQuickAction : HostAction, ISystemAction
    {
        public WordPrintQuickAction()
            : base("System.Word.Print.Quick")
        {
        }

        public SystemActionType ActionType
        {
            get
            {
                return SystemActionType.WordPrintQuick;
            }
        }
        public override ActionCacheLevel CacheLevel
        {
            get
            {
                return ActionCacheLevel.None;
            }
        }

        /// <summary>
        /// Returns true exactly when HandleWordPrintEvent returns false.
        /// </summary>
        protected override bool DoExecute(bool pressed)
        {
            return !OfficeAddin.HandleWordPrintEvent(WordPrintAction.Quick);
        }

        protected override ActionRequirement GetRequirements()
        {
            return ActionRequirement.ActiveDocument;
        }
    }
}
