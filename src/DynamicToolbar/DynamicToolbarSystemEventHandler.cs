/*
 * Sends named system events to registered actions on a DynamicToolbarClient. The constructor
 * gathers the Id of every DynamicToolbarSystemEvent value from its SystemEventAttribute.
 * RegisterEvent keeps only registrations whose Id is among those, and HandleEvent runs the action
 * of each registration that matches an incoming id and target. The _raiseChildEvents flag is
 * shared across nested calls: while an action from a registration with RaiseChildEvents false is
 * running, HandleEvent returns true at once without doing anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar
{
    public class DynamicToolbarSystemEventHandler
    {
        private readonly DynamicToolbarClient _dynamicToolbar;
        private readonly List<DynamicToolbarSystemEventData> _eventData = new List<DynamicToolbarSystemEventData>();
        private readonly List<string> _systemEvents = new List<string>();
        private bool _raiseChildEvents = true;

        public DynamicToolbarSystemEventHandler(DynamicToolbarClient dynamicToolbar)
        {
            _dynamicToolbar = dynamicToolbar ?? throw new ArgumentNullException(nameof(dynamicToolbar));

            // Construction fails if any enum value lacks the attribute, so each known event has an
            // Id.
            foreach (var value in Enum.GetValues(typeof(DynamicToolbarSystemEvent)).Cast<DynamicToolbarSystemEvent>())
            {
                var attribute = value.GetAttribute<SystemEventAttribute>();
                if (attribute == null)
                {
                    throw new InvalidOperationException($"Event '{value}' is missing the required attribute");
                }

                _systemEvents.Add(attribute.Id);
            }
        }

        public bool HandleEvent(string id, string target = null)
        {
            var result = true;

            if (!_raiseChildEvents)
            {
                return true;
            }

            try
            {
                var first = true;

                // Id and target compare case-insensitively, and a null Target matches any target,
                // including null; matches run in registration order.
                foreach (var data in _eventData.Where(d => string.Compare(d.Id, id, true) == 0 && (d.Target == null || string.Compare(d.Target, target, true) == 0)))
                {
                    if (first)
                    {
                        OfficeAddinLogger.Logger.Information("SystemEvent \"{Event}\" on target \"{Target}\"", data.Id, target);

                        first = false;
                    }

                    _raiseChildEvents = data.RaiseChildEvents;
                    // Because of &&, once an action returns false, later matching actions are
                    // skipped and the method returns false.
                    result = result && _dynamicToolbar.ExecuteActionValue(data.ExecuteAction, true);
                }

                return result;
            }
            finally
            {
                _raiseChildEvents = true; //reset in case it got changed
            }
        }

        /// <summary>
        /// Unlike the check in RegisterEvent, this lookup is case-sensitive.
        /// </summary>
        public bool IsSystemEvent(string id) => _systemEvents.Contains(id);

        public void RegisterEvent(DynamicToolbarSystemEventData eventData)
        {
            // An unknown id is reported through OfficeAddinEventHelper and dropped instead of
            // throwing.
            if (!_systemEvents.Contains(eventData.Id, StringComparer.InvariantCultureIgnoreCase))
            {
                OfficeAddinEventHelper.HandleEvent(OfficeAddinEventId.DynamicToolbarErrorUnknownEvent, eventData.Id);

                return;
            }

            _eventData.Add(eventData);
        }
    }
}
