/*
 * A COM-visible holder of public string fields describing the client, server, dynamic toolbar,
 * Office host and subscription. Nothing in this file fills it.
 */
using System.Windows.Forms;

namespace galvato.MicrosoftOfficeAddin
{
    [System.Runtime.InteropServices.ComVisible(true)]
    public class VersionInformation
    {
        public string ClientVersion;
        public string DefaultServer;
        public string DynamicToolbarModules;
        public string DynamicToolbarVersion;
        public string OfficeApplication;
        public string OfficeVersion;
        public string Subscription;
    }
}
