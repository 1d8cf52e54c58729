/*
 * Base for all ribbon control settings. It requires a ribbon id, reads an optional customid, and
 * resolves the final control id through GetControlId.
 */
using AddinExpress.MSO;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using System;
using System.Globalization;
using System.Xml;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Controls
{
    internal abstract class RibbonControlSettings : DynamicControlSettings
    {
        #region Constructors

        public RibbonControlSettings(string ribbonId, XmlElement element, CultureInfo culture) : base(element, culture)
        {
            // An empty string throws too. The check runs after LoadXml, because the base
            // constructor has already loaded the element.
            if (string.IsNullOrEmpty(ribbonId))
                throw new ArgumentNullException(nameof(ribbonId));

            RibbonId = ribbonId;
        }

        #endregion Constructors

        #region Properties

        public string CustomId { get; private set; }
        public string RibbonId { get; private set; }

        #endregion Properties

        #region Methods

        public string GetControlId()
        {
            // Resolution order is customid, then the subclass id, then galvato_ plus Id, then a
            // GUID.
            if (!string.IsNullOrWhiteSpace(CustomId))
                return CustomId;

            string name = GetControlIdInternal();
            if (!string.IsNullOrWhiteSpace(name))
                return name;

            name = Id;
            // With no Id, each call creates a new 32-digit GUID, so the result differs from call
            // to call. Callers needing a stable id must keep the first result.
            if (string.IsNullOrWhiteSpace(name))
                name = Guid.NewGuid().ToString("N");

            // For example, Id "save" gives "galvato_save".
            return $"galvato_{name}";
        }

        protected virtual string GetControlIdInternal()
        {
            return string.Empty;
        }

        protected override void LoadXml(XmlSettingsReader reader)
        {
            base.LoadXml(reader);

            if (reader == null)
                return;

            CustomId = reader.GetStringSetting(name: "customid", defaultValue: null);
        }

        #endregion Methods
    }
}
