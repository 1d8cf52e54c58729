/*
 * Wraps one XML element and a culture, and reads typed settings from the element's attributes;
 * most methods return a caller-supplied default when the attribute is absent. Localized settings
 * first look for a child element whose xml:lang matches the culture or one of its parents, then an
 * unmarked child, then the attribute. Action settings pass the raw text to the add-in's toolbar
 * for processing. Overloads taking an XmlElement read from that element instead of the wrapped one
 * but keep the reader's culture.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.DataTypes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar
{
    public class XmlSettingsReader
    {
        #region Constructors

        public XmlSettingsReader(XmlElement settingsElement, CultureInfo culture)
        {
            // Both arguments are required; a null culture or element throws ArgumentNullException.
            Culture = culture ?? throw new ArgumentNullException(nameof(culture));
            SettingsElement = settingsElement ?? throw new ArgumentNullException(nameof(settingsElement));
        }

        #endregion Constructors

        #region Properties

        public CultureInfo Culture { get; }
        public XmlElement SettingsElement { get; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// An absent attribute returns null without calling the toolbar. A present one, even if
        /// empty, goes to ProcessActionValue with the action type and registerReference.
        /// </summary>
        public string GetActionSetting(string name, ActionType actionType, bool registerReference = true)
        {
            string value = GetStringSetting(name);
            if (value == null)
                return null;

            return OfficeAddin.Instance.DynamicToolbar.ProcessActionValue(value, actionType, registerReference);
        }

        public bool GetBoolSetting(XmlElement element, string name, bool defaultValue)
        {
            // Convert.ToBoolean accepts only "true" or "false" in any letter case. Text such as
            // "1" or "yes" throws FormatException instead of falling back to the default.
            if (element.HasAttribute(name))
                return Convert.ToBoolean(element.GetAttribute(name));

            return defaultValue;
        }

        public bool GetBoolSetting(string name, bool defaultValue)
        {
            return GetBoolSetting(SettingsElement, name, defaultValue);
        }

        /// <summary>
        /// The nullable overload lets callers pass null as the default to learn that the attribute
        /// is absent; invalid text still throws.
        /// </summary>
        public bool? GetBoolSetting(string name, bool? defaultValue)
        {
            if (SettingsElement.HasAttribute(name))
                return Convert.ToBoolean(SettingsElement.GetAttribute(name));

            return defaultValue;
        }

        public IReadOnlyList<string> GetConditions()
        {
            // Selects direct children named condition that carry an action attribute; other
            // children are ignored.
            XmlNodeList conditionNodes = SettingsElement.SelectNodes("condition[@action]");
            if (conditionNodes == null || conditionNodes.Count == 0)
                return Array.Empty<string>();

            var result = new List<string>();

            foreach (var conditionNode in conditionNodes.OfType<XmlElement>())
            {
                var xml = new XmlSettingsReader(conditionNode, Culture);
                // Each condition is read by a new reader sharing this culture. It passes
                // registerReference false, unlike the control settings, which pass true.
                string action = xml.GetActionSetting("action", ActionType.Execute, registerReference: false);

                result.Add(action);
            }

            return result;
        }

        public DocumentPosition GetDocumentPositionSetting(string name, DocumentPosition defaultValue)
        {
            string value = GetStringSetting(name);
            // Whitespace-only text, or text the factory rejects, gives defaultValue.
            if (!string.IsNullOrWhiteSpace(value) && DocumentPosition.Factory.TryCreate(value, out DocumentPosition result))
                return result;

            return defaultValue;
        }

        public T GetEnumSetting<T>(XmlElement element, string name, T defaultValue) where T : struct, System.Enum
        {
            // Enum names match case-insensitively. Enum.TryParse also accepts numeric text, so "7"
            // parses even when no member has that value.
            if (element.HasAttribute(name) && Enum.TryParse(element.GetAttribute(name), ignoreCase: true, out T result))
                return result;

            return defaultValue;
        }

        public T GetEnumSetting<T>(string name, T defaultValue) where T : struct, System.Enum
        {
            return GetEnumSetting(SettingsElement, name, defaultValue);
        }

        public Guid GetGuidSetting(string name, Guid defaultValue)
        {
            // A missing attribute makes GetStringSetting return the default's text, which parses
            // back to defaultValue; unparsable text also gives defaultValue.
            if (Guid.TryParse(GetStringSetting(name, defaultValue.ToString()), out Guid result))
                return result;

            return defaultValue;
        }

        public int GetIntSetting(XmlElement element, string name, int defaultValue)
        {
            // Parsed with int.TryParse in the current culture, so text such as "12.5" or a number
            // beyond the int range gives defaultValue.
            if (element.HasAttribute(name) && int.TryParse(element.GetAttribute(name), out int result))
                return result;

            return defaultValue;
        }

        public int GetIntSetting(string name, int defaultValue)
        {
            return GetIntSetting(SettingsElement, name, defaultValue);
        }

        public int? GetIntSetting(string name, int? defaultValue) 
        {
            if (SettingsElement.HasAttribute(name) && int.TryParse(SettingsElement.GetAttribute(name), out int result))
                return result;

            return defaultValue;
        }

        public string GetLocalizedSetting(XmlElement element, string name, string defaultValue = null)
        {
            // A localized child element wins, even if its text is empty. Only when none is found
            // does the attribute, or failing that defaultValue, apply.
            return GetLocalizedNodeText(element, name, Culture) ?? GetStringSetting(element, name, defaultValue);
        }

        public string GetLocalizedSetting(string name, string defaultValue = null)
        {
            return GetLocalizedSetting(SettingsElement, name, defaultValue);
        }

        public string GetStringSetting(XmlElement element, string name, string defaultValue = null)
        {
            // A present but empty attribute returns an empty string, not defaultValue.
            if (element.HasAttribute(name))
                return element.GetAttribute(name);

            return defaultValue;
        }

        public string GetStringSetting(string name, string defaultValue = null)
        {
            return GetStringSetting(SettingsElement, name, defaultValue);
        }

        public bool? GetTriStateSetting(XmlElement element, string name, bool? defaultValue)
        {
            if (element.HasAttribute(name))
            {
                string value = element.GetAttribute(name);
                // Unlike GetBoolSetting, unrecognized text returns null instead of throwing:
                // "TRUE" gives true, while "yes" or an empty value gives null.
                if (string.Equals(value, bool.TrueString, StringComparison.OrdinalIgnoreCase))
                    return true;
                if (string.Equals(value, bool.FalseString, StringComparison.OrdinalIgnoreCase))
                    return false;
                return null;
            }

            return defaultValue;
        }

        public bool? GetTriStateSetting(string name, bool? defaultValue)
        {
            return GetTriStateSetting(SettingsElement, name, defaultValue);
        }

        public ValueSource GetValueSourceSetting(string name, ValueSource defaultValue)
        {
            string value = GetStringSetting(name);
            if (!string.IsNullOrWhiteSpace(value) && ValueSource.Factory.TryCreate(value, out ValueSource result))
                return result;

            return defaultValue;
        }

        /// <summary>
        /// Checks only the wrapped element's attributes, not localized child elements.
        /// </summary>
        public bool HasSetting(string name)
        {
            return SettingsElement.HasAttribute(name);
        }

        private XmlNode GetLocalizedNode(XmlElement element, string name, CultureInfo culture)
        {
            // Binding the xml prefix lets the XPath test xml:lang. The name table comes from the
            // wrapped element's document, even when another element is searched.
            var manager = new XmlNamespaceManager(SettingsElement.OwnerDocument.NameTable);
            manager.AddNamespace("xml", "http://www.w3.org/XML/1998/namespace");

            // Walks from the given culture up its parents and stops at the invariant culture,
            // whose Parent is itself, so that culture is never tried. For de-CH it tries "de-CH",
            // then "de"; for the invariant culture it goes straight to the fallback.
            while (!object.ReferenceEquals(culture.Parent, culture) && culture.Parent != null)
            {
                // The lang value is compared as an exact string, so "de-ch" in the XML would not
                // match the culture name "de-CH".
                XmlNode localizedNode = element.SelectSingleNode($"{name}[@xml:lang='{culture.Name}']", manager);
                if (localizedNode != null)
                    return localizedNode;

                culture = culture.Parent;
            }

            // The fallback searches the element argument for a child without xml:lang.
            return element.SelectSingleNode($"{name}[not(@xml:lang)]", manager);
        }

        private string GetLocalizedNodeText(XmlElement element, string name, CultureInfo culture)
        {
            XmlNode node = GetLocalizedNode(element, name, culture);

            if (node == null)
                return null;

            // InnerText joins the text of all descendants, so markup inside the localized element
            // is flattened into one string.
            return node.InnerText;
        }

        #endregion Methods
    }
}
