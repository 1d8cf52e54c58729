using System.Diagnostics;
using Serilog.Core;
using Serilog.Events;

namespace galvato.MicrosoftOfficeAddin.Logging
{
    /// <summary>
    /// Adds the property ProcessId: the id of the host process writing the event.
    /// </summary>
    public class ProcessIdEnricher : ILogEventEnricher
    {
        private static readonly int _processId = Process.GetCurrentProcess().Id;

        public void Enrich(LogEvent logEvent, ILogEventPropertyFactory propertyFactory)
        {
            logEvent.AddPropertyIfAbsent(propertyFactory.CreateProperty("ProcessId", _processId));
        }
    }
}
