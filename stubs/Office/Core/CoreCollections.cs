// Stand-in for Office's shared library (Microsoft.Office.Core): language settings, content-type properties, custom XML parts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace Microsoft.Office.Core
{
    /// <summary>
    /// Every language of the stand-in host is the user interface culture of the process.
    /// </summary>
    public class LanguageSettingsClass : LanguageSettings
    {
        public int this[MsoAppLanguageID Id] => CultureInfo.CurrentUICulture.LCID;
    }

    /// <summary>
    /// The content-type properties a document carries from its server; a name it does not carry gives null.
    /// </summary>
    public class MetaPropertiesClass : MetaProperties
    {
        private readonly List<MetaPropertyClass> _properties = new List<MetaPropertyClass>();

        public MetaProperty this[object Index]
        {
            get
            {
                if (Index is string name)
                {
                    return _properties.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
                }
                return _properties[Convert.ToInt32(Index, CultureInfo.InvariantCulture) - 1];
            }
        }

        /// <summary>
        /// Adds a property the document carries (used when a document is read from its file).
        /// </summary>
        public void Add(string name, object value, bool isReadOnly)
        {
            _properties.Add(new MetaPropertyClass(name, value, isReadOnly));
        }

        public IEnumerator GetEnumerator()
        {
            return _properties.GetEnumerator();
        }
    }

    public class MetaPropertyClass : MetaProperty
    {
        private object _value;

        public MetaPropertyClass(string name, object value, bool isReadOnly)
        {
            Name = name;
            _value = value;
            IsReadOnly = isReadOnly;
        }

        public string Name { get; }
        public bool IsReadOnly { get; }

        public object Value
        {
            get { return _value; }
            set
            {
                if (IsReadOnly)
                {
                    throw new COMException("The property " + Name + " is read-only.");
                }
                _value = value;
            }
        }
    }

    /// <summary>
    /// The custom XML parts of a document; each part gets a new id in braces when added.
    /// </summary>
    public class CustomXMLPartsClass : CustomXMLParts
    {
        private readonly List<CustomXMLPart> _parts = new List<CustomXMLPart>();

        public CustomXMLPart Add(string XML = "")
        {
            if (!string.IsNullOrEmpty(XML))
            {
                XDocument.Parse(XML);
            }
            return Load("{" + Guid.NewGuid().ToString().ToUpperInvariant() + "}", XML);
        }

        /// <summary>
        /// Adds a part with a known id (used when a document is read from its file).
        /// </summary>
        public CustomXMLPart Load(string id, string xml)
        {
            var part = new CustomXMLPartClass(id, xml);
            _parts.Add(part);
            return part;
        }

        public CustomXMLPart SelectByID(string Id)
        {
            return _parts.FirstOrDefault(p => string.Equals(p.Id, Id, StringComparison.OrdinalIgnoreCase));
        }

        public IEnumerator GetEnumerator()
        {
            return _parts.GetEnumerator();
        }
    }

    public class CustomXMLPartClass : CustomXMLPart
    {
        public CustomXMLPartClass(string id, string xml)
        {
            Id = id;
            XML = xml;
        }

        public string Id { get; }
        public string XML { get; }
    }
}
