/*
 * Order models and their line items. An Order holds dishes, each either a single dish with
 * modifiers or a combo with component dishes. Bind walks this tree and links waiter, table, menu
 * items and modifiers by id from the lists passed in. The S-suffixed properties format money with
 * the order's PriceScale and quantities with the menu item's DigNum through Utils.Scale.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace XMLInterface.Models
{
    [Serializable]
    public class Seat
    {
        public String Label { get; set; }
        public Boolean Closed { get; set; }
    }

    [Serializable]
    public class Order : BaseMap
    {
        /// <summary>
        /// Seats and Items start as empty lists, so Bind can iterate Items right away.
        /// </summary>
        public Order()
        {
            Seats = new List<Seat>();
            Items = new List<OrderDishMap>();
        }
        
        /// <summary>
        /// VisitId and OrderName are the only XML attributes declared on Order; every other
        /// property here is XmlIgnore.
        /// </summary>
        [XmlAttribute]
        public Int32 VisitId { get; set; }
        [XmlIgnore]
        public Int32 Version { get; set; }
        [XmlIgnore]
        public Int32 Guests { get; set; }
        [XmlIgnore]
        public Int32 TableId { get; set; }
        [XmlIgnore]
        public Int32 WaiterId { get; set; }
        [XmlIgnore]
        public Boolean Precheck { get; set; }
        [XmlIgnore]
        public Int64 SumToPay { get; set; }
        [XmlIgnore]
        public String WaiterCode { get; set; }
        [XmlIgnore]
        public String TableCode { get; set; }
        [XmlAttribute]
        public String OrderName { get; set; }
        [XmlIgnore]
        public DateTime? CreateTime { get; set; }
        [XmlIgnore]
        public DateTime? FinishTime { get; set; }
        [XmlIgnore]
        public List<OrderDishMap> Items { get; set; }
        [XmlIgnore]
        public List<Seat> Seats { get; set; }
        [XmlIgnore]
        public UInt32? PriceScale { get; set; }


        [XmlIgnore]
        public String SumToPayS
        {
            get
            {
                // With no PriceScale, the sum goes to Utils.Scale with 100 and 2 digits; with a
                // scale, it goes with that scale and 0 digits.
                return Utils.Scale(SumToPay, PriceScale == null ? 100 : PriceScale.Value , PriceScale == null ? 2u : 0);
            }
        }


        #region Binded props
        [XmlIgnore]
        public Personal Waiter { get; set; }

        [XmlIgnore]
        public HallTable HallTable { get; set; }

        #endregion

        /// <summary>
        /// menuItemInfos and modiInfos may be omitted, in which case null is passed down to every
        /// item's Bind.
        /// </summary>
        public void Bind(List<HallTable> tables, List<Personal> personal, List<MenuItemInfo> menuItemInfos = null, List<ModifierInfo> modiInfos = null)
        {
            Waiter = FindById<Personal>(this.WaiterId, personal);
            HallTable = FindById<HallTable>(this.TableId, tables);
            Items.ForEach((i) => i.Bind(menuItemInfos, modiInfos));
        }

    }

    
    /// <summary>
    /// Common fields of dish and modifier lines; the money properties below fall back to the raw
    /// integer when no Order is linked, since the scale comes from the order.
    /// </summary>
    [Serializable]
    public class OrderItemMap : BaseMap
    {
        [XmlAttribute]
        public Int64 Price { get; set; }
        [XmlAttribute]
        public Int32 Qnt { get; set; }
        [XmlAttribute]
        public Int32 CourceCode { get; set; }
        [XmlAttribute]
        public Int32 Seat { get; set; }
        [XmlAttribute]
        public Int32 Session { get; set; }
        [XmlAttribute]
        public Boolean Printed { get; set; }
        [XmlAttribute]
        public Boolean Draft { get; set; }
        [XmlAttribute]
        public Int64 Paid { get; set; }
        [XmlAttribute]
        public Int32 Uni { get; set; }
        [XmlAttribute]
        public Int64 Amount { get; set; }



        [XmlIgnore]
        public Order Order { get; set; }

        [XmlIgnore]
        public MenuItemInfo MenuItemInfo { get; set; }

        #region property interface
        public String PaidS 
        { 
            get
            {
                if (Order == null)
                    return Paid.ToString();
                return Utils.Scale(Paid, Order.PriceScale == null ? 100 : Order.PriceScale.Value, Order.PriceScale == null ? 2u : 0);
            }
        }

        public String AmountS
        {
            get
            {
                if (Order == null )
                    return Amount.ToString();
                return Utils.Scale(Amount, Order.PriceScale == null ? 100 : Order.PriceScale.Value, Order.PriceScale == null ? 2u : 0);
            }
        }

        public String PriceS
        {
            get
            {
                if (Order == null)
                    return Price.ToString();
                return Utils.Scale(Price, Order.PriceScale == null ? 100 : Order.PriceScale.Value, Order.PriceScale == null ? 2u : 0);
            }
        }

        public String QntS
        {
            get
            {
                // Quantity goes to Utils.Scale with 1000 and the menu item's DigNum, or 3 digits
                // when no menu item is bound; MenuSource keeps DigNum within 0 to 3.
                return Utils.Scale(Qnt, 1000u, (uint)(MenuItemInfo == null ? 3: MenuItemInfo.DigNum));
            }
        }
        #endregion
    }

    [Serializable]
    public class OrderDishModifier : OrderItemMap
    {

        [XmlAttribute]
        public String OpenName { get; set; }

        [XmlIgnore]
        public OrderDish Parent { get; set; }

        public ModifierInfo ModifierInfo { get; set; }

        /// <summary>
        /// Parameter order is the reverse of OrderDishMap.Bind, and OrderDish passes the lists to
        /// match. The modifier is looked up with the one-argument FindById, and its dish only when
        /// DishId is non-zero.
        /// </summary>
        public void Bind(List<ModifierInfo> modiInfos, List<MenuItemInfo> menuItemInfos)
        {
            ModifierInfo = FindById<ModifierInfo>(modiInfos);
            if (ModifierInfo == null)
                return;
            if (ModifierInfo.DishId == 0)
                return; // quantifier or other
            MenuItemInfo = FindById(ModifierInfo.DishId, menuItemInfos);
        }

        /// <summary>
        /// Uses OpenName first, then the dish name, then the modifier name, else empty; the setter
        /// ignores values.
        /// </summary>
        [XmlAttribute]
        public String Name
        {
            get
            {
                if (!String.IsNullOrEmpty(OpenName))
                    return OpenName;
                if (MenuItemInfo != null)
                    return MenuItemInfo.Name;
                if (ModifierInfo != null)
                    return ModifierInfo.Name;
                return String.Empty;
            }
            set
            {
                
            }
        }
    }


    [Serializable]
    public abstract class OrderDishMap : OrderItemMap
    {
        /// <summary>
        /// Each dish kind binds its own MenuItemInfo and then its children.
        /// </summary>
        public abstract void Bind(List<MenuItemInfo> menuItemInfos, List<ModifierInfo> modiInfos);

        /// <summary>
        /// Comes from the bound menu item and is empty before Bind; assignments are ignored.
        /// </summary>
        [XmlAttribute]
        public String Name
        {
            get
            {
                if (MenuItemInfo != null)
                    return MenuItemInfo.Name;
                return String.Empty;
            }
            set
            {
            }
        }
    }

    [Serializable]
    public class OrderDish : OrderDishMap
    {
        public OrderDish()
        {
            Modifiers = new List<OrderDishModifier>();
        }
        public List<OrderDishModifier> Modifiers { get; set; }

        [XmlIgnore]
        public OrderComboDish Parent { get; set; }

        /// <summary>
        /// Binds the dish first, then each modifier with the same lists.
        /// </summary>
        public override void Bind(List<MenuItemInfo> menuItemInfos, List<ModifierInfo> modiInfos)
        {
            MenuItemInfo = FindById(menuItemInfos);
            Modifiers.ForEach((m) => m.Bind(modiInfos, menuItemInfos));
        }
    }

    [Serializable]
    public class OrderComboDish : OrderDishMap
    {
        public OrderComboDish()
        {
            Components = new List<OrderDish>();
        }
        public List<OrderDish> Components { get; set; }
        /// <summary>
        /// Binds the combo itself, then each component, which in turn binds its modifiers.
        /// </summary>
        public override void Bind(List<MenuItemInfo> menuItemInfos, List<ModifierInfo> modiInfos)
        {
            MenuItemInfo = FindById(menuItemInfos);
            Components.ForEach((c) => c.Bind(menuItemInfos, modiInfos));
        }
    }
}
