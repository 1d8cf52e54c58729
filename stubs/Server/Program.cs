// Stand-in for the DocumentBuilder and platform server: the program, Server PORT [DATAFOLDER].
using System;
using System.IO;
using System.Threading;

namespace Server
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            int port;
            if (args.Length < 1 || args.Length > 2 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("Server PORT [DATAFOLDER]: serves the DocumentBuilder server stand-in on http://127.0.0.1:PORT/ from DATAFOLDER (default: data beside the program).");
                return 2;
            }

            // Each request is logged as it comes, also when the output goes to a file.
            Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
            var dataFolder = args.Length == 2 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
            using (var server = new HttpServer(dataFolder, port))
            {
                server.Start();
                Console.WriteLine($"Server: listening on http://127.0.0.1:{port}/, data from {Path.GetFullPath(dataFolder)}");
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
