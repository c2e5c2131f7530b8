/*
 * Lets an object render itself as one XmlElement, as WaitersSource does.
 */
using System.Xml;

namespace WebMonitor
{
    public interface IXMLTransformable
    {
        XmlElement TransformToXML();
    }
}
