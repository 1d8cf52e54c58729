/*
 * Settings for a separator line inside a menu, which may carry a localized caption. Its generated
 * id is the container id plus "_MenuSeparator", identical for every menu separator in the same
 * menu unless customid is set.
 */
using System.Globalization;
using System.Xml;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Controls
{
    internal class RibbonMenuSeparatorSettings : RibbonContainerSettings
    {
        #region Constructors

        public RibbonMenuSeparatorSettings(string ribbonId, string containerControlId) : this(ribbonId, containerControlId, element: null, culture: null)
        { }

        public RibbonMenuSeparatorSettings(string ribbonId, string containerControlId, XmlElement element, CultureInfo culture) : base(ribbonId, containerControlId, element, culture)
        { }

        #endregion Constructors

        #region Properties

        public string Caption { get; set; }

        #endregion Properties

        #region Methods

        protected override string GetControlType()
        {
            return "MenuSeparator";
        }

        protected override void LoadXml(XmlSettingsReader reader)
        {
            base.LoadXml(reader);

            if (reader == null)
                return;

            // Null when neither a matching child element nor a caption attribute exists.
            Caption = reader.GetLocalizedSetting(name: "caption", defaultValue: null);
        } 
        #endregion Methods
    }
}
