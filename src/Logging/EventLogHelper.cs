using System;
using System.Diagnostics;

namespace galvato.MicrosoftOfficeAddin.Logging
{
    /// <summary>
    /// Writes the add-in's events to the Windows event log.
    /// </summary>
    internal static class EventLogHelper
    {
        /// <summary>
        /// An entry the event log refuses (for example because the source is not registered and
        /// the user may not register it) is left out; the log file notes that.
        /// </summary>
        public static void WriteEntry(string source, string message, EventLogEntryType type, uint eventId)
        {
            try
            {
                EventLog.WriteEntry(source, message, type, (int)eventId);
            }
            catch (Exception ex)
            {
                OfficeAddinLogger.Logger.Warning(ex, "Event {Id} could not be written to the event log", eventId);
            }
        }
    }
}
