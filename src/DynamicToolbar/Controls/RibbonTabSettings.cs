/*
 * Settings for a ribbon tab, read from XML: localized caption, context, placement, key tip and
 * visibility. A tab has no parent container, so its id comes from customid, then galvato_ plus Id,
 * then a new GUID.
 */
using AddinExpress.MSO;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;
using System.Globalization;
using System.Xml;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Controls
{
    internal class RibbonTabSettings : RibbonControlSettings, IVisibleAction
    {
        #region Constructors

        public RibbonTabSettings(string ribbonId) : this(ribbonId, element: null, cultureInfo: null)
        { }

        public RibbonTabSettings(string ribbonId, XmlElement element, CultureInfo cultureInfo) : base(ribbonId, element, cultureInfo)
        { }

        #endregion Constructors

        #region Properties

        public string Caption { get; set; }
        public string Context { get; set; }
        public string InsertAfter { get; set; }
        public string InsertBefore { get; set; }
        public string KeyTip { get; set; }
        public bool Visible { get; set; }
        public string VisibleAction { get; set; }

        #endregion Properties

        #region Methods

        protected override void LoadXml(XmlSettingsReader reader)
        {
            base.LoadXml(reader);

            if (reader == null)
                return;

            Caption = reader.GetLocalizedSetting(name: "caption", defaultValue: null);
            Context = reader.GetStringSetting(name: "context", defaultValue: null);
            InsertAfter = reader.GetStringSetting(name: "insertafter", defaultValue: null);
            InsertBefore = reader.GetStringSetting(name: "insertbefore", defaultValue: null);
            // Read as a plain attribute, so unlike Caption it is not localized through child
            // elements.
            KeyTip = reader.GetStringSetting(name: "keytip", defaultValue: null);
            // Unlike container controls, no HasVisible flag records whether this attribute was
            // present.
            Visible = reader.GetBoolSetting(name: "visible", defaultValue: true);
            VisibleAction = reader.GetActionSetting(name: "visibleaction", ActionType.Visible, registerReference: true);
        }

        #endregion Methods
    }
}
