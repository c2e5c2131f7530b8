/*
 * Wraps a person's numeric ID and name. Create parses them, and TransformToXML writes them back
 * out as a Person element with id and name attributes.
 */
using System.Xml;

namespace WebMonitor.Models
{
    public class Person : IXMLTransformable
    {
        private uint? _id;
        private string _name;

        public uint Id
        {
            // Value cannot throw for an instance from Create, because Create returns null unless
            // the ID parsed.
            get { return _id.Value; }
        }

        public string Name
        {
            get { return _name; }
        }

        private Person()
        {

        }

        public static Person Create(string id, string name)
        {
            var person = new Person() { _id = Common.Tools.ParseHelper.GetUInt(id), _name = name };
            // Either an unparsable ID or an empty name rejects the whole person.
            return (person._id.HasValue && !string.IsNullOrEmpty(person._name)) ? person : null;
        }

        #region Implementation of IXMLTransformable

        public XmlElement TransformToXML()
        {
            var doc = new XmlDocument();
            var xmlElement = doc.CreateElement("Person");
            var attrId = doc.CreateAttribute("id");
            attrId.Value = Id.ToString();
            var attrName = doc.CreateAttribute("name");
            attrName.Value = Name;
            xmlElement.SetAttributeNode(attrId);
            xmlElement.SetAttributeNode(attrName);
            return xmlElement;
        }

        #endregion
    }
}
