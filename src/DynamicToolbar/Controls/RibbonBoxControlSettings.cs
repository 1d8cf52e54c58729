/*
 * Settings for a ribbon box container, adding a box style to the shared container settings. Its
 * generated id is the container id plus "_Box", so two boxes in the same container get the same id
 * unless one sets customid.
 */
using AddinExpress.MSO;
using System.Globalization;
using System.Xml;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Controls
{
    internal class RibbonBoxControlSettings : RibbonContainerSettings
    {
        #region Constructors

        public RibbonBoxControlSettings(string ribbonId, string containerControlId) : this(ribbonId, containerControlId, element: null, culture: null)
        { }

        public RibbonBoxControlSettings(string ribbonId, string containerControlId, XmlElement element, CultureInfo culture) : base(ribbonId, containerControlId, element, culture)
        { }

        #endregion Constructors

        #region Properties

        public ADXRibbonXBoxStyle BoxStyle { get; set; }

        #endregion Properties

        #region Methods

        protected override string GetControlType()
        {
            return "Box";
        }

        protected override void LoadXml(XmlSettingsReader reader)
        {
            base.LoadXml(reader);

            if (reader == null)
                return;

            // Matched case-insensitively against the enum names. Absent or unrecognized text gives
            // the enum's default value.
            BoxStyle = reader.GetEnumSetting(name: "boxstyle", default(ADXRibbonXBoxStyle));
        } 

        #endregion Methods
    }
}
