using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;

namespace galvato.MicrosoftOfficeAddin.Services
{
    /// <summary>
    /// Reads the variables of a document's document info (documentinfo/content/document/variables):
    /// an element with child elements is a collection, one without is a variable holding its text.
    /// Paths go from the variables element down, e.g. "Sender/Name" or "Address[2]/City" for the
    /// second of two collections named Address; null or empty is the variables element itself.
    /// </summary>
    [ComVisible(true)]
    [OfficeAddinService("DocumentInfo")]
    public class DocumentInfoService : OfficeAddinServiceBase
    {
        private XmlNode _variables;

        /// <summary>
        /// False when the text is no XML or holds no variables.
        /// </summary>
        public bool SetXml(string xml)
        {
            _variables = null;
            var document = new XmlDocument();
            try
            {
                document.LoadXml(xml);
            }
            catch (XmlException)
            {
                return false;
            }

            _variables = document.SelectSingleNode("documentinfo/content/document/variables");
            return _variables != null;
        }

        public string[] GetCollectionNames(string path)
        {
            return GetChildElements(path).Where(e => e.ChildNodes.OfType<XmlElement>().Any()).Select(e => e.Name).ToArray();
        }

        /// <summary>
        /// Null when no variable is at the path.
        /// </summary>
        public string GetVariable(string path)
        {
            return GetNode(path)?.InnerText;
        }

        public string[] GetVariableNames(string path)
        {
            return GetChildElements(path).Where(e => !e.ChildNodes.OfType<XmlElement>().Any()).Select(e => e.Name).ToArray();
        }

        private XmlElement[] GetChildElements(string path)
        {
            XmlNode node = GetNode(path);
            return node == null ? new XmlElement[0] : node.ChildNodes.OfType<XmlElement>().ToArray();
        }

        private XmlNode GetNode(string path)
        {
            if (_variables == null || string.IsNullOrWhiteSpace(path))
            {
                return _variables;
            }

            return _variables.SelectSingleNode(path);
        }
    }
}
