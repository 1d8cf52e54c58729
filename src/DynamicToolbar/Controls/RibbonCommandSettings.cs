/*
 * Settings for a command that targets an existing ribbon control, with enabled, execute and handle
 * actions and a target kind. It has no parent container, so its id comes from customid, then
 * galvato_ plus Id, then a new GUID.
 */
using AddinExpress.MSO;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;
using System.Globalization;
using System.Xml;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Controls
{
    internal class RibbonCommandSettings : RibbonControlSettings, IEnabledAction, IExecuteAction, IHandleAction
    {
        #region Constructors

        public RibbonCommandSettings(string ribbonId) : this(ribbonId, element: null, culture: null, isExternalCall: false)
        { }

        public RibbonCommandSettings(string ribbonId, XmlElement element, CultureInfo culture, bool isExternalCall) : base(ribbonId, element, culture)
        {
            // Assigned after the base constructor has already run LoadXml, so LoadXml always sees
            // IsExternalCall as false.
            IsExternalCall = isExternalCall;
        }

        #endregion Constructors

        #region Properties

        public ADXRibbonCommandTarget ActionTarget { get; set; }
        public bool Enabled { get; set; }
        public string EnabledAction { get; set; }
        public string ExecuteAction { get; set; }
        public string HandleAction { get; set; }
        public bool IsExternalCall { get; }

        #endregion Properties

        #region Methods

        protected override void LoadXml(XmlSettingsReader reader)
        {
            base.LoadXml(reader);

            if (reader == null)
                return;

            // An unrecognized or missing actiontarget gives the enum's default value.
            ActionTarget = reader.GetEnumSetting(name: "actiontarget", default(ADXRibbonCommandTarget));
            Enabled = reader.GetBoolSetting(name: "enabled", defaultValue: true);
            EnabledAction = reader.GetActionSetting(name: "enabledaction", ActionType.Enabled, registerReference: true);
            ExecuteAction = reader.GetActionSetting(name: "executeaction", ActionType.Execute, registerReference: true);
            HandleAction = reader.GetActionSetting(name: "handleaction", ActionType.Handle, registerReference: true);
        } 

        #endregion Methods
    }
}
