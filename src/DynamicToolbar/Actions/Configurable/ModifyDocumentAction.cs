/*
 * Forwards a configured command string to the add-in's built-in ModifyDocument action and returns
 * its result. An editable system selection is required before it runs, and the action reports no
 * caching.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable
{
    [ExecuteOnly]
    public class ModifyDocumentAction : ConfigurableHostAction
    {
        #region Constructors

        public ModifyDocumentAction(string id)
            : base(id)
        {
        }

        #endregion Constructors

        #region Properties

        public string Command { get; set; }

        protected override ActionCacheLevel DefaultCacheLevel
        {
            get { return ActionCacheLevel.None; }
        }

        #endregion Properties

        #region Methods

        protected override bool DoExecute(bool pressed)
        {
            // The pressed flag is ignored; only Command is passed on.
            return OfficeAddin.ExecuteBuiltInAction(BuiltInActionType.ModifyDocument, Command);
        }

        protected override ActionRequirement GetRequirements()
        {
            return ActionRequirement.EditableSystemSelection;
        }

        protected override void LoadSettings(XmlSettingsReader settings)
        {
            // Without a "command" setting, Command is null and is forwarded as null.
            Command = settings.GetStringSetting("command", null);
        }

        #endregion Methods
    }
}
