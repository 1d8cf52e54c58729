/*
 * Runs from Word's DocumentBeforeSave event. It requests a content-type property update followed
 * by a save, but only when Word is not autosaving and a Save As dialog is about to appear. The
 * event's id, name and SaveAsUI flag are read from the host event handler's stored state for the
 * current event.
 */
using System;

using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn.Word.Events
{
    [SupportedHosts(Word = true)]
    [ExecuteOnly]
    public class WordEventDocumentBeforeSaveUpdateContentTypePropertiesAction : HostAction, ISystemAction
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
            string eventId = OfficeAddin.DynamicToolbar.HostEventHandler.EventId;
            string eventName = OfficeAddin.DynamicToolbar.HostEventHandler.GetEventStateInfo<string>(eventId, "EventName");
            // Any other event name, compared without regard to case, makes the action return false
            // and do nothing.
            if (!eventName.Equals("DocumentBeforeSave", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            // Late-bound (dynamic) access to the Word document, so IsInAutosave is resolved at run
            // time.
            dynamic ad = OfficeAddin.WordApplication.ActiveDocument;
            bool saveAsUI = OfficeAddin.DynamicToolbar.HostEventHandler.GetEventStateInfo<bool>(eventId, "SaveAsUI");
            if (!ad.IsInAutosave)
            {
                // Autosaves and saves without the Save As UI pass through untouched.
                if (saveAsUI)
                {
                    // The two requests are sent in this order, so the properties are updated
                    // before the save is requested.
                    OfficeAddin.SendExecuteActionMessage(SystemActionType.UpdateContentTypeProperties);
                    OfficeAddin.SendExecuteActionMessage(SystemActionType.SaveDocument);
                }
            }

            // Returns true for a DocumentBeforeSave event even when no request was sent.
            return true;
        }

        protected override ActionRequirement GetRequirements()
        {
            return ActionRequirement.ActiveDocument;
        }
    }
}
