using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using AddinExpress.MSO;
using Microsoft.Win32;
using OfficeHost;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace galvato.MicrosoftOfficeAddin.Tests
{
    /// <summary>
    /// Starts Outlook with the add-in behind the check, on Outlook settings of the run: the
    /// signature folder is an empty folder of the run (the folder setting may hold a full path),
    /// no signature is chosen and no option or delay is left from before. The add-in has tried to
    /// sign in (no server answers) before the test begins.
    /// </summary>
    public static class OutlookHost
    {
        public const string OfficeKey = @"Software\Microsoft\Office\16.0\";
        public const string AccountKey = OfficeKey + @"Outlook\Profiles\Outlook\9375CFF0413111d3B88A00104B2A6676\00000001";

        /// <summary>
        /// The mail option and mail settings keys as the add-in spells them.
        /// </summary>
        public const string OptionsKey = OfficeKey + @"Outlook\Options\Mail\";
        public const string MailSettingsKey = OfficeKey + @"Common\MailSettings\";

        public const string Definition = @"<?xml version=""1.0"" encoding=""utf-8""?>
<dynamictoolbar defaultshortcut=""true"">
  <config projectname=""Sample"" majorversion=""1"" minorversion=""0"" culture=""auto"" hash=""0""><files/></config>
  <actions>
    <OutlookSignature id=""CompanySignature"" action=""Local"" name=""Company""/>
    <OutlookSignature id=""OutlookSignature"" action=""Default""/>
    <OutlookSignature id=""ServerSignature"" action=""New"" name=""Company""/>
    <OutlookMailItemSignature id=""MailSignature"" action=""New"" path=""\System\MailSettings\Signatures\Company"" variables=""Mail""/>
    <OutlookMailItemSignature id=""ReplySignature"" action=""Reply"" path=""\System\MailSettings\Signatures\Company""/>
  </actions>
  <variables name=""Mail""><custom name=""Department"" value=""Sales""/></variables>
  <application target=""Outlook"">
    <definition>
      <ribbon id=""Microsoft.Outlook.Explorer"">
        <tab customid=""MailTab"" caption=""galvato"">
          <group customid=""MailGroup"" caption=""Mail"">
            <button customid=""Reply"" caption=""Reply"" executeaction=""System.Outlook.ReplyMail""/>
            <button customid=""Settings"" caption=""Settings"" executeaction=""System.Outlook.UpdateSettings""/>
            <button customid=""CompanySignature"" caption=""Company signature"" executeaction=""CompanySignature""/>
            <button customid=""OutlookSignature"" caption=""New mail"" executeaction=""OutlookSignature""/>
            <button customid=""ServerSignature"" caption=""Server signature"" executeaction=""ServerSignature""/>
            <button customid=""MailOpen"" caption=""Mail open"" executeaction=""System.Dummy.True"" enabledaction=""System.HasActiveDocument""/>
          </group>
        </tab>
      </ribbon>
      <ribbon id=""Microsoft.Outlook.Mail.Compose"">
        <tab customid=""ComposeTab"" caption=""galvato"">
          <group customid=""ComposeGroup"" caption=""Mail"">
            <button customid=""ComposeReply"" caption=""Reply"" executeaction=""System.Outlook.ReplyMail""/>
          </group>
        </tab>
      </ribbon>
    </definition>
  </application>
</dynamictoolbar>";

        /// <summary>
        /// Outlook's signature folder for the run. Mono keeps a key opened under another spelling
        /// (the add-in's ends in a backslash) apart from this one once read, so the folder is set
        /// and written to disk once, before the add-in reads it.
        /// </summary>
        public static readonly string SignatureFolder = Path.Combine(AddinHost.ToolbarFolder, "Signatures");

        static OutlookHost()
        {
            using (var general = Registry.CurrentUser.CreateSubKey(OfficeKey + @"Common\General"))
            {
                general.SetValue("Signatures", SignatureFolder);
                general.Flush();
            }
        }

        public static Host Start()
        {
            if (Directory.Exists(SignatureFolder))
            {
                Directory.Delete(SignatureFolder, true);
            }

            Directory.CreateDirectory(SignatureFolder);
            using (var account = Registry.CurrentUser.CreateSubKey(AccountKey))
            using (var options = Registry.CurrentUser.CreateSubKey(OptionsKey))
            using (var client = Registry.CurrentUser.CreateSubKey(AddinHost.ClientKey))
            {
                account.DeleteValue("New Signature", false);
                account.DeleteValue("Reply-Forward Signature", false);
                options.DeleteValue("Send Pictures With Document", false);
                client.DeleteValue("OfficeOutlookDelayUpdateSettingsUntil", false);
            }

            var host = AddinHost.Start("outlook", true, Definition);
            Modal.Answer(DialogResult.OK, () => host.Addin().OfficeAddin.TryGetPresentationLayer(true));
            return host;
        }

        public static Outlook.ApplicationClass Outlook(this Host host)
        {
            return (Outlook.ApplicationClass)host.Application;
        }

        /// <summary>
        /// The buttons of the explorer's ribbon, by id.
        /// </summary>
        public static Dictionary<string, ADXRibbonButton> Buttons(this Host host)
        {
            return host.RibbonTabs.SelectMany(t => t.Controls.OfType<ADXRibbonGroup>()).SelectMany(g => g.Controls.OfType<ADXRibbonButton>()).ToDictionary(b => b.Id);
        }

        /// <summary>
        /// A mail in the inbox: one the user sent, so that a reply goes back to them.
        /// </summary>
        public static Outlook.MailItemClass Received(this Host host, string subject, string body)
        {
            var mail = (Outlook.MailItemClass)host.Outlook().CreateItem(Microsoft.Office.Interop.Outlook.OlItemType.olMailItem);
            mail.Subject = subject;
            mail.Body = body;
            mail.Send();
            return mail;
        }

        /// <summary>
        /// Chooses the signature Outlook adds to new mails ("New Signature") or to replies and
        /// forwards ("Reply-Forward Signature"), and writes its file.
        /// </summary>
        public static void ChooseSignature(string kind, string name, string html)
        {
            File.WriteAllText(Path.Combine(SignatureFolder, name + ".htm"), html);
            using (var account = Registry.CurrentUser.CreateSubKey(AccountKey))
            {
                account.SetValue(kind, Encoding.Unicode.GetBytes(name + "\0"));
            }
        }
    }
}
