// Stand-in for the Office application that loads the add-in: the program, OfficeHost word|excel|powerpoint|outlook.
using System;
using System.Windows.Forms;

namespace OfficeHost
{
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            Host host;
            try
            {
                host = Host.Start(args.Length == 1 ? args[0] : null);
            }
            catch (InvalidOperationException ex)
            {
                Console.Error.WriteLine("OfficeHost: " + ex.Message);
                return 1;
            }

            Application.Run(new HostForm(host));
            return 0;
        }
    }
}
