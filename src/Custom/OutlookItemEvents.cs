using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.Outlook;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace galvato.MicrosoftOfficeAddin.Custom
{
    /// <summary>
    /// Follows the events of one Outlook item at a time (the selected or inspected mail). When the
    /// sender of a mail that a signature action created changes, and that action asks for it
    /// (eventfromchanged), the action puts the signature for the new sender into the mail.
    /// </summary>
    public class OutlookItemEvents
    {
        private readonly OfficeAddin _officeAddin;

        public OutlookItemEvents(AddinModule addinModule, OfficeAddin officeAddin)
        {
            _officeAddin = officeAddin;
        }

        /// <summary>
        /// The item connected to, or null.
        /// </summary>
        public object ItemObj { get; private set; }

        /// <summary>
        /// Drops the item connected to before and connects to this one; with handleEvents its
        /// property changes are followed.
        /// </summary>
        public void ConnectTo(object item, bool handleEvents)
        {
            RemoveConnection();
            ItemObj = item;
            if (handleEvents && item is Outlook.ItemEvents_10_Event events)
            {
                events.PropertyChange += ItemPropertyChange;
            }
        }

        public void RemoveConnection()
        {
            if (ItemObj is Outlook.ItemEvents_10_Event events)
            {
                events.PropertyChange -= ItemPropertyChange;
            }

            ItemObj = null;
        }

        private void ItemPropertyChange(string name)
        {
            // The sender is the account the mail is sent with, or the name it is sent on behalf of.
            if (name != "SendUsingAccount" && name != "SentOnBehalfOfName")
            {
                return;
            }

            if (ItemObj is Outlook._MailItem mailItem
                && _officeAddin.GetDynamicToolbarObjectAction(mailItem) is OutlookMailItemSignatureAction action
                && action.EventFromChanged)
            {
                action.UpdateMailItem(mailItem, mailItem, true);
            }
        }
    }
}
