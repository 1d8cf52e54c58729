using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;
using Microsoft.Office.Interop.Outlook;
using galvato.MicrosoftOfficeAddin.OfficeOutlook;
using galvato.MicrosoftOfficeAddin.Services;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.Outlook
{
    /// <summary>
    /// Executes an action that inserts a signature into a MailItem document.
    /// </summary>
    [ExecuteOnly]
    [SupportedHosts(Outlook = true)]
    public class OutlookMailItemSignatureAction : ConfigurableHostAction, IActionVariables
    {
        /// <summary>Initializes a new instance of the OutlookMailItemSignatureAction class.</summary>
        public OutlookMailItemSignatureAction(string id)
            : base(id)
        {
        }

        /// <summary>Gets or sets the preferred action of the signature.</summary>
        public OutlookMailItemSignatureActionType Action { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to run this action on the MailItem, if the From param is changed.
        /// </summary>
        public bool EventFromChanged { get; set; }
        
        /// <summary>Gets or sets the template path.</summary>
        public string Path { get; set; }

        /// <summary>Gets or sets the variables in document builder format.</summary>
        public string Variables { get; set; }

        /// <inheritdoc/>
        protected override ActionCacheLevel DefaultCacheLevel => ActionCacheLevel.None;

        /// <summary>
        /// Inserts a signature into a MailItem document base on the specified settings.
        /// </summary>
        /// <param name="mailItem">Mail Item to update.</param>
        /// <param name="propertyMailItem">Mail Item where to get properties.</param>
        /// <param name="preferSentOnBehalfOf">
        /// A value indicating whether the sent-on-behalf-of sender is preferred when reading built-in variables.
        /// </param>
        public void UpdateMailItem(_MailItem mailItem, _MailItem propertyMailItem, bool preferSentOnBehalfOf)
        {
            // Fetches the service before the handler is set, since the template run below is what
            // triggers the handler.
            SystemService systemService = this.OfficeAddin.GetService<SystemService>();
            // The handler must be registered before ExecuteObject runs so that the produced file
            // is written into mailItem. For any action other than New, the second argument is
            // true.
            this.OfficeAddin.PresentationLayer.TransactionFileInformationHandler = file =>
                OutlookMailItemHelper.UpdateSignature(mailItem, this.OfficeAddin, this.Action != OutlookMailItemSignatureActionType.New, file);
            global::galvato.MicrosoftOfficeAddin.Services.Collection collection = null;
            // Built-in variables are read from propertyMailItem, the original mail, while the
            // signature goes into mailItem, which can be a reply or forward.
            if (this.OfficeAddin.DynamicToolbar.TryGetVariables(this.Variables,
                out ActionVariables actionVariables))
                collection = actionVariables.GetVariablesAsCollection(index => OutlookMailItemHelper.GetBuiltInVariable(index, propertyMailItem, this.Action, preferSentOnBehalfOf));
            else
                collection = new global::galvato.MicrosoftOfficeAddin.Services.Collection();
            string format;
            // The output format follows the body format of the target mail. HTML and unspecified
            // formats both fall back to mhtml.
            switch (mailItem.BodyFormat)
            {
                case OlBodyFormat.olFormatPlain:
                    format = "txt";
                    break;
                case OlBodyFormat.olFormatRichText:
                    format = "rtf";
                    break;
                default:
                    format = "mhtml";
                    break;
            }
            // OutputFormat is added last, so it overrides any variable of the same name.
            collection.Add("OutputFormat", format);
            systemService.ExecuteObject(this.Path, null, collection.Dictionary);
        }

        /// <inheritdoc/>
        protected override bool DoExecute(bool pressed)
        {
            // Without a template path there is nothing to run, so the action fails and no mail is
            // created.
            if (string.IsNullOrWhiteSpace(this.Path))
                return false;
            // Without a mail selected for reply or forward there is no mail to update, so the
            // action fails.
            if (!this.CreateMailItem(out _MailItem sourceMailItem, out _MailItem workMailItem))
                return false;
            // The action is attached to the mail before updating, so later events on that item can
            // find this action.
            this.OfficeAddin.AddDynamicToolbarObjectAction(workMailItem, this);
            this.UpdateMailItem(workMailItem, sourceMailItem, false);
            // Detaches the action if the mail is not open in any inspector, which covers a mail
            // the user cancelled or one never displayed.
            this.CloseCancelledMailItem(workMailItem);
            return true;
        }

        /// <inheritdoc/>
        protected override ActionRequirement GetRequirements()
        {
            return ActionRequirement.None;
        }

        /// <inheritdoc/>
        protected override void LoadSettings(XmlSettingsReader settings)
        {
            this.Action = settings.GetEnumSetting("action", OutlookMailItemSignatureActionType.New);
            this.EventFromChanged = settings.GetBoolSetting("eventfromchanged", false);
            this.Path = settings.GetStringSetting("path");
            this.Variables = settings.GetStringSetting("variables");
        }

        private void CloseCancelledMailItem(_MailItem mailItem)
        {
            // Open mails are compared by COM reference to find out whether the item is still being
            // edited.
            foreach (Inspector inspector in this.OfficeAddin.OutlookApplication.Inspectors)
            {
                if (inspector.CurrentItem == mailItem)
                    return;
            }
            this.OfficeAddin.RemoveDynamicToolbarObjectAction(mailItem);
        }

        private bool CreateMailItem(out _MailItem sourceMailItem, out _MailItem workMailItem)
        {
            if (this.Action == OutlookMailItemSignatureActionType.New)
            {
                // For New, the source and the target are the same fresh mail.
                sourceMailItem = this.OfficeAddin.OutlookApplication.CreateItem(OlItemType.olMailItem);
                workMailItem = sourceMailItem;
                return true;
            }
            sourceMailItem = null;
            workMailItem = null;
            // An open inspector takes precedence. Only when no inspector is active is the explorer
            // selection used.
            Inspector inspector = this.OfficeAddin.OutlookApplication.ActiveInspector();
            if (inspector != null)
            {
                if (inspector.CurrentItem is _MailItem)
                    sourceMailItem = inspector.CurrentItem as _MailItem;
            }
            else
            {
                var explorer = this.OfficeAddin.OutlookApplication.ActiveExplorer();
                if (explorer.Selection.Count > 0)
                    sourceMailItem = explorer.Selection[1] as _MailItem;
            }
            if (sourceMailItem == null)
                return false;
            switch (this.Action)
            {
                case OutlookMailItemSignatureActionType.Forward:
                    workMailItem = sourceMailItem.Forward();
                    break;
                case OutlookMailItemSignatureActionType.ReplyAll:
                    workMailItem = sourceMailItem.ReplyAll();
                    break;
                // Every action other than Forward and ReplyAll, including values not listed here,
                // produces a plain reply.
                default:
                    workMailItem = sourceMailItem.Reply();
                    break;
            }
            return true;
        }
    }
}
