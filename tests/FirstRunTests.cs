using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Win32;
using Xunit;

namespace galvato.MicrosoftOfficeAddin.Tests
{
    /// <summary>
    /// The add-in's first start in a host (no toolbar definition yet): the welcome window, the
    /// sign-in it needs and the download of the toolbar, or the warning and no add-in.
    /// </summary>
    public class FirstRunTests
    {
        [Fact]
        public void TheFirstRunSignsInAndDownloadsTheToolbarOrWithoutTheServerWarnsAndStops()
        {
            RuntimeHelpers.RunClassConstructor(typeof(AddinHost).TypeHandle);
            RegistrySettings.SetValue(Registry.CurrentUser, AddinHost.ClientKey, "ShowFirstRun", 1);
            try
            {
                var server = ServerTestBase.StartServer();
                try
                {
                    OfficeHost.Host host = null;
                    var shown = Modal.Answer(DialogResult.OK, () => host = AddinHost.Start("word", true));
                    Assert.Contains("Welcome", shown.Single());
                    Assert.Equal("Sample", (string)XDocument.Load(Path.Combine(AddinHost.ToolbarFolder, "DynamicToolbar.xml")).Root.Element("config").Attribute("projectname"));
                    Assert.NotEmpty(host.RibbonTabs);
                }
                finally
                {
                    ServerTestBase.StopServer(server);
                }

                OfficeHost.Host stopped = null;
                var warned = Modal.Answer(DialogResult.OK, () => stopped = AddinHost.Start("word", true));
                Assert.Contains("Welcome", warned.First());
                Assert.Contains("A connection with the server could not be established. Another attempt will be made when Microsoft Word has restarted.", warned.Last());
                // Stopped before it loads its toolbar, not even its system actions.
                Assert.False(stopped.Addin().OfficeAddin.DynamicToolbar.IsValidActionValue("System.Dummy.True", out _, out _));
            }
            finally
            {
                RegistrySettings.SetValue(Registry.CurrentUser, AddinHost.ClientKey, "ShowFirstRun", 0);
            }
        }
    }
}
