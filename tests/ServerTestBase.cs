using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace galvato.MicrosoftOfficeAddin.Tests
{
    /// <summary>
    /// The server stand-in's program (with its own data) on the add-in's loopback port, started
    /// anew for each test of a class deriving from this one, so no session is known at the start.
    /// </summary>
    public abstract class ServerTestBase : IDisposable
    {
        protected Process Server { get; set; } = StartServer();

        public void Dispose()
        {
            StopServer(Server);
        }

        internal static Process StartServer()
        {
            var program = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Server.exe");
            var onMono = Type.GetType("Mono.Runtime") != null;
            var server = Process.Start(new ProcessStartInfo(onMono ? "mono" : program, (onMono ? $"\"{program}\" " : string.Empty) + AddinHost.ServerPort) { UseShellExecute = false });

            // Listening once it takes a connection.
            for (var tries = 0; ; tries++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", AddinHost.ServerPort))
                    {
                        return server;
                    }
                }
                catch (SocketException) when (tries < 300 && !server.HasExited)
                {
                    Thread.Sleep(100);
                }
            }
        }

        internal static void StopServer(Process server)
        {
            server.Kill();
            server.WaitForExit();
            server.Dispose();
        }
    }
}
