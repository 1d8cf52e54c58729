using Serilog.Core;
using Serilog.Events;

namespace galvato.MicrosoftOfficeAddin.Logging
{
    /// <summary>
    /// Adds the property UtcTimestamp: the event's time in UTC.
    /// </summary>
    public class UtcTimestampEnricher : ILogEventEnricher
    {
        public void Enrich(LogEvent logEvent, ILogEventPropertyFactory propertyFactory)
        {
            logEvent.AddPropertyIfAbsent(propertyFactory.CreateProperty("UtcTimestamp", logEvent.Timestamp.UtcDateTime));
        }
    }
}
