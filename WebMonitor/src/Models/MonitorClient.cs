/*
 * Holds one monitor login read from an XML user element: its name, password, code, shifr and the
 * report IDs it may open. Create is the only way to build an instance, because the constructor is
 * private. It fills the fields once, and the properties only read them back. TransformToXML writes
 * the same data under different element and attribute names (User, RepIds, RepId, Id), so its
 * output is not the shape Create reads.
 */
using System.Xml;
using System.Collections.Generic;

namespace WebMonitor.Models
{
    public class MonitorClient : IXMLTransformable
    {
        private string _name;
        private string _pwd;
        private string _code;
        private string _shifr;
        
        /// <summary>
        /// Report IDs in document order. Duplicates are kept, and empty IDs never reach the list.
        /// </summary>
        private IList<string> _availableReports = new List<string>();

        public string Name
        {
            get { return _name; }
        }

        public string Password
        {
            get { return _pwd; }
        }

        public string Code
        {
            get { return _code; }
        }

        public string Shifr
        {
            get { return _shifr; }
        }

        public IList<string> AvailableReports
        {
            get { return _availableReports; }
        }

        private MonitorClient()
        {
            
        }

        /// <summary>
        /// GetAttribute returns an empty string, not null, for a missing attribute, so all four
        /// string properties are non-null after Create.
        /// </summary>
        public static MonitorClient Create(XmlElement element)
        {
            var client = new MonitorClient();
            client._name = element.GetAttribute("UN");
            client._pwd = element.GetAttribute("PWD");
            client._code = element.GetAttribute("CODE");
            client._shifr = element.GetAttribute("SHIFR");
            // GetElementsByTagName searches all descendants, so a REPIDs element at any depth
            // counts. Only the first match is read, and only its direct element children.
            var elements = element.GetElementsByTagName("REPIDs");
            if (elements != null && elements.Count > 0)
            {
                var repNode = elements[0];
                foreach (XmlNode node in repNode.ChildNodes)
                {
                    if (node.NodeType == XmlNodeType.Element)
                    {
                        // The parameter is reassigned to each child here. Nothing after the loop
                        // reads it.
                        element = (XmlElement)node;
                        var repId = element.GetAttribute("ID");
                        if (!string.IsNullOrEmpty(repId))
                        {
                            client._availableReports.Add(repId);
                        }
                    }
                }
            }
            return client;
        }

        public XmlElement TransformToXML()
        {
            // A fresh XmlDocument owns the returned element, so a caller has to import it before
            // appending it to another document.
            var doc = new XmlDocument();
            var xmlElement = doc.CreateElement("User");
            var attName = doc.CreateAttribute("Name");
            attName.Value = Name;
            var attPwd = doc.CreateAttribute("Password");
            attPwd.Value = Password;
            var attCode = doc.CreateAttribute("Code");
            attCode.Value = Code;
            var attShifr = doc.CreateAttribute("Shifr");

            attShifr.Value = Shifr;
            xmlElement.SetAttributeNode(attName);
            xmlElement.SetAttributeNode(attPwd);
            xmlElement.SetAttributeNode(attCode);
            xmlElement.SetAttributeNode(attShifr);
            var innerElement = doc.CreateElement("RepIds");
            foreach (var repId in _availableReports)
            {
                var element = doc.CreateElement("RepId");
                var el = doc.CreateAttribute("Id");
                el.Value = repId;
                element.SetAttributeNode(el);
                innerElement.AppendChild(element);
            }
            xmlElement.AppendChild(innerElement);
            return xmlElement;
        }
    }
}
