/*
 * Modifier record with an Id, a Name and the owning DishId, all serialised as XML attributes.
 */
using System;
using System.Xml.Serialization;

namespace XMLInterface.Models
{
    [Serializable]
    public class ModifierInfo : BaseMap
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public int DishId { get; set; }   
    }
}
