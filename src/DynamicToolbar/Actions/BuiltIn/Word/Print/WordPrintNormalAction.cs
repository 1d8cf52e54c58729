/*
 * Runs the Normal variant of the Word print handling, requiring an active document. It passes
 * WordPrintAction.Normal to OfficeAddin.HandleWordPrintEvent and returns the negated result, the
 * same shape as the Event, Prepare and Quick print actions.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn.Word.Print
{
    [ExecuteOnly]
    [SupportedHosts(Word = true)]
    public class WordPrintNormalAction : HostAction, ISystemAction
    {
        public WordPrintNormalAction()
            : base("System.Word.Print.Normal")
        {
        }

        public SystemActionType ActionType
        {
            get
            {
                return SystemActionType.WordPrintNormal;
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
        /// The negation means a false from HandleWordPrintEvent becomes a true result here, and the
        /// reverse.
        /// </summary>
        protected override bool DoExecute(bool pressed)
        {
            return !OfficeAddin.HandleWordPrintEvent(WordPrintAction.Normal);
        }

        protected override ActionRequirement GetRequirements()
        {
            return ActionRequirement.ActiveDocument;
        }
    }
}
