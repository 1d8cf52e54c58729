using System.Windows.Forms;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable
{
    /// <summary>
    /// Displays a message box with specified text, caption and yes/no buttons, exclamation icon.
    /// </summary>
    internal class MessageBoxYesNoAction : MessageBoxAction
    {
        /// <summary>Initializes a new instance of the MessageBoxYesNoAction class.</summary>
        public MessageBoxYesNoAction(string id)
            : base(id)
        {
        }

        /// <inheritdoc/>
        public override MessageBoxButtons Buttons => MessageBoxButtons.YesNo;

        /// <inheritdoc/>
        public override DialogResult SuccessResult => DialogResult.Yes;
    }
}
