/*
 * Reads a ribbon button's settings from XML: localized texts, image, size, state flags, and the
 * enabled, execute and pressed actions. Its id rule differs from other containers. A button with
 * an execute action gets an id built from that action and not scoped to the parent, so buttons
 * sharing one action share one id. RibbonMenuSettings derives from this class and inherits the
 * rule.
 */
using AddinExpress.MSO;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;
using System.Globalization;
using System.Xml;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Controls
{
    internal class RibbonButtonSettings : RibbonContainerSettings, IEnabledAction, IExecuteAction, IPressedAction, IRibbonImageControl
    {
        #region Constructors

        public RibbonButtonSettings(string ribbonId, string containerControlId) : this(ribbonId, containerControlId, element: null, culture: null)
        { }

        public RibbonButtonSettings(string ribbonId, string containerControlId, XmlElement element, CultureInfo culture) : base(ribbonId, containerControlId, element, culture)
        { }

        #endregion Constructors

        #region Properties

        public string Caption { get; set; }
        public string Description { get; set; }
        public bool Enabled { get; set; }
        public string EnabledAction { get; set; }
        public string ExecuteAction { get; set; }
        public string Image { get; set; }
        public string KeyTip { get; set; }
        public bool Pressed { get; set; }
        public string PressedAction { get; set; }
        public string ScreenTip { get; set; }
        public bool ShowCaption { get; set; }
        public ADXRibbonXControlSize Size { get; set; }
        public string SuperTip { get; set; }
        public bool ToggleButton { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Returns "Button" plus the processed execute action with includeParent false, so
        /// ExecuteAction "Save" gives "galvato_ButtonSave". A blank action falls back to the
        /// container rule, for example "galvato_group1_Button".
        /// </summary>
        protected override string GetControlAction(out bool includeParent)
        {
            includeParent = false;

            if (!string.IsNullOrWhiteSpace(ExecuteAction))
                return "Button" + ExecuteAction;

            return base.GetControlAction(out includeParent);
        }

        protected override string GetControlType()
        {
            return "Button";
        }

        protected override void LoadXml(XmlSettingsReader reader)
        {
            base.LoadXml(reader);

            if (reader == null)
                return;

            Caption = reader.GetLocalizedSetting(name: "caption", defaultValue: null);
            Description = reader.GetLocalizedSetting(name: "description", defaultValue: null);
            // Enabled and Pressed default to true and false here, but both stay false when the
            // settings are built without an element.
            Enabled = reader.GetBoolSetting(name: "enabled", defaultValue: true);
            EnabledAction = reader.GetActionSetting(name: "enabledaction", ActionType.Enabled, registerReference: true);
            ExecuteAction = reader.GetActionSetting(name: "executeaction", ActionType.Execute, registerReference: true);
            // Defaults to an empty string rather than null. It must be read before ShowCaption,
            // whose default depends on it.
            Image = reader.GetStringSetting(name: "image", defaultValue: string.Empty);
            KeyTip = reader.GetLocalizedSetting(name: "keytip", defaultValue: null);
            Pressed = reader.GetBoolSetting(name: "pressed", defaultValue: false);
            PressedAction = reader.GetActionSetting(name: "pressedaction", ActionType.Pressed, registerReference: true);
            ScreenTip = reader.GetLocalizedSetting(name: "screentip", defaultValue: null);
            // Without a showcaption attribute, the caption shows only when no image is given.
            // Image "save.png" gives false; no image gives true.
            ShowCaption = reader.GetBoolSetting(name: "showcaption", defaultValue: string.IsNullOrEmpty(Image));
            // Absent or unrecognized size text gives the enum's default value.
            Size = reader.GetEnumSetting(name: "size", default(ADXRibbonXControlSize));
            SuperTip = reader.GetLocalizedSetting(name: "supertip", defaultValue: null);
            ToggleButton = reader.GetBoolSetting(name: "togglebutton", defaultValue: false);
        } 

        #endregion Methods
    }
}
