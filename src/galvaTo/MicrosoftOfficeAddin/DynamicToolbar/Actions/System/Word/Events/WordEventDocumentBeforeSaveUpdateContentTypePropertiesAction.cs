/*
 * Handles a Word DocumentBeforeSave event by asking the add-in to update content type properties
 * and then save the document. DoExecute reads the current event id from the host event handler and
 * returns false for any other event. For a matching event it reads the active document's
 * IsInAutosave flag and the event's SaveAsUI state. Only a save that is not an autosave and that
 * shows the Save As UI sends the two execute-action messages.
 */
using System;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.System.Word.Events
{
    [ExecuteOnly]
    [SupportedHosts(Word = true)]
    public class WordEventDocumentBeforeSaveUpdateContentTypePropertiesAction : HostAction, ISystemAction, IAction
    {
        public WordEventDocumentBeforeSaveUpdateContentTypePropertiesAction()
            : base("System.Word.Event.DocumentBeforeSave.UpdateContentTypeProperties")
        {
        }

        public SystemActionType ActionType
        {
            get { return SystemActionType.WordEventDocumentBeforeSaveUpdateContentTypeProperties; }
        }

        public override ActionCacheLevel CacheLevel
        {
            get { return ActionCacheLevel.None; }
        }

        protected override bool DoExecute(bool pressed)
        {
            var eventId = OfficeAddin.DynamicToolbar.HostEventHandler.EventId;

            // The event name is compared case-insensitively, so "documentbeforesave" also passes.
            if (!OfficeAddin.DynamicToolbar.HostEventHandler.GetEventStateInfo<string>(eventId, "EventName")
                .Equals("DocumentBeforeSave", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            dynamic activeDocument = OfficeAddin.WordApplication.ActiveDocument;
            var saveAsUI = OfficeAddin.DynamicToolbar.HostEventHandler.GetEventStateInfo<bool>(eventId, "SaveAsUI");

            // The single & evaluates both sides, so IsInAutosave is always read. Example:
            // IsInAutosave false and SaveAsUI true sends both messages; IsInAutosave true sends
            // none, and the method still returns true.
            if (!(bool)activeDocument.IsInAutosave & saveAsUI)
            {
                // Properties are queued for update before the save message, so the save comes
                // after the update request.
                OfficeAddin.SendExecuteActionMessage(SystemActionType.UpdateContentTypeProperties, true);
                OfficeAddin.SendExecuteActionMessage(SystemActionType.SaveDocument, true);
            }

            return true;
        }

        protected override ActionRequirement GetRequirements()
        {
            return ActionRequirement.ActiveDocument;
        }
    }
}
