using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.Outlook
{
    /// <summary>
    /// Executes an action that inserts a signature into the current or a new MailItem.
    /// </summary>
    [ExecuteOnly]
    [SupportedHosts(Outlook = true)]
    public class OutlookSignatureAction : ConfigurableHostAction
    {
        /// <summary>Initializes a new instance of the OutlookSignatureAction class.</summary>
        public OutlookSignatureAction(string id)
            : base(id)
        {
        }

        /// <summary>Gets the preferred action of the signature.</summary>
        public OutlookSignatureActionType Action { get; private set; }

        /// <summary>Gets or sets the friendly template name.</summary>
        public string Name { get; set; }

        /// <inheritdoc/>
        protected override ActionCacheLevel DefaultCacheLevel => ActionCacheLevel.None;

        /// <inheritdoc/>
        protected override bool DoExecute(bool pressed)
        {
            // Default opens a new mail through the dispatcher and always reports success, whatever
            // happened.
            switch (this.Action)
            {
                case OutlookSignatureActionType.Default:
                    this.OfficeAddin.OutlookDispatcher.New();
                    return true;
                case OutlookSignatureActionType.Local:
                    // Local and New both pass the configured name, which can be null when unset.
                    return this.OfficeAddin.OutlookDispatcher.ExecuteLocalSignature(this.Name);
                case OutlookSignatureActionType.New:
                    return this.OfficeAddin.OutlookDispatcher.ExecuteSignature(this.Name);
                default:
                    // Any unrecognized action value makes the action fail without doing anything.
                    return false;
            }
        }

        /// <inheritdoc/>
        protected override ActionRequirement GetRequirements()
        {
            return ActionRequirement.None;
        }

        /// <inheritdoc/>
        protected override void LoadSettings(XmlSettingsReader settings)
        {
            // The action falls back to Local when the setting is absent. The setter is private, so
            // only loading settings can change it.
            this.Action = settings.GetEnumSetting("action", OutlookSignatureActionType.Local);
            this.Name = settings.GetStringSetting("name");
        }
    }
}
