/*
 * Settings for a ribbon menu, extending the button settings with an item size and a localized
 * title. GetControlType gives "Menu", but the inherited GetControlAction still yields
 * "galvato_Button" plus the execute action when one is set.
 */
using AddinExpress.MSO;
using System.Globalization;
using System.Xml;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Controls
{
    internal class RibbonMenuSettings : RibbonButtonSettings
    {
        #region Constructors

        public RibbonMenuSettings(string ribbonId, string containerControlId) : this(ribbonId, containerControlId, element: null, culture: null)
        { }

        public RibbonMenuSettings(string ribbonId, string containerControlId, XmlElement element, CultureInfo culture) : base(ribbonId, containerControlId, element, culture)
        { }

        #endregion Constructors

        #region Properties

        public ADXRibbonXItemSize ItemSize { get; set; }
        public string Title { get; set; }

        #endregion Properties

        #region Methods

        protected override string GetControlType()
        {
            return "Menu";
        }

        protected override void LoadXml(XmlSettingsReader reader)
        {
            base.LoadXml(reader);

            if (reader == null)
                return;

            // Unrecognized or missing itemsize text gives the enum's default value.
            ItemSize = reader.GetEnumSetting(name: "itemsize", default(ADXRibbonXItemSize));
            Title = reader.GetLocalizedSetting(name: "title", defaultValue: null);
        }

        #endregion Methods
    }
}
