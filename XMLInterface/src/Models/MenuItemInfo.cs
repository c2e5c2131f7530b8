/*
 * Menu item reference data: a name and DigNum, the quantity decimal digits that OrderItemMap.QntS
 * formats with.
 */
using System;
using System.Xml.Serialization;

namespace XMLInterface.Models
{
    [Serializable]
    public class MenuItemInfo : BaseMapWithCode
    {
        public MenuItemInfo()
        {
        }

        [XmlAttribute]
        public String Name { get; set; }

        [XmlAttribute]
        public int DigNum { get; set; }
    }
}
