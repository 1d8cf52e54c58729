using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using AddinExpress.MSO;
using Microsoft.Win32;
using OfficeHost;

// The add-in keeps settings and windows per process: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace galvato.MicrosoftOfficeAddin.Tests
{
    /// <summary>
    /// Starts hosts with the add-in as the host stand-in does. The settings of the run point the
    /// add-in at a folder of this run for its toolbar definition and at a free loopback port where
    /// nothing listens, unless a test starts the server stand-in there (the add-in reads its server
    /// once per process). Tasks the add-in queues for later do not run by themselves, so that no
    /// host of an earlier test reaches a server started by a later one.
    /// </summary>
    public static class AddinHost
    {
        public const string ClientKey = @"Software\galvato\Document Builder\Client";

        public static readonly string ToolbarFolder = Path.Combine(Path.GetTempPath(), "galvato-tests-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// The add-in's log file of the run (it resolves the setting once per process).
        /// </summary>
        public static readonly string LogFile = ToolbarFolder + ".log";
        public static readonly int ServerPort = FreePort();

        static AddinHost()
        {
            Directory.CreateDirectory(ToolbarFolder);
            using (var key = Registry.CurrentUser.CreateSubKey(ClientKey))
            {
                key.SetValue("DynamicToolbarData", ToolbarFolder);
                key.SetValue("DefaultServer", "http://127.0.0.1:" + ServerPort);
                key.SetValue("TaskDelay", int.MaxValue);
                key.SetValue("ShowFirstRun", 0);
                key.SetValue("AutoUpdateHostState", 0);
                key.SetValue("LoggerPath", LogFile);
                // Host events update the ribbon's states at once rather than at most once a second.
                key.SetValue("UpdateControlsRateLimit", 0);
            }
        }

        /// <summary>
        /// Starts a host; with a definition, the add-in finds it as its downloaded toolbar.
        /// </summary>
        public static Host Start(string kind, bool activated, string definition = null)
        {
            File.Delete(Path.Combine(ToolbarFolder, "DynamicToolbar.xml"));
            if (definition != null)
            {
                File.WriteAllText(Path.Combine(ToolbarFolder, "DynamicToolbar.xml"), definition);
            }

            var hostApp = (ADXOfficeHostApp)Enum.Parse(typeof(ADXOfficeHostApp), "oha" + kind, true);
            if (activated)
            {
                OfficeAddinSettings.SetOfficeActivated(hostApp, true);
            }
            else
            {
                Registry.CurrentUser.OpenSubKey(ClientKey, true).DeleteValue("Office" + hostApp.ToString().Substring(3) + "Active", false);
            }

            var host = Host.Start(kind);
            Application.DoEvents();
            return host;
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public static AddinModule Addin(this Host host)
        {
            return (AddinModule)host.Module;
        }
    }
}
