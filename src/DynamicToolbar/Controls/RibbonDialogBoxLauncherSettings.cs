/*
 * Settings for a dialog box launcher inside a ribbon group: enabled and execute actions plus a
 * localized screen tip and super tip. Its id follows the container rule with type "DialogBox", for
 * example "galvato_group1_DialogBox". The button rule is not inherited, so an execute action does
 * not change the id.
 */
using AddinExpress.MSO;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;
using System.Globalization;
using System.Xml;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Controls
{
    internal class RibbonDialogBoxLauncherSettings : RibbonContainerSettings, IEnabledAction, IExecuteAction
    {
        #region Constructors

        public RibbonDialogBoxLauncherSettings(string ribbonId, string containerControlId) : this(ribbonId, containerControlId, element: null, culture: null)
        { }

        public RibbonDialogBoxLauncherSettings(string ribbonId, string containerControlId, XmlElement element, CultureInfo culture) : base(ribbonId, containerControlId, element, culture)
        { }

        #endregion Constructors

        #region Properties

        public bool Enabled { get; set; }
        public string EnabledAction { get; set; }
        public string ExecuteAction { get; set; }
        public string KeyTip { get; set; }
        public string ScreenTip { get; set; }
        public string SuperTip { get; set; }

        #endregion Properties

        #region Methods

        protected override string GetControlType()
        {
            return "DialogBox";
        }

        protected override void LoadXml(XmlSettingsReader reader)
        {
            base.LoadXml(reader);

            if (reader == null)
                return;

            // Defaults to true from XML; without an element, Enabled stays false.
            Enabled = reader.GetBoolSetting(name: "enabled", defaultValue: true);
            EnabledAction = reader.GetActionSetting(name: "enabledaction", ActionType.Enabled, registerReference: true);
            ExecuteAction = reader.GetActionSetting(name: "executeaction", ActionType.Execute, registerReference: true);
            // ScreenTip and SuperTip prefer a child element in the culture chain over the
            // attribute.
            ScreenTip = reader.GetLocalizedSetting(name: "screentip", defaultValue: null);
            SuperTip = reader.GetLocalizedSetting(name: "supertip", defaultValue: null);
        }

        #endregion Methods
    }
}
