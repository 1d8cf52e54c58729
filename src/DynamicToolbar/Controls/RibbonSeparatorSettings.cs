/*
 * Settings for a plain ribbon separator with no properties of its own. With container
 * "galvato_group1" the id is "galvato_group1_Separator", the same for each separator in that
 * container unless customid differs.
 */
using System.Globalization;
using System.Xml;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Controls
{
    internal class RibbonSeparatorSettings : RibbonContainerSettings
    {
        #region Constructors

        public RibbonSeparatorSettings(string ribbonId, string containerControlId) : this(ribbonId, containerControlId, element: null, culture: null)
        { }

        public RibbonSeparatorSettings(string ribbonId, string containerControlId, XmlElement element, CultureInfo culture) : base(ribbonId, containerControlId, element, culture)
        { }

        #endregion Constructors

        #region Methods

        protected override string GetControlType()
        {
            return "Separator";
        } 
        #endregion Methods
    }
}
