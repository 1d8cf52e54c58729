using System.Linq;
using System.Windows.Forms;
using AddinExpress.MSO;
using Xunit;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace galvato.MicrosoftOfficeAddin.Tests
{
    public class OutlookStartTests
    {
        [Fact]
        public void TheExplorerRibbonLoadsAndAnOpenedMailBringsTheComposeRibbonAndTheStatesFollowIt()
        {
            var host = OutlookHost.Start();
            var outlook = host.Outlook();
            var mailOpen = host.Buttons()["MailOpen"];
            ADXRibbonTab[] ComposeTabs() => host.Module.GetContainer().Components.OfType<ADXRibbonTab>().Where(t => t.Ribbons == ADXRibbons.msrOutlookMailCompose).ToArray();
            Assert.Equal("MailTab", host.RibbonTabs.Single().Id);
            Assert.Empty(ComposeTabs());
            Assert.False(mailOpen.Enabled);

            var mail = (Outlook.MailItem)outlook.CreateItem(Outlook.OlItemType.olMailItem);
            mail.Display();
            Application.DoEvents();
            Assert.Equal("ComposeTab", ComposeTabs().Single().Id);
            Assert.True(mailOpen.Enabled);

            ((Outlook.InspectorClass)mail.GetInspector).Close();
            Application.DoEvents();
            Assert.False(mailOpen.Enabled);
        }
    }
}
