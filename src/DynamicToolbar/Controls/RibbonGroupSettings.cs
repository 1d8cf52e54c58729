/*
 * Settings for a ribbon group inside a tab: caption, image and two layout flags. Its id is the
 * container id plus "_Group" unless customid is set.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;
using System.Globalization;
using System.Xml;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Controls
{
    internal class RibbonGroupSettings : RibbonContainerSettings, IRibbonImageControl
    {
        #region Constructors

        public RibbonGroupSettings(string ribbonId, string containerControlId) : this(ribbonId, containerControlId, element: null, culture: null)
        { }

        public RibbonGroupSettings(string ribbonId, string containerControlId, XmlElement element, CultureInfo culture) : base(ribbonId, containerControlId, element, culture)
        { }

        #endregion Constructors

        #region Properties

        public bool AutoScale { get; set; }
        public string Caption { get; set; }
        public bool CenterVertically { get; set; }
        public string Image { get; set; }

        #endregion Properties

        #region Methods

        protected override string GetControlType()
        {
            return "Group";
        }

        protected override void LoadXml(XmlSettingsReader reader)
        {
            base.LoadXml(reader);

            if (reader == null)
                return;

            // Both layout flags default to false when absent.
            AutoScale = reader.GetBoolSetting(name: "autoscale", defaultValue: false);
            Caption = reader.GetLocalizedSetting(name: "caption", defaultValue: null);
            CenterVertically = reader.GetBoolSetting(name: "centervertically", defaultValue: false);
            // Unlike the button's image, this one is read as a localized setting, so a child image
            // element per xml:lang can choose a different image per culture. If absent, it is
            // null.
            Image = reader.GetLocalizedSetting(name: "image", defaultValue: null);
        }

        #endregion Methods
    }
}
