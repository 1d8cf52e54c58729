/*
 * Holds one Serilog logger, built from OfficeAddinSettings on the first read of Logger, and writes
 * add-in events to it. Settings changed after that first read have no effect on the logger. It
 * also starts TimedOperation instances bound to the same logger.
 */
using galvato.MicrosoftOfficeAddin.Logging;
using Serilog.Events;
using System;
using System.Diagnostics;
using Serilog;

namespace galvato.MicrosoftOfficeAddin
{
    public static class OfficeAddinLogger
    {
        static readonly Lazy<ILogger> _logger = new Lazy<ILogger>(() =>
        {
            var config = new LoggerConfiguration();

            // With no LoggerPath no sink is added, so the logger discards every write.
            if (OfficeAddinSettings.LoggerPath != null)
            {
                config = config.WriteTo.File(
                    OfficeAddinSettings.LoggerPath,
                    outputTemplate: OfficeAddinSettings.LoggerLayout,
                    shared: OfficeAddinSettings.LoggerShared);
                // LoggerLevel 0 lowers the minimum to Verbose but caps the
                // DefaultHttpClientFactory source at Information. Any other value keeps Serilog's
                // default minimum level.
                if (OfficeAddinSettings.LoggerLevel == 0)
                {
                    config = config
                        .MinimumLevel.Verbose()
                        .MinimumLevel.Override("Microsoft.Extensions.Http.DefaultHttpClientFactory", Serilog.Events.LogEventLevel.Information);

                }
            }

            return config
                .CreateLogger();
        });

        public static ILogger Logger => _logger.Value;

        public static TimedOperation BeginTimedOperation(string
            messageTemplate, params object[] args)
        {
            // The two helpers differ only in the third constructor argument, false here and true
            // in TimedOperation.
            return new TimedOperation(
                Logger, messageTemplate, false, args);
        }

        public static TimedOperation TimedOperation(string
        messageTemplate, params object[] args)
        {
            return new TimedOperation(
                Logger, messageTemplate, true, args);
        }

        internal static void LogEvent(string messageText, string details, OfficeAddinEventId eventId, EventLogEntryType eventType)
        {
            LogEventLevel level;

            // Only Error and Warning get their own level; any other entry type is written as
            // Information.
            switch (eventType)
            {
                case EventLogEntryType.Error:
                    level = LogEventLevel.Error;
                    break;
                case EventLogEntryType.Warning:
                    level = LogEventLevel.Warning;
                    break;
                default:
                    level = LogEventLevel.Information;
                    break;
            }

            // The id is logged as its integer value, the same number used for the Windows event
            // log entry.
            Logger.Write(
                level,
                "Event {Id} raised with message {Message} ({Details})",
                (int)eventId,
                messageText,
                details);
        }
    }
}
