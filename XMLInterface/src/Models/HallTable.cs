/*
 * Table on a hall plan with its position, label and bound orders. Bind keeps the orders whose
 * TableId equals the table's Id. OrderInfos turns them into Id, VisitId and OrderName records for
 * XML, since Orders itself is not serialized.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace XMLInterface.Models
{
    [Serializable]
    [XmlRoot("Table")]
    public class HallTable : BaseMapWithCode
    {
        /// <summary>
        /// Placed starts true here, but Factory.CreateHallTable overwrites it with its placed
        /// argument.
        /// </summary>
        public HallTable()
        {
            this.Placed = true;
            this.ImageIndex = 0;
            this.Top = 0;
            this.Left = 0;
            this._orders = new List<Order>();
        }

        #region Basic props
        [XmlAttribute]
        public String Name { get; set; }
        
        [XmlAttribute]
        public Int32 Left { get; set; }
        
        [XmlAttribute]
        public Int32 Top { get; set; }

        [XmlIgnore]
        public UInt32 ImageIndex { get; set; }
        
        [XmlAttribute]
        public String Text { get; set; }
        #endregion

        #region Misc
        [XmlIgnore]
        public Boolean? Placed { get; set; }
        #endregion

        #region Binded
        private List<Order> _orders;
        [XmlIgnore]
        public List<Order> Orders
        {
            get { return this._orders; }
        }

        /// <summary>
        /// Built anew on each read; assigned values are ignored.
        /// </summary>
        public List<OrderInfo> OrderInfos
        {
            get
            {
                List<OrderInfo> ls = new List<OrderInfo>();
                Orders.ForEach((o)=>{ls.Add(new OrderInfo{Id = o.Id, VisitId = o.VisitId, OrderName = o.OrderName});});
                return ls;
            }
            set
            {
            } 
        }

        [Serializable]
        public class OrderInfo
        {
            [XmlAttribute]
            public Int32 Id;
            [XmlAttribute]
            public Int32 VisitId;
            [XmlAttribute]
            public String OrderName;
        }
        #endregion

        /// <summary>
        /// Clears earlier orders first, so calling it again replaces rather than appends; orders
        /// for other tables are skipped.
        /// </summary>
        public void Bind(List<Order> orders)
        {
            this._orders.Clear();
            foreach (Order order in orders)
            {
                if (order.TableId == this.Id)
                {
                    this._orders.Add(order);
                }
            }
        }
    }
}
