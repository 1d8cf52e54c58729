/*
 * Base for control settings read from XML. The constructor first calls SetDefaults. Then, only
 * when an element is given, it wraps the element and culture in an XmlSettingsReader and calls
 * LoadXml, which subclasses extend after calling the base.
 */
using System.Globalization;
using System.Xml;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Controls
{
    public abstract class DynamicControlSettings
    {
        #region Constructors

        protected DynamicControlSettings() : this(element: null, culture: null)
        { }

        protected DynamicControlSettings(XmlElement element, CultureInfo culture)
        {
            // Both virtual calls dispatch to overrides before any derived constructor body runs,
            // so overrides can't rely on values that such a body assigns.
            SetDefaults();

            // A non-null element with a null culture makes the XmlSettingsReader constructor throw
            // ArgumentNullException.
            if (element != null)
                LoadXml(new XmlSettingsReader(element, culture));
        }

        #endregion Constructors

        #region Properties

        public string Id { get; set; }

        #endregion Properties

        #region Methods

        protected virtual void LoadXml(XmlSettingsReader reader)
        {
            if (reader == null)
                return;

            Id = reader.GetStringSetting(name: "id", defaultValue: null);
        }

        protected virtual void SetDefaults()
        { }

        #endregion Methods
    }
}
