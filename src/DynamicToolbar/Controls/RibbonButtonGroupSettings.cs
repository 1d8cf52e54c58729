/*
 * Settings for a ribbon button group with no properties of its own. GetControlType supplies
 * "ButtonGroup", so with container "galvato_group1" the generated id is
 * "galvato_group1_ButtonGroup" unless customid is set.
 */
using System.Globalization;
using System.Xml;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Controls
{
    internal class RibbonButtonGroupSettings : RibbonContainerSettings
    {
        #region Constructors

        public RibbonButtonGroupSettings(string ribbonId, string containerControlId) : this(ribbonId, containerControlId, element: null, culture: null)
        { }

        public RibbonButtonGroupSettings(string ribbonId, string containerControlId, XmlElement element, CultureInfo culture) : base(ribbonId, containerControlId, element, culture)
        { }

        #endregion Constructors

        #region Methods

        protected override string GetControlType()
        {
            return "ButtonGroup";
        } 
        #endregion Methods
    }
}
