/*
 * Hall plan model whose tables live in one dictionary keyed by table id; the placed and unplaced
 * views are rebuilt from it on each read, and only the placed view is serialized, under
 * Tables/Table.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace XMLInterface.Models
{
    [Serializable]
    [XmlType("HallPlan")]
    [XmlInclude(typeof(HallTable))]
    public class HallPlan : BaseMapWithCode 
    {
        [XmlAttribute]
        public String Name { get; set; }
        [XmlIgnore]
        public String ImageFile { get; set; }
        [XmlAttribute("Image")]
        public String ImagePath { get; set; }
        /// <summary>
        /// Tables exposes this dictionary itself, so HallPlansSource adds and removes tables
        /// through it.
        /// </summary>
        private Dictionary<Int32, HallTable> _hallTables = new Dictionary<int, HallTable>();
        public IDictionary<Int32, HallTable> Tables
        {
            get { return _hallTables; }
        }

        /// <summary>
        /// Returns only tables with Placed true; the setter ignores values.
        /// </summary>
        [XmlArray("Tables")]
        [XmlArrayItem("Table")]
        public List<HallTable> PlacedTables
        {
            get
            {
                List<HallTable> list = new List<HallTable>();
                foreach (KeyValuePair<int, HallTable> pair in _hallTables)
                {
                    if (pair.Value.Placed == null) continue;
                    if (pair.Value.Placed.Value)
                    {
                        list.Add(pair.Value);
                    }
                }
                return list;
            }
            set
            {}
        }

        /// <summary>
        /// Returns only tables with Placed false; tables with Placed null appear in neither list.
        /// </summary>
        public IList<HallTable> NotPlacedTables
        {
            get
            {
                List<HallTable> list = new List<HallTable>();
                foreach (KeyValuePair<int, HallTable> pair in _hallTables)
                {
                    if (pair.Value.Placed == null) continue;
                    if (!pair.Value.Placed.Value)
                    {
                        list.Add(pair.Value);
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// Only placed tables receive the orders.
        /// </summary>
        public void Bind(List<Order> orders)
        {
            PlacedTables.ForEach((t) =>
            {
                t.Bind(orders);
            });
        }
    }
}
