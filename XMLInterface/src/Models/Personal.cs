/*
 * Staff member with a name; Order.Bind links an order's Waiter here.
 */
using System;
using System.Xml.Serialization;

namespace XMLInterface.Models
{
    [Serializable]
    public class Personal : BaseMapWithCode
    {
        [XmlAttribute]
        public String Name { get; set; }
    }
}
