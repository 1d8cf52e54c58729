/*
 * Reports whether the active Word document has indexes by asking WordDispatcher.HasIndexes. Its
 * result is cached at the Run level, the only non-None cache level in this group.
 * WordUpdateIndexesAction names this action for its enabled state.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn.Word
{
    [SupportedHosts(Word = true)]
    public class WordHasIndexesAction : HostAction, ISystemAction
    {
        public WordHasIndexesAction()
            : base("System.Word.HasIndexes")
        {
        }

        public SystemActionType ActionType
        {
            get
            {
                return SystemActionType.WordHasIndexes;
            }
        }
        public override ActionCacheLevel CacheLevel
        {
            get
            {
                // ActionCacheLevel.Run is used here, whereas the executing actions in this group
                // use None.
                return ActionCacheLevel.Run;
            }
        }

        protected override bool DoExecute(bool pressed)
        {
            try
            {
                return OfficeAddin.WordDispatcher.HasIndexes();
            }
            catch
            {
                // Any exception from the dispatcher is reported as true, so a failed check does
                // not mark the document as having no indexes.
                return true;
            }
        }

        protected override ActionRequirement GetRequirements()
        {
            return ActionRequirement.ActiveDocument;
        }
    }
}
