/*
 * Runs a configured action only if the toolbar has it registered, and otherwise falls back to a
 * message or to silence. This lets a configuration refer to actions that only some add-in builds
 * provide. Settings fill the target action id, the message text and caption, and the Silent flag.
 * A missing target returns false.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using System.Windows.Forms;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable
{
    [ExecuteOnly]
    public class AddinVersionDependentAction : ConfigurableAction
    {
        #region Constructors

        public AddinVersionDependentAction(string id)
            : base(id)
        {
        }

        #endregion Constructors

        #region Properties

        public string Action { get; set; }
        public string Caption { get; set; }
        public bool Silent { get; set; }
        public string Text { get; set; }

        protected override ActionCacheLevel DefaultCacheLevel
        {
            get { return ActionCacheLevel.Run; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// When the action exists, its value is returned as is; this action adds nothing to it.
        /// </summary>
        public override bool Execute(bool pressed)
        {
            if (OfficeAddin.Instance.DynamicToolbar.HasAction(Action))
            {
                return OfficeAddin.Instance.DynamicToolbar.ExecuteActionValue(Action);
            }

            // With Silent set, a missing action only returns false and shows no message.
            if (!Silent)
            {
                // A missing text or caption falls back to a translated default message and to
                // "galvato".
                string text = Text ?? OfficeAddinTranslator.GetTranslation("DynamicToolbar.ErrorMissingAddinVersionDependentAction");
                string caption = Caption ?? "galvato";

                MessageBox.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            return false;
        }

        protected override void LoadSettings(XmlSettingsReader settings)
        {
            // The target is resolved as an Execute-type action setting.
            Action = settings.GetActionSetting("action", ActionType.Execute, false);
            Caption = settings.GetLocalizedSetting("caption", null);
            Text = settings.GetLocalizedSetting("text", null);
            // Passing the current value as the fallback keeps Silent false unless the setting is
            // given.
            Silent = settings.GetBoolSetting("silent", Silent);
        }

        #endregion Methods
    }
}
