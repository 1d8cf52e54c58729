/*
 * Runs a configured toolbar action whenever a chosen PowerPoint or Word event fires, and lets that
 * action read and change the event's data. RegisterEvent checks the action value with the toolbar
 * client, then subscribes a handler to the named host event; any action value that fails the check
 * is recorded as missing. Each firing goes through HandleEvent, which gives the event a fresh GUID
 * id and a key/value store, runs a before-step that copies event arguments into the store, and
 * runs the action. It then runs an after-step that copies values such as Cancel back into the
 * event arguments. The public Get/Set/Has methods work on that store, but only while its event is
 * running. _eventId and _raiseChildEvents are shared across nested firings, so an action that
 * triggers further subscribed events sees the innermost id.
 */
using AddinExpress.MSO;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar
{
    /// <summary>
    /// Each instance keeps its own running-event stack and missing-action list, so handlers
    /// registered through one instance never see state from another.
    /// </summary>
    [ComVisible(false)]
    public class DynamicToolbarHostEventHandler
    {
        #region Fields

        /// <summary>
        /// Validates action values and executes them; every subscribed handler runs its action
        /// through this client.
        /// </summary>
        private DynamicToolbarClient _dynamicToolbar;
        /// <summary>
        /// Id of the innermost event whose action is running, or null between events; HandleEvent
        /// saves and restores it around each run.
        /// </summary>
        private string _eventId;
        /// <summary>
        /// Keyed by the GUID string made per firing; an entry exists only from the start of
        /// HandleEvent's try block until its finally, so nested firings each get their own
        /// dictionary.
        /// </summary>
        private Dictionary<string, Dictionary<string, object>> _eventStateInfo = new Dictionary<string, Dictionary<string, object>>();
        /// <summary>
        /// Supplies the host flags and the PowerPoint/Word event sources that the handlers
        /// subscribe to.
        /// </summary>
        private OfficeAddin _officeAddin;
        /// <summary>
        /// Filled by RegisterEvent whenever validation fails; entries are never removed, and a
        /// value that fails twice appears twice.
        /// </summary>
        private List<string> _missingActions = new List<string>();
        /// <summary>
        /// Gate for re-entrant firings: when false, any HandleEvent call returns at once. It is
        /// false only while an action registered with raiseChildEvents false is running.
        /// </summary>
        private bool _raiseChildEvents = true;

        #endregion

        #region Constructor

        /// <summary>
        /// Both dependencies are required up front because RegisterEvent and every handler use them
        /// without further checks.
        /// </summary>
        public DynamicToolbarHostEventHandler(DynamicToolbarClient dynamicToolbar, OfficeAddin officeAddin)
        {
            if (dynamicToolbar == null) { throw new ArgumentNullException(nameof(dynamicToolbar)); }
            if (officeAddin == null) { throw new ArgumentNullException(nameof(officeAddin)); }

            _dynamicToolbar = dynamicToolbar;
            _officeAddin = officeAddin;
        }

        #endregion

        #region Properties

        /// <summary>
        /// An action should pass this value to the state methods; it is null when no handler is
        /// running, and it names the innermost event when handlers are nested.
        /// </summary>
        public string EventId => _eventId;

        #endregion

        #region Methods

        /// <summary>
        /// The `is T` test matches the boxed value's exact type and does no conversion. A missing
        /// value, null, or another type gives default(T): a stored string "true" read as bool gives
        /// false, and a boxed long 3 read as int gives 0. Unknown ids or keys still throw through
        /// the untyped overload.
        /// </summary>
        public T GetEventStateInfo<T>(string eventId, string key)
        {
            var result = GetEventStateInfo(eventId, key);
            if (result is T) { return (T)result; }
            return default(T);
        }

        /// <summary>
        /// Both lookups use the dictionary indexer, so an id whose event is not running, or a key
        /// never set, throws KeyNotFoundException instead of returning null.
        /// </summary>
        public object GetEventStateInfo(string eventId, string key)
        {
            return _eventStateInfo[eventId][key];
        }

        /// <summary>
        /// Returns a snapshot copy of the keys; it always includes "EventName", plus whatever the
        /// before-step and the action stored. Throws if the event is not running.
        /// </summary>
        public string[] GetEventStateInfoKeys(string eventId)
        {
            return _eventStateInfo[eventId].Keys.ToArray();
        }

        /// <summary>
        /// Hands back the list itself instead of a copy, so failures recorded by later
        /// RegisterEvent calls show up through a reference obtained earlier.
        /// </summary>
        public IEnumerable<string> GetMissingActions()
        {
            return _missingActions;
        }

        /// <summary>
        /// True only while that event's HandleEvent has not yet reached its finally block, so an
        /// action can test an id before using the other state methods.
        /// </summary>
        public bool HasEvent(string eventId)
        {
            return _eventStateInfo.ContainsKey(eventId);
        }

        /// <summary>
        /// Unlike HasEvent this does not guard the outer lookup: an id that is not running throws
        /// KeyNotFoundException instead of returning false.
        /// </summary>
        public bool HasEventStateInfo(string eventId, string key)
        {
            return _eventStateInfo[eventId].ContainsKey(key);
        }

        /// <summary>
        /// Each call subscribes a new handler with no de-duplication, so registering the same event
        /// and action twice runs the action twice per firing. The host flags are tested one by one,
        /// not as else-if, so every flag that is true gets its own registration.
        /// </summary>
        public void RegisterEvent(string eventName, string actionValue, bool raiseChildEvents)
        {
            IAction action;
            ActionModifier actionModifier;
            // Validation happens once, at registration; the action value is stored as text in the
            // handler and resolved again by ExecuteActionValue on each firing.
            if (_dynamicToolbar.IsValidActionValue(actionValue, out action, out actionModifier))
            {
                if (_officeAddin.IsExcel) { RegisterEventExcel(eventName, actionValue, raiseChildEvents); }
                if (_officeAddin.IsOutlook) { RegisterEventOutlook(eventName, actionValue, raiseChildEvents); }
                if (_officeAddin.IsPowerPoint) { RegisterEventPowerPoint(eventName, actionValue, raiseChildEvents); }
                if (_officeAddin.IsWord) { RegisterEventWord(eventName, actionValue, raiseChildEvents); }
            }
            else
            {
                // The out action may be set even when validation fails; its Id is then recorded,
                // otherwise the raw action value is.
                _missingActions.Add(action?.Id ?? actionValue);
            }
        }

        /// <summary>
        /// The indexer adds the key or overwrites it. The outer lookup throws if the event is not
        /// running, so values can only be stored during the before-step, the action, or the
        /// after-step.
        /// </summary>
        public void SetEventStateInfo(string eventId, string key, object value)
        {
            _eventStateInfo[eventId][key] = value;
        }

        /// <summary>
        /// Pairs are applied in order, so a repeated key keeps the last value; an empty array
        /// stores nothing but still requires nothing of the id.
        /// </summary>
        public void SetEventStateInfo(string eventId, params KeyValuePair<string, object>[] pairs)
        {
            foreach (var pair in pairs)
            {
                SetEventStateInfo(eventId, pair.Key, pair.Value);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Builds the pairs passed to the params overload when a before-step copies several event
        /// arguments at once.
        /// </summary>
        private KeyValuePair<string, object> CreateEventStateInfo(string key, object value)
        {
            return new KeyValuePair<string, object>(key, value);
        }

        /// <summary>
        /// eventId is an out parameter, and every caller passes the local captured by its own
        /// lambdas. Writes here are therefore seen at once by beforeAction and afterAction, which
        /// read the same variable.
        /// </summary>
        private void HandleEvent(
            string eventName,
            string actionValue,
            bool raiseChildEvents,
            out string eventId,
            Action beforeAction = null,
            Action afterAction = null)
        {
            eventId = null;
            // Holding Shift when the host event fires skips the action entirely; no state is
            // created and event arguments such as Cancel keep the host's values.
            if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift) { return; }
            // Set to false by an outer action registered with raiseChildEvents false, so events it
            // triggers are dropped here.
            if (!_raiseChildEvents) { return; }
            // From here until the finally, this registration's choice decides whether firings
            // nested inside its action run.
            _raiseChildEvents = raiseChildEvents;
            // Saved so that EventId points back to the enclosing event once this one ends.
            string outerEventId = _eventId;
            // A new GUID per firing keeps nested entries apart; with a fixed key, the Add below
            // would throw on re-entry.
            string id = Guid.NewGuid().ToString("D");
            try
            {
                // Must happen before beforeAction, which reads eventId through the shared captured
                // variable to store the event arguments.
                eventId = id;
                _eventId = id;
                // Add rather than the indexer: the id is fresh, so this creates the state, and
                // only its presence makes the Set/Get calls below valid.
                _eventStateInfo.Add(_eventId, new Dictionary<string, object>());
                // Stores the canonical casing of the name, not the casing the caller passed to
                // RegisterEvent.
                SetEventStateInfo(_eventId, "EventName", eventName);
                if (beforeAction != null)
                {
                    beforeAction();
                }
                // If the action causes another subscribed host event to fire while it runs,
                // HandleEvent is re-entered here with its own id and state. If the action throws,
                // afterAction is skipped and the event arguments stay as the host set them.
                _dynamicToolbar.ExecuteActionValue(actionValue, true);
                // A nested firing of the same registration shares this captured variable and may
                // have set it to its own id or to null. Example: DocumentBeforeSave registered
                // with raiseChildEvents false, whose action saves a document, re-enters, returns
                // at 129 and leaves eventId null. Without this line afterAction would read a null
                // id and throw.
                eventId = id;
                if (afterAction != null)
                {
                    // Runs while the state still exists, so values the action changed, such as
                    // "Cancel", can be copied back to the event arguments.
                    afterAction();
                }
            }
            finally
            {
                // Removes by the local id, so the entry for this firing goes even if the action
                // left other state behind.
                _eventStateInfo.Remove(id);
                // EventId returns to the enclosing event's id, or null when no bound action is running.
                _eventId = outerEventId;
                // Execution only gets past the check at 129 when the flag was true, so setting it
                // back to true restores the value it had before this call.
                _raiseChildEvents = true;
            }
        }

        private void RegisterEventExcel(string eventName, string actionValue, bool raiseChildEvents)
        {
        }

        private void RegisterEventOutlook(string eventName, string actionValue, bool raiseChildEvents)
        {
        }

        private void RegisterEventPowerPoint(string eventName, string actionValue, bool raiseChildEvents)
        {
            // One variable per RegisterEvent call, captured by the single lambda the matched case
            // subscribes and reused by every firing of that handler, nested ones included.
            string eventId = null;
            // Matching is case-insensitive; a null name throws NullReferenceException before
            // anything is subscribed.
            switch (eventName.ToLowerInvariant())
            {
                case "afternewpresentation":
                    // The typical pattern: the event's single argument is stored under one key,
                    // and with no after-step, changes the action makes to it are not copied back.
                    _officeAddin.PowerPointEventHandler.AfterNewPresentation += (s, e) => HandleEvent(
                        "AfterNewPresentation",
                        actionValue,
                        raiseChildEvents,
                        out eventId,
                        () => SetEventStateInfo(eventId, "Presentation", e));
                    break;
                case "afterpresentationopen":
                    _officeAddin.PowerPointEventHandler.AfterPresentationOpen += (s, e) => HandleEvent(
                        "AfterPresentationOpen",
                        actionValue,
                        raiseChildEvents,
                        out eventId,
                        () => SetEventStateInfo(eventId, "Presentation", e));
                    break;
                case "colorschemechanged":
                    _officeAddin.PowerPointEventHandler.ColorSchemeChanged += (s, e) => HandleEvent(
                        "ColorSchemeChanged",
                        actionValue,
                        raiseChildEvents,
                        out eventId,
                        () => SetEventStateInfo(eventId, "SlideRange", e));
                    break;
                case "newpresentation":
                    _officeAddin.PowerPointEventHandler.NewPresentation += (s, e) => HandleEvent(
                        "NewPresentation",
                        actionValue,
                        raiseChildEvents,
                        out eventId,
                        () => SetEventStateInfo(eventId, "Presentation", e));
                    break;
                case "presentationbeforeclose":
                    // Cancel round trip: the before-step stores the host's Cancel, and the
                    // after-step writes back whatever the action left under "Cancel". If the
                    // action stores true, e.Cancel becomes true; a non-bool value there makes it
                    // false.
                    _officeAddin.PowerPointEventHandler.PresentationBeforeClose += (s, e) => HandleEvent(
                        "PresentationBeforeClose",
                        actionValue,
                        raiseChildEvents,
                        out eventId,
                        () => SetEventStateInfo(eventId, CreateEventStateInfo("Cancel", e.Cancel), CreateEventStateInfo("Presentation", e.Presentation)),
                        () => e.Cancel = GetEventStateInfo<bool>(eventId, "Cancel"));
                    break;
                case "presentationbeforesave":
                    // The before-save arguments carry the presentation as HostObject, so it is
                    // stored under "Presentation" to match the other presentation events.
                    _officeAddin.PowerPointEventHandler.PresentationBeforeSave += (s, e) => HandleEvent(
                        "PresentationBeforeSave",
                        actionValue,
                        raiseChildEvents,
                        out eventId,
                        () => SetEventStateInfo(eventId, CreateEventStateInfo("Cancel", e.Cancel), CreateEventStateInfo("Presentation", e.HostObject)),
                        () => e.Cancel = GetEventStateInfo<bool>(eventId, "Cancel"));
                    break;
                case "presentationclose":
                    _officeAddin.PowerPointEventHandler.PresentationClose += (s, e) => HandleEvent(
                        "PresentationClose",
                        actionValue,
                        raiseChildEvents,
                        out eventId,
                        () => SetEventStateInfo(eventId, "Presentation", e));
                    break;
                case "presentationclosefinal":
                    _officeAddin.PowerPointEventHandler.PresentationCloseFinal += (s, e) => HandleEvent(
                        "PresentationCloseFinal",
                        actionValue,
                        raiseChildEvents,
                        out eventId,
                        () => SetEventStateInfo(eventId, "Presentation", e));
                    break;
                case "presentationnewslide":
                    _officeAddin.PowerPointEventHandler.PresentationNewSlide += (s, e) => HandleEvent(
                        "PresentationNewSlide",
                        actionValue,
                        raiseChildEvents,
                        out eventId,
                        () => SetEventStateInfo(eventId, "Slide", e));
                    break;
                case "presentationopen":
                    _officeAddin.PowerPointEventHandler.PresentationOpen += (s, e) => HandleEvent(
                        "PresentationOpen",
                        actionValue,
                        raiseChildEvents,
                        out eventId,
                        () => SetEventStateInfo(eventId, "Presentation", e));
                    break;
                case "presentationprint":
                    _officeAddin.PowerPointEventHandler.PresentationPrint += (s, e) => HandleEvent(
                        "PresentationPrint",
                        actionValue,
                        raiseChildEvents,
                        out eventId,
                        () => SetEventStateInfo(eventId, "Presentation", e));
                    break;
                case "presentationsave":
                    _officeAddin.PowerPointEventHandler.PresentationSave += (s, e) => HandleEvent(
                        "PresentationSave",
                        actionValue,
                        raiseChildEvents,
                        out eventId,
                        () => SetEventStateInfo(eventId, "Presentation", e));
                    break;
                case "presentationsync":
                    // Three-argument handler: the presentation and the sync event type are stored
                    // as two keys, and neither is written back.
                    _officeAddin.PowerPointEventHandler.PresentationSync += (s, e, p) => HandleEvent(
                        "PresentationSync",
                        actionValue,
                        raiseChildEvents,
                        out eventId,
                        () => SetEventStateInfo(eventId, CreateEventStateInfo("Presentation", e), CreateEventStateInfo("SyncEventType", p)));
                    break;
                case "protectedviewwindowactivate":
                    _officeAddin.PowerPointEventHandler.ProtectedViewWindowActivate += (s, e) => HandleEvent(
                        "ProtectedViewWindowActivate",
                        actionValue,
                        raiseChildEvents,
                        out eventId,
                        () => SetEventStateInfo(eventId, "ProtectedViewWindow", e));
                    break;
                case "protectedviewwindowbeforeclose":
                    // CloseReason and ProtectedViewWindow are copies for the action to read; only
                    // "Cancel" returns to the event arguments.
                    _officeAddin.PowerPointEventHandler.ProtectedViewWindowBeforeClose += (s, e) => HandleEvent(
                        "ProtectedViewWindowBeforeClose",
                        actionValue,
                        raiseChildEvents,
                        out eventId,
                        () => SetEventStateInfo(eventId, CreateEventStateInfo("Cancel", e.Cancel), CreateEventStateInfo("CloseReason", e.ProtectedViewCloseReason), CreateEventStateInfo("ProtectedViewWindow", e.ProtectedViewWindow)),
                        () => e.Cancel = GetEventStateInfo<bool>(eventId, "Cancel"));
                    break;
                case "protectedviewwindowbeforeedit":
                    // Cancel is read from state after the action, as in the close case.
                    _officeAddin.PowerPointEventHandler.ProtectedViewWindowBeforeEdit += (s, e) => HandleEvent(
                        "ProtectedViewWindowBeforeEdit",
                        actionValue,
                        raiseChildEvents,
                        out eventId,
                        () => SetEventStateInfo(eventId, CreateEventStateInfo("Cancel", e.Cancel), CreateEventStateInfo("ProtectedViewWindow", e.ProtectedViewWindow)),
                        () => e.Cancel = GetEventStateInfo<bool>(eventId, "Cancel"));
                    break;
                case "protectedviewwindowdeactivate":
                    _officeAddin.PowerPointEventHandler.ProtectedViewWindowDeactivate += (s, e) => HandleEvent(
                        "ProtectedViewWindowDeactivate",
                        actionValue,
                        raiseChildEvents,
                        out eventId,
                        () => SetEventStateInfo(eventId, "ProtectedViewWindow", e));
                    break;
                case "protectedviewwindowopen":
                    _officeAddin.PowerPointEventHandler.ProtectedViewWindowOpen += (s, e) => HandleEvent(
                        "ProtectedViewWindowOpen",
                        actionValue,
                        raiseChildEvents,
                        out eventId,
                        () => SetEventStateInfo(eventId, "ProtectedViewWindow", e));
                    break;
                case "slideselectionchanged":
                    _officeAddin.PowerPointEventHandler.SlideSelectionChanged += (s, e) => HandleEvent(
                        "SlideSelectionChanged",
                        actionValue,
                        raiseChildEvents,
                        out eventId,
                        () => SetEventStateInfo(eventId, "SlideRange", e));
                    break;
                case "slideshowbegin":
                    _officeAddin.PowerPointEventHandler.SlideShowBegin += (s, e) => HandleEvent(
                        "SlideShowBegin",
                        actionValue,
                        raiseChildEvents,
                        out eventId,
                        () => SetEventStateInfo(eventId, "Window", e));
                    break;
                case "slideshowend":
                    _officeAddin.PowerPointEventHandler.SlideShowEnd += (s, e) => HandleEvent(
                        "SlideShowEnd",
                        actionValue,
                        raiseChildEvents,
                        out eventId,
                        () => SetEventStateInfo(eventId, "Presentation", e));
                    break;
                case "slideshownextbuild":
                    _officeAddin.PowerPointEventHandler.SlideShowNextBuild += (s, e) => HandleEvent(
                        "SlideShowNextBuild",
                        actionValue,
                        raiseChildEvents,
                        out eventId,
                        () => SetEventStateInfo(eventId, "Window", e));
                    break;
                case "slideshownextclick":
                    // The click effect arrives as the third handler argument and is stored as
                    // "Effect" beside the slide-show window.
                    _officeAddin.PowerPointEventHandler.SlideShowNextClick += (s, e, p) => HandleEvent(
                        "SlideShowNextClick",
                        actionValue,
                        raiseChildEvents,
                        out eventId,
                        () => SetEventStateInfo(eventId, CreateEventStateInfo("Effect", p), CreateEventStateInfo("Window", e)));
                    break;
                case "slideshownextslide":
                    _officeAddin.PowerPointEventHandler.SlideShowNextSlide += (s, e) => HandleEvent(
                        "SlideShowNextSlide",
                        actionValue,
                        raiseChildEvents,
                        out eventId,
                        () => SetEventStateInfo(eventId, "Window", e));
                    break;
                case "slideshowonnext":
                    _officeAddin.PowerPointEventHandler.SlideShowOnNext += (s, e) => HandleEvent(
                        "SlideShowOnNext",
                        actionValue,
                        raiseChildEvents,
                        out eventId,
                        () => SetEventStateInfo(eventId, "Window", e));
                    break;
                case "slideshowonprevious":
                    _officeAddin.PowerPointEventHandler.SlideShowOnPrevious += (s, e) => HandleEvent(
                        "SlideShowOnPrevious",
                        actionValue,
                        raiseChildEvents,
                        out eventId,
                        () => SetEventStateInfo(eventId, "Window", e));
                    break;
                case "windowactivate":
                    // Activation passes the presentation and the window separately, so both are
                    // stored under their own keys.
                    _officeAddin.PowerPointEventHandler.WindowActivate += (s, e, w) => HandleEvent(
                        "WindowActivate",
                        actionValue,
                        raiseChildEvents,
                        out eventId,
                        () => SetEventStateInfo(eventId, CreateEventStateInfo("Presentation", e), CreateEventStateInfo("Window", w)));
                    break;
                case "windowbeforedoubleclick":
                    // The selection comes from HostObject; a true "Cancel" left by the action is
                    // written back to e.Cancel.
                    _officeAddin.PowerPointEventHandler.WindowBeforeDoubleClick += (s, e) => HandleEvent(
                        "WindowBeforeDoubleClick",
                        actionValue,
                        raiseChildEvents,
                        out eventId,
                        () => SetEventStateInfo(eventId, CreateEventStateInfo("Cancel", e.Cancel), CreateEventStateInfo("Selection", e.HostObject)),
                        () => e.Cancel = GetEventStateInfo<bool>(eventId, "Cancel"));
                    break;
                case "windowbeforerightclick":
                    // Same Cancel round trip as the double-click case, with the selection stored
                    // under "Selection".
                    _officeAddin.PowerPointEventHandler.WindowBeforeRightClick += (s, e) => HandleEvent(
                        "WindowBeforeRightClick",
                        actionValue,
                        raiseChildEvents,
                        out eventId,
                        () => SetEventStateInfo(eventId, CreateEventStateInfo("Cancel", e.Cancel), CreateEventStateInfo("Selection", e.HostObject)),
                        () => e.Cancel = GetEventStateInfo<bool>(eventId, "Cancel"));
                    break;
                case "windowdeactivate":
                    _officeAddin.PowerPointEventHandler.WindowDeactivate += (s, e, w) => HandleEvent(
                        "WindowDeactivate",
                        actionValue,
                        raiseChildEvents,
                        out eventId,
                        () => SetEventStateInfo(eventId, CreateEventStateInfo("Presentation", e), CreateEventStateInfo("Window", w)));
                    break;
                case "windowselectionchange":
                    // The selection is stored as is; there is no after-step.
                    _officeAddin.PowerPointEventHandler.WindowSelectionChange += (s, e) => HandleEvent(
                        "WindowSelectionChange",
                        actionValue,
                        raiseChildEvents,
                        out eventId,
                        () => SetEventStateInfo(eventId, "Selection", e));
                    break;
                default:
                    // Unknown names go to the add-in's event helper with the unknown-event id and
                    // nothing is subscribed. The action value already passed validation, so it is
                    // not added to the missing list.
                    OfficeAddinEventHelper.HandleEvent(OfficeAddinEventId.DynamicToolbarErrorUnknownEvent, eventName);
                    break;
            }
        }

        private void RegisterEventWord(string eventName, string actionValue, bool raiseChildEventsEvent)
        {
            string eventId = null;
            // Matched case-insensitively, as with PowerPoint; each case subscribes exactly one
            // lambda that captures the eventId local above.
            switch (eventName.ToLowerInvariant())
            {
                case "documentbeforeclose":
                    // The document is taken from HostObject; only "Cancel" is written back after
                    // the action.
                    _officeAddin.WordEventHandler.DocumentBeforeClose += (s, e) => HandleEvent(
                        "DocumentBeforeClose",
                        actionValue,
                        raiseChildEventsEvent,
                        out eventId,
                        () => SetEventStateInfo(eventId, CreateEventStateInfo("Cancel", e.Cancel), CreateEventStateInfo("Document", e.HostObject)),
                        () => e.Cancel = GetEventStateInfo<bool>(eventId, "Cancel"));
                    break;
                case "documentbeforeprint":
                    _officeAddin.WordEventHandler.DocumentBeforePrint += (s, e) => HandleEvent(
                        "DocumentBeforePrint",
                        actionValue,
                        raiseChildEventsEvent,
                        out eventId,
                        () => SetEventStateInfo(eventId, CreateEventStateInfo("Cancel", e.Cancel), CreateEventStateInfo("Document", e.HostObject)),
                        () => e.Cancel = GetEventStateInfo<bool>(eventId, "Cancel"));
                    break;
                case "documentbeforesave":
                    // Both "Cancel" and "SaveAsUI" are copied back, so the action can also change
                    // whether the host shows its save-as dialog; a non-bool value in either gives
                    // false.
                    _officeAddin.WordEventHandler.DocumentBeforeSave += (s, e) => HandleEvent(
                        "DocumentBeforeSave",
                        actionValue,
                        raiseChildEventsEvent,
                        out eventId,
                        () => SetEventStateInfo(eventId, CreateEventStateInfo("Cancel", e.Cancel), CreateEventStateInfo("Document", e.HostObject), CreateEventStateInfo("SaveAsUI", e.SaveAsUI)),
                        () => { e.Cancel = GetEventStateInfo<bool>(eventId, "Cancel"); e.SaveAsUI = GetEventStateInfo<bool>(eventId, "SaveAsUI"); });
                    break;
                case "documentchange":
                    // No before-step, so the state holds only "EventName" while the action runs.
                    _officeAddin.WordEventHandler.DocumentChange += (s, e) => HandleEvent(
                        "DocumentChange",
                        actionValue,
                        raiseChildEventsEvent,
                        out eventId);
                    break;
                case "documentopen":
                    _officeAddin.WordEventHandler.DocumentOpen += (s, e) => HandleEvent(
                        "DocumentOpen",
                        actionValue,
                        raiseChildEventsEvent,
                        out eventId,
                        () => SetEventStateInfo(eventId, "Document", e));
                    break;
                case "documentsync":
                    // Document and sync event type are stored as two keys, read-only for the
                    // action.
                    _officeAddin.WordEventHandler.DocumentSync += (s, e, p) => HandleEvent(
                        "DocumentSync",
                        actionValue,
                        raiseChildEventsEvent,
                        out eventId,
                        () => SetEventStateInfo(eventId, CreateEventStateInfo("Document", e), CreateEventStateInfo("SyncEventType", p)));
                    break;
                case "epostageinsert":
                    _officeAddin.WordEventHandler.EPostageInsert += (s, e) => HandleEvent(
                        "EPostageInsert",
                        actionValue,
                        raiseChildEventsEvent,
                        out eventId,
                        () => SetEventStateInfo(eventId, "Document", e));
                    break;
                case "epostageinsertex":
                    // All eleven values are copied into state for the action to read, but only
                    // "Cancel" is written back; changing the others has no effect on the event
                    // arguments.
                    _officeAddin.WordEventHandler.EPostageInsertEx += (s, e) => HandleEvent(
                        "EPostageInsertEx",
                        actionValue,
                        raiseChildEventsEvent,
                        out eventId,
                        () => SetEventStateInfo(eventId, CreateEventStateInfo("Cancel", e.Cancel), CreateEventStateInfo("DeliveryAddrEnd", e.DeliveryAddrEnd), CreateEventStateInfo("DeliveryAddrStart", e.DeliveryAddrStart), CreateEventStateInfo("Document", e.Document), CreateEventStateInfo("Height", e.Height), CreateEventStateInfo("PaperFeed", e.PaperFeed), CreateEventStateInfo("Print", e.Print), CreateEventStateInfo("PrinterName", e.PrinterName), CreateEventStateInfo("ReturnAddrEnd", e.ReturnAddrEnd), CreateEventStateInfo("ReturnAddrStart", e.ReturnAddrStart), CreateEventStateInfo("Width", e.Width)),
                        () => e.Cancel = GetEventStateInfo<bool>(eventId, "Cancel"));
                    break;
                case "epostagepropertydialog":
                    _officeAddin.WordEventHandler.EPostagePropertyDialog += (s, e) => HandleEvent(
                        "EPostagePropertyDialog",
                        actionValue,
                        raiseChildEventsEvent,
                        out eventId,
                        () => SetEventStateInfo(eventId, "Document", e));
                    break;
                case "mailmergeaftermerge":
                    // The merged source document and the resulting document are stored as
                    // "Document" and "DocumentResult".
                    _officeAddin.WordEventHandler.MailMergeAfterMerge += (s, e, p) => HandleEvent(
                        "MailMergeAfterMerge",
                        actionValue,
                        raiseChildEventsEvent,
                        out eventId,
                        () => SetEventStateInfo(eventId, CreateEventStateInfo("Document", e), CreateEventStateInfo("DocumentResult", p)));
                    break;
                case "mailmergeafterrecordmerge":
                    _officeAddin.WordEventHandler.MailMergeAfterRecordMerge += (s, e) => HandleEvent(
                        "MailMergeAfterRecordMerge",
                        actionValue,
                        raiseChildEventsEvent,
                        out eventId,
                        () => SetEventStateInfo(eventId, "Document", e));
                    break;
                case "mailmergebeforemerge":
                    // The start and end records are copies; cancelling through "Cancel" is the
                    // only change the action can return.
                    _officeAddin.WordEventHandler.MailMergeBeforeMerge += (s, e) => HandleEvent(
                        "MailMergeBeforeMerge",
                        actionValue,
                        raiseChildEventsEvent,
                        out eventId,
                        () => SetEventStateInfo(eventId, CreateEventStateInfo("Cancel", e.Cancel), CreateEventStateInfo("Document", e.Document), CreateEventStateInfo("StartRecord", e.StartRecord), CreateEventStateInfo("EndRecord", e.EndRecord)),
                        () => e.Cancel = GetEventStateInfo<bool>(eventId, "Cancel"));
                    break;
                case "mailmergebeforerecordmerge":
                    _officeAddin.WordEventHandler.MailMergeBeforeRecordMerge += (s, e) => HandleEvent(
                        "MailMergeBeforeRecordMerge",
                        actionValue,
                        raiseChildEventsEvent,
                        out eventId,
                        () => SetEventStateInfo(eventId, "Document", e));
                    break;
                case "mailmergedatasourceload":
                    _officeAddin.WordEventHandler.MailMergeDataSourceLoad += (s, e) => HandleEvent(
                        "MailMergeDataSourceLoad",
                        actionValue,
                        raiseChildEventsEvent,
                        out eventId,
                        () => SetEventStateInfo(eventId, "Document", e));
                    break;
                case "mailmergedatasourcevalidate":
                    // The key is "Handled" but it carries e.Success both ways, so the action sets
                    // "Handled" to change the success result.
                    _officeAddin.WordEventHandler.MailMergeDataSourceValidate += (s, e) => HandleEvent(
                        "MailMergeDataSourceValidate",
                        actionValue,
                        raiseChildEventsEvent,
                        out eventId,
                        () => SetEventStateInfo(eventId, CreateEventStateInfo("Document", e.HostObject), CreateEventStateInfo("Handled", e.Success)),
                        () => e.Success = GetEventStateInfo<bool>(eventId, "Handled"));
                    break;
                case "mailmergedatasourcevalidate2":
                    // Same "Handled"-to-Success mapping as the first validate event.
                    _officeAddin.WordEventHandler.MailMergeDataSourceValidate2 += (s, e) => HandleEvent(
                        "MailMergeDataSourceValidate2",
                        actionValue,
                        raiseChildEventsEvent,
                        out eventId,
                        () => SetEventStateInfo(eventId, CreateEventStateInfo("Document", e.HostObject), CreateEventStateInfo("Handled", e.Success)),
                        () => e.Success = GetEventStateInfo<bool>(eventId, "Handled"));
                    break;
                case "mailmergewizardsendtocustom":
                    _officeAddin.WordEventHandler.MailMergeWizardSendToCustom += (s, e) => HandleEvent(
                        "MailMergeWizardSendToCustom",
                        actionValue,
                        raiseChildEventsEvent,
                        out eventId,
                        () => SetEventStateInfo(eventId, "Document", e));
                    break;
                case "mailmergewizardstatechange":
                    // Three values return after the action: "FromState" and "ToState" read as int
                    // and "Handled" as bool. A state value of another type, such as a boxed long,
                    // comes back as 0 or false.
                    _officeAddin.WordEventHandler.MailMergeWizardStateChange += (s, e) => HandleEvent(
                        "MailMergeWizardStateChange",
                        actionValue,
                        raiseChildEventsEvent,
                        out eventId,
                        () => SetEventStateInfo(eventId, CreateEventStateInfo("Document", e.Document), CreateEventStateInfo("FromState", e.FromState), CreateEventStateInfo("Handled", e.Handled), CreateEventStateInfo("ToState", e.ToState)),
                        () => { e.FromState = GetEventStateInfo<int>(eventId, "FromState"); e.Handled = GetEventStateInfo<bool>(eventId, "Handled"); e.ToState = GetEventStateInfo<int>(eventId, "ToState"); });
                    break;
                case "newdocument":
                    _officeAddin.WordEventHandler.NewDocument += (s, e) => HandleEvent(
                        "NewDocument",
                        actionValue,
                        raiseChildEventsEvent,
                        out eventId,
                        () => SetEventStateInfo(eventId, "Document", e));
                    break;
                case "protectedviewwindowactivate":
                    _officeAddin.WordEventHandler.ProtectedViewWindowActivate += (s, e) => HandleEvent(
                        "ProtectedViewWindowActivate",
                        actionValue,
                        raiseChildEventsEvent,
                        out eventId,
                        () => SetEventStateInfo(eventId, "ProtectedViewWindow", e));
                    break;
                case "protectedviewwindowbeforeclose":
                    // The close reason comes from CloseReason here, a different property name from
                    // the PowerPoint arguments; only "Cancel" is written back.
                    _officeAddin.WordEventHandler.ProtectedViewWindowBeforeClose += (s, e) => HandleEvent(
                        "ProtectedViewWindowBeforeClose",
                        actionValue,
                        raiseChildEventsEvent,
                        out eventId,
                        () => SetEventStateInfo(eventId, CreateEventStateInfo("Cancel", e.Cancel), CreateEventStateInfo("CloseReason", e.CloseReason), CreateEventStateInfo("ProtectedViewWindow", e.ProtectedViewWindow)),
                        () => e.Cancel = GetEventStateInfo<bool>(eventId, "Cancel"));
                    break;
                case "protectedviewwindowbeforeedit":
                    _officeAddin.WordEventHandler.ProtectedViewWindowBeforeEdit += (s, e) => HandleEvent(
                        "ProtectedViewWindowBeforeEdit",
                        actionValue,
                        raiseChildEventsEvent,
                        out eventId,
                        () => SetEventStateInfo(eventId, CreateEventStateInfo("Cancel", e.Cancel), CreateEventStateInfo("ProtectedViewWindow", e.ProtectedViewWindow)),
                        () => e.Cancel = GetEventStateInfo<bool>(eventId, "Cancel"));
                    break;
                case "protectedviewwindowdeactivate":
                    _officeAddin.WordEventHandler.ProtectedViewWindowDeactivate += (s, e) => HandleEvent(
                        "ProtectedViewWindowDeactivate",
                        actionValue,
                        raiseChildEventsEvent,
                        out eventId,
                        () => SetEventStateInfo(eventId, "ProtectedViewWindow", e));
                    break;
                case "protectedviewwindowopen":
                    _officeAddin.WordEventHandler.ProtectedViewWindowOpen += (s, e) => HandleEvent(
                        "ProtectedViewWindowOpen",
                        actionValue,
                        raiseChildEventsEvent,
                        out eventId,
                        () => SetEventStateInfo(eventId, "ProtectedViewWindow", e));
                    break;
                case "protectedviewwindowsize":
                    // The protected-view window is stored alone; there is no after-step.
                    _officeAddin.WordEventHandler.ProtectedViewWindowSize += (s, e) => HandleEvent(
                        "ProtectedViewWindowSize",
                        actionValue,
                        raiseChildEventsEvent,
                        out eventId,
                        () => SetEventStateInfo(eventId, "ProtectedViewWindow", e));
                    break;
                case "quit":
                    // Like DocumentChange, only "EventName" is in state for the action.
                    _officeAddin.WordEventHandler.Quit += (s, e) => HandleEvent(
                        "Quit",
                        actionValue,
                        raiseChildEventsEvent,
                        out eventId);
                    break;
                case "windowactivate":
                    _officeAddin.WordEventHandler.WindowActivate += (s, e, w) => HandleEvent(
                        "WindowActivate",
                        actionValue,
                        raiseChildEventsEvent,
                        out eventId,
                        () => SetEventStateInfo(eventId, CreateEventStateInfo("Document", e), CreateEventStateInfo("Window", w)));
                    break;
                case "windowbeforedoubleclick":
                    _officeAddin.WordEventHandler.WindowBeforeDoubleClick += (s, e) => HandleEvent(
                        "WindowBeforeDoubleClick",
                        actionValue,
                        raiseChildEventsEvent,
                        out eventId,
                        () => SetEventStateInfo(eventId, CreateEventStateInfo("Cancel", e.Cancel), CreateEventStateInfo("Selection", e.HostObject)),
                        () => e.Cancel = GetEventStateInfo<bool>(eventId, "Cancel"));
                    break;
                case "windowbeforerightclick":
                    _officeAddin.WordEventHandler.WindowBeforeRightClick += (s, e) => HandleEvent(
                        "WindowBeforeRightClick",
                        actionValue,
                        raiseChildEventsEvent,
                        out eventId,
                        () => SetEventStateInfo(eventId, CreateEventStateInfo("Cancel", e.Cancel), CreateEventStateInfo("Selection", e.HostObject)),
                        () => e.Cancel = GetEventStateInfo<bool>(eventId, "Cancel"));
                    break;
                case "windowdeactivate":
                    _officeAddin.WordEventHandler.WindowDeactivate += (s, e, w) => HandleEvent(
                        "WindowDeactivate",
                        actionValue,
                        raiseChildEventsEvent,
                        out eventId,
                        () => SetEventStateInfo(eventId, CreateEventStateInfo("Document", e), CreateEventStateInfo("Window", w)));
                    break;
                case "windowselectionchange":
                    _officeAddin.WordEventHandler.WindowSelectionChange += (s, e) => HandleEvent(
                        "WindowSelectionChange",
                        actionValue,
                        raiseChildEventsEvent,
                        out eventId,
                        () => SetEventStateInfo(eventId, "Selection", e));
                    break;
                case "windowsize":
                    // The document and window arrive as separate arguments and are stored under
                    // their own keys.
                    _officeAddin.WordEventHandler.WindowSize += (s, e, w) => HandleEvent(
                        "WindowSize",
                        actionValue,
                        raiseChildEventsEvent,
                        out eventId,
                        () => SetEventStateInfo(eventId, CreateEventStateInfo("Document", e), CreateEventStateInfo("Window", w)));
                    break;
                case "xmlselectionchange":
                    // Only "Reason" is written back, read as long; the node and selection values
                    // are for reading only.
                    _officeAddin.WordEventHandler.XMLSelectionChange += (s, e) => HandleEvent(
                        "XMLSelectionChange",
                        actionValue,
                        raiseChildEventsEvent,
                        out eventId,
                        () => SetEventStateInfo(eventId, CreateEventStateInfo("NewXMLNode", e.NewXMLNode), CreateEventStateInfo("OldXMLNode", e.OldXMLNode), CreateEventStateInfo("Reason", e.Reason), CreateEventStateInfo("Selection", e.Selection)),
                        () => e.Reason = GetEventStateInfo<long>(eventId, "Reason"));
                    break;
                case "xmlvalidationerror":
                    // The failing XML node is stored under "XMLNode"; there is nothing to write
                    // back.
                    _officeAddin.WordEventHandler.XMLValidationError += (s, e) => HandleEvent(
                        "XMLValidationError",
                        actionValue,
                        raiseChildEventsEvent,
                        out eventId,
                        () => SetEventStateInfo(eventId, "XMLNode", e));
                    break;
                default:
                    // Same unknown-name report as the PowerPoint method, with no subscription and
                    // no missing-action entry.
                    OfficeAddinEventHelper.HandleEvent(OfficeAddinEventId.DynamicToolbarErrorUnknownEvent, eventName);
                    break;
            }
        }

        #endregion
    }
}
