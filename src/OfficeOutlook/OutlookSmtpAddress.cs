/*
 * Looks up SMTP addresses for Outlook mail recipients, senders and typed address text through the
 * Outlook object model. Recipient and sender lookups read the MAPI SMTP property through a
 * property accessor, which is released afterwards. Typed text is resolved in the MAPI namespace,
 * and the address is taken in one of three ways depending on the entry type. The COM objects this
 * code creates are released in finally blocks, and failures on the typed-text path are reported
 * and give null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Outlook;

namespace galvato.MicrosoftOfficeAddin.OfficeOutlook
{
    internal static class OutlookSmtpAddress
    {
        /// <summary>
        /// MAPI property tag passed to PropertyAccessor.GetProperty by ReadSmtpAddress and by the
        /// fallback in GetSmtpAddress.
        /// </summary>
        private const string PR_SMTP_ADDRESS = "http://schemas.microsoft.com/mapi/proptag/0x39FE001E";

        public static string GetAllRecipients(_MailItem mailItem, OlMailRecipientType type)
        {
            // Recipient.Type is an int, so the enum is cast before comparing.
            IEnumerable<Recipient> result = from r in mailItem.Recipients.OfType<Recipient>()
                                            where r.Type == (int)type
                                            select r;
            // Addresses are joined with semicolons; with no matching recipients the result is an
            // empty string.
            return string.Join(";", result.Select(r => GetRecipient(r)).ToArray());
        }

        public static string GetRecipient(Recipient recipient)
        {
            return ReadSmtpAddress(recipient.PropertyAccessor);
        }

        public static string GetSender(_MailItem mailItem)
        {
            AddressEntry sender = mailItem.Sender;
            try
            {
                // The sender entry stays referenced until its accessor has been read, and it is
                // released even if the read throws.
                return ReadSmtpAddress(sender.PropertyAccessor);
            }
            finally
            {
                sender.TryReleaseComObject();
            }
        }

        /// <summary>
        /// Reads the SMTP address property through the accessor, then releases the accessor.
        /// </summary>
        private static string ReadSmtpAddress(PropertyAccessor propertyAccessor)
        {
            try
            {
                return propertyAccessor.GetProperty(PR_SMTP_ADDRESS).ToString();
            }
            finally
            {
                propertyAccessor.TryReleaseComObject();
            }
        }

        public static string GetSmtpAddress(string addressInput)
        {
            OfficeAddinLogger.Logger.Information("GetSmtpAddress from {AddressInput}", addressInput);
            // Blank input returns null before any Outlook object is touched.
            if (string.IsNullOrWhiteSpace(addressInput))
            {
                return null;
            }
            NameSpace @namespace = null;
            Recipient recipient = null;
            AddressEntry addressEntry = null;
            ExchangeUser exchangeUser = null;
            PropertyAccessor propertyAccessor = null;
            try
            {
                @namespace = OfficeAddin.Instance.OutlookApplication.GetNamespace("MAPI");
                // In offline mode a warning event is raised and no resolution is tried.
                if (@namespace.Offline)
                {
                    OfficeAddinEventHelper.HandleEvent(OfficeAddinEventId.OfficeOutlookWarningOfflineMode);
                    return null;
                }
                recipient = @namespace.CreateRecipient(addressInput);
                // If the name cannot be resolved, control falls through to the final null return.
                recipient.Resolve();
                if (recipient.Resolved)
                {
                    addressEntry = recipient.AddressEntry;
                    if (addressEntry != null)
                    {
                        // Exchange and remote Exchange users give their primary SMTP address, or
                        // null when no Exchange user is returned.
                        if (addressEntry.AddressEntryUserType == OlAddressEntryUserType.olExchangeUserAddressEntry || addressEntry.AddressEntryUserType == OlAddressEntryUserType.olExchangeRemoteUserAddressEntry)
                        {
                            exchangeUser = addressEntry.GetExchangeUser();
                            return exchangeUser?.PrimarySmtpAddress;
                        }
                        if (addressEntry.AddressEntryUserType == OlAddressEntryUserType.olSmtpAddressEntry)
                        {
                            return addressEntry.Address;
                        }
                        // Entry types other than Exchange and SMTP fall back to the MAPI property.
                        propertyAccessor = addressEntry.PropertyAccessor;
                        return propertyAccessor.GetProperty(PR_SMTP_ADDRESS);
                    }
                }
            }
            catch (System.Exception ex)
            {
                OfficeAddinEventHelper.HandleException(OfficeAddinEventId.OfficeOutlookExceptionGetSmtpAddress, ex);
            }
            finally
            {
                // Objects are released in reverse order of acquisition; any that were never
                // reached are still null here.
                propertyAccessor.TryReleaseComObject();
                exchangeUser.TryReleaseComObject();
                addressEntry.TryReleaseComObject();
                recipient.TryReleaseComObject();
                @namespace.TryReleaseComObject();
            }
            return null;
        }
    }
}
