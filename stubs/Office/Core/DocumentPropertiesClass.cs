// Stand-in for Office's shared library (Microsoft.Office.Core): a document's built-in or custom properties.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace Microsoft.Office.Core
{
    /// <summary>
    /// The properties of one document, in the order they were added; names match case-insensitively.
    /// </summary>
    public class DocumentPropertiesClass : DocumentProperties
    {
        private readonly List<DocumentPropertyClass> _properties = new List<DocumentPropertyClass>();

        /// <summary>
        /// Raised when a property is added, deleted or given a new value (the document is then unsaved).
        /// </summary>
        public event Action Changed;

        public DocumentProperty this[object Index]
        {
            get
            {
                if (Index is string name)
                {
                    return Find(name) ?? throw new ArgumentException("No document property named " + name + ".");
                }
                int position = Convert.ToInt32(Index, CultureInfo.InvariantCulture);
                if (position < 1 || position > _properties.Count)
                {
                    throw new ArgumentOutOfRangeException(nameof(Index));
                }
                return _properties[position - 1];
            }
        }

        public int Count => _properties.Count;

        public DocumentProperty Add(string Name, bool LinkToContent, object Type, object Value, object LinkSource)
        {
            if (Find(Name) != null)
            {
                throw new COMException("A document property named " + Name + " already exists.");
            }
            // Office requires LinkSource when LinkToContent is true and Value when it is false;
            // this stub checks neither, and a linked property keeps whatever Value it was given
            // rather than reading it from the document's content.
            var property = new DocumentPropertyClass(this)
            {
                Name = Name,
                LinkToContent = LinkToContent,
                LinkSource = IsGiven(LinkSource) ? Convert.ToString(LinkSource, CultureInfo.InvariantCulture) : null
            };
            property.Type = IsGiven(Type) ? (MsoDocProperties)Convert.ToInt32(Type, CultureInfo.InvariantCulture) : TypeOf(Value);
            property.Value = IsGiven(Value) ? Value : null;
            _properties.Add(property);
            OnChanged();
            return property;
        }

        public IEnumerator GetEnumerator()
        {
            return _properties.ToList().GetEnumerator();
        }

        internal void Remove(DocumentPropertyClass property)
        {
            _properties.Remove(property);
            OnChanged();
        }

        /// <summary>
        /// Office's DocumentProperties has no such event; in this stub every Add, Delete and Value
        /// assignment calls this so that subscribers learn of the change.
        /// </summary>
        internal void OnChanged()
        {
            Changed?.Invoke();
        }

        private DocumentPropertyClass Find(string name)
        {
            return _properties.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        private static bool IsGiven(object value)
        {
            return value != null && !(value is Missing);
        }

        private static MsoDocProperties TypeOf(object value)
        {
            switch (value)
            {
                case bool _: return MsoDocProperties.msoPropertyTypeBoolean;
                case DateTime _: return MsoDocProperties.msoPropertyTypeDate;
                case int _:
                case short _:
                case long _: return MsoDocProperties.msoPropertyTypeNumber;
                case float _:
                case double _:
                case decimal _: return MsoDocProperties.msoPropertyTypeFloat;
                default: return MsoDocProperties.msoPropertyTypeString;
            }
        }

        #region File form

        /// <summary>
        /// Writes the properties as &lt;elementName&gt;&lt;property name="" type="" [linkSource=""]&gt;value&lt;/property&gt;...,
        /// type being the MsoDocProperties name and the value in invariant culture (dates round-trip).
        /// </summary>
        public XElement ToXml(string elementName)
        {
            // Office has no member like ToXml or LoadXml; this stub uses them to carry the
            // properties through its own document files.
            return new XElement(elementName, _properties.Select(p => new XElement("property",
                new XAttribute("name", p.Name),
                new XAttribute("type", p.Type.ToString()),
                p.LinkToContent ? new XAttribute("linkSource", p.LinkSource ?? string.Empty) : null,
                p.Value is DateTime date ? date.ToString("o", CultureInfo.InvariantCulture) : Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
        }

        /// <summary>
        /// Adds the properties of an element written by ToXml (a missing element adds none).
        /// </summary>
        public void LoadXml(XElement element)
        {
            foreach (var item in element?.Elements("property") ?? Enumerable.Empty<XElement>())
            {
                var type = (MsoDocProperties)Enum.Parse(typeof(MsoDocProperties), (string)item.Attribute("type") ?? "msoPropertyTypeString");
                var linkSource = (string)item.Attribute("linkSource");
                Add((string)item.Attribute("name"), linkSource != null, type, Parse(type, item.Value), linkSource);
            }
        }

        private static object Parse(MsoDocProperties type, string text)
        {
            var culture = CultureInfo.InvariantCulture;
            switch (type)
            {
                case MsoDocProperties.msoPropertyTypeBoolean: return bool.Parse(text);
                case MsoDocProperties.msoPropertyTypeDate: return DateTime.Parse(text, culture, DateTimeStyles.RoundtripKind);
                case MsoDocProperties.msoPropertyTypeNumber: return int.Parse(text, culture);
                case MsoDocProperties.msoPropertyTypeFloat: return double.Parse(text, culture);
                default: return text;
            }
        }

        #endregion
    }

    public class DocumentPropertyClass : DocumentProperty
    {
        private readonly DocumentPropertiesClass _owner;

        internal DocumentPropertyClass(DocumentPropertiesClass owner)
        {
            _owner = owner;
        }

        private object _value;

        public string Name { get; set; }

        /// <summary>
        /// Stored in the form Type asks for, as Office converts what it is given.
        /// </summary>
        public object Value
        {
            get { return _value; }
            set
            {
                _value = Coerce(Type, value);
                _owner.OnChanged();
            }
        }

        public MsoDocProperties Type { get; set; }
        public bool LinkToContent { get; set; }
        public string LinkSource { get; set; }

        /// <summary>
        /// Office refuses to delete a built-in property; this stub removes built-in and custom
        /// properties alike, since the class does not tell them apart.
        /// </summary>
        public void Delete()
        {
            _owner.Remove(this);
        }

        private static object Coerce(MsoDocProperties type, object value)
        {
            if (value == null)
            {
                return null;
            }
            var culture = CultureInfo.InvariantCulture;
            switch (type)
            {
                case MsoDocProperties.msoPropertyTypeBoolean: return Convert.ToBoolean(value, culture);
                case MsoDocProperties.msoPropertyTypeDate: return Convert.ToDateTime(value, culture);
                case MsoDocProperties.msoPropertyTypeNumber: return Convert.ToInt32(value, culture);
                case MsoDocProperties.msoPropertyTypeFloat: return Convert.ToDouble(value, culture);
                default: return Convert.ToString(value, culture);
            }
        }
    }
}
