/*
 * Reports whether the active document has been saved. It is a system action whose result is cached
 * per run and which needs an active document.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;
using galvato.MicrosoftOfficeAddin.OfficeShared;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions
{
    public class IsDocumentSavedAction : HostAction, ISystemAction
    {
        public IsDocumentSavedAction()
            : base("System.IsDocumentSaved")
        {
        }

        public SystemActionType ActionType => SystemActionType.IsDocumentSaved;

        public override ActionCacheLevel CacheLevel => ActionCacheLevel.Run;

        protected override bool DoExecute(bool pressed)
        {
            // The cast gives null when the default dispatcher does not implement
            // IDocumentBasedDispatcher, and the action then reports false instead of throwing.
            var document = this.OfficeAddin.DefaultDispatcher as IDocumentBasedDispatcher;

            return document != null && document.IsActiveDocumentSaved();
        }

        protected override ActionRequirement GetRequirements()
        {
            return ActionRequirement.ActiveDocument;
        }
    }
}
