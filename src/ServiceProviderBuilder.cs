/*
 * Builds the add-in's dependency container. It first sets up the global Serilog logger when a log
 * path is configured, then registers that logger as a singleton. It also registers the three API
 * clients as transient services and two named HTTP clients. Both HTTP clients share a logging
 * message handler and the timeout setting, and each has its own base address.
 */
using galvato.MicrosoftOfficeAddin.ApiClients.Destination;
using galvato.MicrosoftOfficeAddin.ApiClients.Subscription;
using galvato.MicrosoftOfficeAddin.ApiClients.ThirdParty.HttpStatus;
using galvato.MicrosoftOfficeAddin.Logging;
using Microsoft.Extensions.DependencyInjection;
using Serilog;
using Serilog.Events;
using System;
using System.Diagnostics;
using System.IO;

namespace galvato.MicrosoftOfficeAddin
{
    internal static class ServiceProviderBuilder
    {
        #region Constants

        private const string OutputTemplate = "[{UtcTimestamp:HH:mm:ss.ffff} {ProcessId} {Level:u3}] {Message:lj}{NewLine}{Exception}";
        private const string SessionIdHeader = "SessionId";

        #endregion Constants

        #region Methods

        public static IServiceProvider Build()
        {
            // This must run before the registrations below, because AddSingleton captures whatever
            // Log.Logger holds at that moment.
            CreateLogger();

            IServiceProvider serviceProvider = new ServiceCollection()
                .AddSingleton(Log.Logger)
                .AddApiClients()
                .AddHttpClients()
                .BuildServiceProvider();
            return serviceProvider;
        }

        private static IServiceCollection AddApiClients(this IServiceCollection services)
        {
            return services
                .AddTransient<IDestinationApiClient, DestinationApiClient>()
                .AddTransient<IHttpStatusApiClient, HttpStatusApiClient>()
                .AddTransient<ISubscriptionApiClient, SubscriptionApiClient>();
        }

        private static IServiceCollection AddHttpClients(this IServiceCollection services)
        {
            return services
                .AddTransient<LoggingHttpMessageHandler>()
                .AddHttpClient("HttpStatus", (client) =>
                {
                    client.BaseAddress = new Uri("https://httpstat.us/");
                    // The setting is read as milliseconds.
                    client.Timeout = TimeSpan.FromMilliseconds(OfficeAddinSettings.SettingRequestTimeout);
                })
                .AddHttpMessageHandler<LoggingHttpMessageHandler>()
                .Services
                .AddHttpClient("galvato", (client) =>
                {
                    // The configuration delegate runs each time the factory creates this client.
                    // The session token is therefore read anew, and the header is added only once
                    // a session exists.
                    client.BaseAddress = new Uri(OfficeAddinSettings.SettingDefaultServer);
                    client.Timeout = TimeSpan.FromMilliseconds(OfficeAddinSettings.SettingRequestTimeout);

                    string sessionToken = OfficeAddin.Instance
                        .PresentationLayer?.ServiceLayer?.SessionToken;
                    if (!string.IsNullOrWhiteSpace(sessionToken))
                    {
                        client.DefaultRequestHeaders.Add(SessionIdHeader, sessionToken);
                    }
                })
                .AddHttpMessageHandler<LoggingHttpMessageHandler>()
                .Services;
        }

        private static void CreateLogger()
        {
            string logPath = OfficeAddinSettings.SettingLogPath;
            // Without a log path the logger is left unchanged, so the registered singleton is
            // whatever Log.Logger held before.
            if (!string.IsNullOrWhiteSpace(logPath))
            {
                // Restrict the host(s) from which logging will occur.
                // This is incredibly helpful when debugging when multiple clients are present.
                string logHosts = OfficeAddinSettings.SettingLogHosts;
                bool logging = true;
                if (!string.IsNullOrWhiteSpace(logHosts))
                {
                    // Wrapping the list in semicolons makes the match whole-name only. Hosts
                    // "PC1;PC2" become ";PC1;PC2;", which contains ";pc2;" when case is ignored
                    // but not ";PC;".
                    logHosts = $";{logHosts};";
                    logging = !(logHosts.IndexOf($";{OfficeAddinSystemInfo.HostName};", StringComparison.OrdinalIgnoreCase) == -1);
                }

                if (logging == true)
                {
                    LoggerConfiguration loggerConfiguration = new LoggerConfiguration()
                        .Enrich.With<ProcessIdEnricher>()
                        .Enrich.With<UtcTimestampEnricher>();
                    if (!string.IsNullOrWhiteSpace(logPath))
                    {
                        // There is one file per UTC day, host and user, named from the date in
                        // yyyyMMdd form, the host name and the user name.
                        string logFile = Path.Combine(logPath, $"{DateTime.UtcNow:yyyyMMdd}_galvato_{OfficeAddinSystemInfo.HostName}_{Environment.UserName}.log");
                        // The sink accepts every level; the minimum level set below decides what
                        // is written.
                        loggerConfiguration = loggerConfiguration.WriteTo
                            .File(logFile, LogEventLevel.Verbose, OutputTemplate);
                    }

                    Log.Logger = loggerConfiguration
                        .MinimumLevel.Is(OfficeAddinSettings.SettingLogEventLevel)
                        .CreateLogger();

                    // A banner with the process id, client version and environment details marks
                    // the start of each session in the file.
                    Log.Logger.Information(new string('-', 80));
                    Log.Logger.Information("Session Started [{@ProcessId}]", Process.GetCurrentProcess().Id);
                    Log.Logger.Information("Version {InformationalVersio}", OfficeAddinSystemInfo.GetClientInformationalVersion(true));
                    Log.Logger.Information(new string('-', 80));
                    Log.Logger.Information("Environment {@Environment}", OfficeAddinSystemInfo.GetEnvironmentDetails(false));
                }
            }
        }

        #endregion Methods
    }
}
