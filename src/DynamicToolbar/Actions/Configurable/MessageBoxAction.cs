using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using System.Windows.Forms;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable
{
    /// <summary>
    /// Displays a message box with specified text,caption and buttons, and icon.
    /// </summary>
    public class MessageBoxAction : ConfigurableAction
    {
        /// <summary>Initializes a new instance of the MessageBoxAction class.</summary>
        public MessageBoxAction(string id)
            : base(id)
        {
        }

        /// <summary>Gets or sets the buttons that are displayed on the message box.</summary>
        public virtual MessageBoxButtons Buttons { get; set; }

        /// <summary>
        /// Gets or sets the text that is displayed in the title bar of the message box.
        /// </summary>
        public string Caption { get; set; }

        /// <summary>
        /// Gets or sets the default button for the message box, because default is the first button only.
        /// </summary>
        public MessageBoxDefaultButton DefaultButton { get; set; }

        /// <summary>
        /// Gets or sets the icon that is displayed by the message box, because default is the exclamation icon.
        /// </summary>
        public MessageBoxIcon Icon { get; set; } = MessageBoxIcon.Exclamation;

        /// <summary>Gets or sets the text to display in the message box.</summary>
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the default success result, because default is a DialogResult.OK
        /// </summary>
        public virtual DialogResult SuccessResult { get; set; } = DialogResult.OK;

        /// <inheritdoc/>
        protected override ActionCacheLevel DefaultCacheLevel => ActionCacheLevel.Run;

        /// <inheritdoc/>
        public override bool Execute(bool pressed)
        {
            // The text passes through the template formatter, so placeholders set by earlier
            // actions appear in the message.
            return MessageBox.Show(OfficeAddin.Instance.DynamicToolbar.MessageTemplateFormatter.FormatMessage(this.Text),
                this.Caption, this.Buttons, this.Icon, this.DefaultButton) == this.SuccessResult;
        }

        /// <inheritdoc/>
        protected override void LoadSettings(XmlSettingsReader settings)
        {
            // Each enum setting falls back to the current value. In the yes/no subclass the
            // getter-only overrides make the assignments to Buttons and SuccessResult have no
            // effect there.
            this.Buttons = settings.GetEnumSetting("buttons", this.Buttons);
            // The caption falls back to the fixed default text when none is configured.
            this.Caption = settings.GetLocalizedSetting("caption", "galvato");
            this.DefaultButton = settings.GetEnumSetting("defaultbutton", this.DefaultButton);
            this.Icon = settings.GetEnumSetting("icon", this.Icon);
            // The action succeeds only when the clicked button equals SuccessResult; any other
            // button, or closing the box, counts as failure.
            this.SuccessResult = settings.GetEnumSetting("successresult", this.SuccessResult);
            this.Text = settings.GetLocalizedSetting("text");
        }
    }
}
