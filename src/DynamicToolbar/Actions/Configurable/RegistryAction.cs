/*
 * Returns a boolean read from the registry using a configured retrieve mode, defaulting to
 * CurrentUserToLocalMachine. When no subkey is configured, the subkey is the project-settings key
 * for the toolbar's LocalProjectName. The fallback for a missing value is DefaultValue, which is
 * true unless configured otherwise.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;

using Microsoft.Win32;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable
{
    public class RegistryAction : ConfigurableAction
    {
        #region Constructors

        public RegistryAction(string id)
            : base(id)
        {
        }

        #endregion Constructors

        #region Properties

        public bool DefaultValue { get; set; } = true;
        public string Name { get; set; }
        public RegistryRetrieveMode RegistryRetrieveMode { get; set; } = RegistryRetrieveMode.CurrentUserToLocalMachine;
        public string SubKey { get; set; }

        protected override ActionCacheLevel DefaultCacheLevel
        {
            get { return ActionCacheLevel.Run; }
        }

        #endregion Properties

        #region Methods

        public override bool Execute(bool pressed)
        {
            // The default subkey is built on every call, so a change to LocalProjectName is picked
            // up on the next call.
            return RegistrySettings.GetBoolValue(
                SubKey ?? $@"Software\galvato\Document Builder\Client\Project Settings\{OfficeAddin.Instance.DynamicToolbar.LocalProjectName}",
                Name,
                DefaultValue,
                RegistryRetrieveMode);
        }

        protected override void LoadSettings(XmlSettingsReader settings)
        {
            DefaultValue = settings.GetBoolSetting("defaultvalue", DefaultValue);
            Name = settings.GetStringSetting("name", null);
            // This setting key is written with capitals, unlike the other keys read here.
            RegistryRetrieveMode = settings.GetEnumSetting("RegistryRetrieveMode", RegistryRetrieveMode);
            // A missing "subkey" leaves SubKey null, which selects the project-settings path in
            // Execute.
            SubKey = settings.GetStringSetting("subkey", null);
        }

        #endregion Methods
    }
}
