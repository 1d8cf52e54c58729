/*
 * Holds identifying data for a client document and round-trips it through a small XML shape: a
 * documentinfo element whose attributes carry the project, profile, page master, document and
 * culture values, wrapping content/document, which carries the source path and id. ReadXml clears
 * every property, parses the string and fills in only the attributes it finds. WriteXml emits the
 * same shape. Derived classes extend both directions through ReadVariables and WriteVariables.
 * Each receives an opaque object passed through the protected overloads, and the public overloads
 * pass null.
 */
using System;
using System.Xml;

namespace galvato.DocumentBuilder
{
    public class ClientDocumentInfo
    {
        // properties
        public string Culture
        {
            get;
            set;
        }
        public string DocumentId
        {
            get;
            set;
        }
        public string Id
        {
            get;
            set;
        }
        public Guid PageMasterId
        {
            get;
            set;
        }
        public string Path
        {
            get;
            set;
        }
        public Guid ProfileId
        {
            get;
            set;
        }
        public string ProjectId
        {
            get;
            set;
        }
        public string ProjectName
        {
            get;
            set;
        }

        public ClientDocumentInfo()
        {
            // Reset leaves every string empty and both Guids as Guid.Empty, so a fresh instance
            // never holds null strings.
            this.Reset();
        }
        public ClientDocumentInfo(string xml)
            : this()
        {
            // LoadXml throws XmlException when the string is not well-formed, so this constructor
            // can throw.
            this.ReadXml(xml, null);
        }

        public void Reset()
        {
            this.ProjectName = string.Empty;
            this.ProjectId = string.Empty;
            this.ProfileId = Guid.Empty;
            this.PageMasterId = Guid.Empty;
            this.DocumentId = string.Empty;
            this.Culture = string.Empty;
            this.Path = string.Empty;
            this.Id = string.Empty;
        }

        public void ReadXml(string xml)
        {
            this.ReadXml(xml, null);
        }
        protected virtual void ReadVariables(XmlNode node, object obj)
        {}
        protected void ReadXml(string xml, object variables)
        {
            // Resetting first means any attribute missing from this input ends up empty instead of
            // keeping a value from an earlier read.
            this.Reset();
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(xml);

            // A relative path on the XmlDocument matches only a root element named documentinfo.
            // Any other root leaves the instance reset and returns without error.
            XmlNode node = xmlDoc.SelectSingleNode("documentinfo");
            if (node == null)
            {
                return;
            }

            XmlAttribute attr = node.Attributes["projectid"];
            if (attr != null)
                this.ProjectId = attr.Value;

            attr = node.Attributes["projectname"];
            if (attr != null)
                this.ProjectName = attr.Value;

            attr = node.Attributes["documentid"];
            if (attr != null)
            {
                this.DocumentId = attr.Value;
            }

            attr = node.Attributes["profileid"];
            if (attr != null)
            {
                // A profileid that does not parse as a Guid is swallowed and becomes Guid.Empty
                // rather than aborting the whole read.
                try
                {
                    this.ProfileId = new Guid(attr.Value);
                }
                catch
                {
                    this.ProfileId = Guid.Empty;
                }
            }
            attr = node.Attributes["pagemasterid"];
            if (attr != null)
            {
                try
                {
                    this.PageMasterId = new Guid(attr.Value);
                }
                catch
                {
                    this.PageMasterId = Guid.Empty;
                }
            }
            attr = node.Attributes["culture"];
            if (attr != null)
            {
                this.Culture = attr.Value;
            }

            // If content or document is missing, the read stops with the attributes filled but
            // Path and Id still empty, and ReadVariables is never called.
            XmlNode contentNode = node.SelectSingleNode("content");
            if (contentNode == null)
            {
                return;
            }

            XmlNode documentNode = contentNode.SelectSingleNode("document");
            if (documentNode == null)
            {
                return;
            }

            XmlAttribute docAttr = documentNode.Attributes["sourcepath"];
            if (docAttr != null)
                this.Path = docAttr.Value;
            docAttr = documentNode.Attributes["sourceid"];
            if (docAttr != null)
                this.Id = docAttr.Value;

            // Without a variables child, ReadVariables receives a null node, so overrides must
            // accept null.
            this.ReadVariables(documentNode.SelectSingleNode("variables"), variables);
        }
        public void WriteXml(XmlWriter xmlWriter)
        {
            this.WriteXml(xmlWriter, null);
        }
        protected virtual void WriteVariables(XmlWriter xmlWriter, object obj)
        {}
        protected void WriteXml(XmlWriter xmlWriter, object variables)
        {
            xmlWriter.WriteStartElement("documentinfo");
            // ReadXml never reads the version attribute back.
            xmlWriter.WriteAttributeString("version", "1.0");
            xmlWriter.WriteAttributeString("projectname", this.ProjectName);
            xmlWriter.WriteAttributeString("projectid", this.ProjectId);
            // Guid.ToString uses the default hyphenated format, which the Guid constructor in
            // ReadXml parses back.
            xmlWriter.WriteAttributeString("pagemasterid", this.PageMasterId.ToString());
            xmlWriter.WriteAttributeString("documentid", this.DocumentId);
            xmlWriter.WriteAttributeString("profileid", this.ProfileId.ToString());
            xmlWriter.WriteAttributeString("culture", this.Culture);

            xmlWriter.WriteStartElement("content");

            xmlWriter.WriteStartElement("document");

            xmlWriter.WriteAttributeString("sourcepath", this.Path);
            xmlWriter.WriteAttributeString("sourceid", this.Id);

            // WriteVariables runs while the document element is still open, so whatever it writes
            // lands inside document.
            this.WriteVariables(xmlWriter, variables);

            // These three calls close document, content and documentinfo, in that order. The
            // writer itself, including any document start or end, stays with the caller.
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();

            xmlWriter.WriteEndElement();
        }
    }
}
