/*
 * Maintains a cache of orders from unfinished visits that is refreshed by Update. readOrderList
 * parses the visit list into Order headers through Factory. Update compares those headers with
 * _orders by visit id, order id, version and guest count, and readOrder then fills only new or
 * changed orders with their dishes, combos and modifiers. The public members return what
 * ObjectCopier.Clone makes of the cache, taken while holding locker. A PriceScale value that has
 * been accepted is stamped onto every order header read after it.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Xml;
using Common.Tools;
using XMLInterface.Models;

#endregion

namespace XMLInterface
{
    public class OrdersSource : RK7DataSource
    {
        /// <summary>
        /// _orders is the cache that persists between updates; Update edits it in place, and the
        /// getters read it under locker.
        /// </summary>
        private List<Order> _orders = new List<Order>();
        /// <summary>
        /// Factory turns parsed, possibly missing attribute values into model objects. It returns
        /// null when a required value is absent so that callers can skip the element, and optional
        /// numbers default to 0.
        /// </summary>
        private static class Factory
        {
            public static Order CreateOrder(int? id, int? visitId, int? guests, int? tableId, string tableCode,
                string orderName, int? waiterId, string waiterCode, long? toPaySum, int? version, bool? precheck, uint? priceScale, DateTime? createTime, DateTime? finishTime)
            {
                // An order needs a visit id and a guest count; a missing order id becomes 0
                // instead.
                if (!visitId.HasValue) return null;
                if (!guests.HasValue) return null;

                #region время завершения старше 1000 суток считаем неверным и сбрасываем
                // Example: a finish time 1001 days before now gives TotalDays above 1000, so
                // FinishTime is stored as null; a finish time in the future gives a negative span
                // and is kept.
                if(finishTime.HasValue)
                    if((DateTime.Now-finishTime.Value).TotalDays>1000)
                        finishTime=null;
                #endregion 
                return new Order
                {
                    Id = id.HasValue ? id.Value : 0,
                    Guests = guests.Value,
                    Precheck = precheck.HasValue ? precheck.Value : false,
                    TableId = tableId.HasValue ? tableId.Value : 0,
                    WaiterId = waiterId.HasValue ? waiterId.Value : 0,
                    SumToPay = toPaySum.HasValue ? toPaySum.Value : 0,
                    WaiterCode = waiterCode,
                    TableCode = tableCode,
                    OrderName = orderName,
                    VisitId = visitId.Value,
                    Version = version.HasValue ? version.Value : 0,
                    PriceScale = priceScale,
                    CreateTime = createTime,
                    FinishTime = finishTime
                };
            }

            /// <summary>
            /// Builds one dish line, which requires id, price, quantity and order. Printed defaults
            /// to true and Draft to false when the session gave no value.
            /// </summary>
            public static OrderDish CreateOrderDish(int? id, int? session, bool? printed, bool? isDraft, int? courceCode,
                long? price, int? quantity, int? seat, long? paidAmount, int? uni, long? amount, OrderComboDish parent, Order order)
            {
                if (!id.HasValue) return null;
                if (!price.HasValue) return null;
                if (!quantity.HasValue) return null;
                if (order == null) return null;
                OrderDish dish = new OrderDish
                {
                    Id = id.Value,
                    Price = price.Value,
                    Qnt = quantity.Value,
                    CourceCode = courceCode.HasValue ? courceCode.Value : 0,
                    Session = session.HasValue ? session.Value : 0,
                    Seat = seat.HasValue ? seat.Value : 0,
                    Printed = printed.HasValue ? printed.Value : true,
                    Draft = isDraft.HasValue ? isDraft.Value : false,
                    Paid = paidAmount.HasValue ? paidAmount.Value : 0,
                    Uni = uni.HasValue ? uni.Value : 0,
                    Amount = amount.HasValue ? amount.Value : 0,
                    Parent = parent,
                    Order = order
                };
                // A dish created with a parent combo registers itself in that combo's Components,
                // so readOrder never adds component dishes to Items directly.
                if (dish.Parent != null) dish.Parent.Components.Add(dish);
                return dish;
            }
            /// <summary>
            /// The modifier attaches itself to its dish's Modifiers, which is why readOrder
            /// discards the return value; a null parent or a missing id yields nothing.
            /// </summary>
            public static OrderDishModifier CreateOrderDishModifier(int? id,string openName, long? price, OrderDish parent, Order order)
            {
                if (!id.HasValue) return null;
                if (parent == null) return null;
                if (order == null) return null;
                OrderDishModifier dish = new OrderDishModifier
                {
                    Id = id.Value,
                    OpenName = openName,
                    Price = price.HasValue ? price.Value : 0,
                    Parent = parent,
                    Order = order
                };
                dish.Parent.Modifiers.Add(dish);
                return dish;
            }
            /// <summary>
            /// Uses the same required fields and defaults as CreateOrderDish but has no parent;
            /// component dishes are linked to it later by passing it as their parent.
            /// </summary>
            public static OrderComboDish CreateOrderComboDish(int? id, int? session, bool? printed, bool? isDraft, int? courceCode,
                long? price, int? quantity, int? seat, long? paidAmount, int? uni, long? amount, Order order)
            {
                if (!id.HasValue) return null;
                if (!price.HasValue) return null;
                if (!quantity.HasValue) return null;
                if (order == null) return null;
                OrderComboDish combo = new OrderComboDish
                {
                    Id = id.Value,
                    Price = price.Value,
                    Qnt = quantity.Value,
                    CourceCode = courceCode.HasValue ? courceCode.Value : 0,
                    Session = session.HasValue ? session.Value : 0,
                    Seat = seat.HasValue ? seat.Value : 0,
                    Printed = printed.HasValue ? printed.Value : true,
                    Draft = isDraft.HasValue ? isDraft.Value : false,
                    Paid = paidAmount.HasValue ? paidAmount.Value : 0,
                    Uni = uni.HasValue ? uni.Value : 0,
                    Amount = amount.HasValue ? amount.Value : 0,
                    Order = order
                };
                return combo;
            }
        }
        private uint? priceScale = null;
        /// <summary>
        /// Accepts only null or a power of ten from 1 to 1,000,000. Any other value, such as 50 or
        /// 0, is ignored and the previous scale stays.
        /// </summary>
        public uint? PriceScale
        {
            get
            {
                return priceScale;
            }
            set
            {
                if (!value.HasValue) priceScale = null;
                else if (value == 1
                    || value == 10
                    || value == 100
                    || value == 1000
                    || value == 10000
                    || value == 100000
                    || value == 1000000) priceScale = value;
            }
        }

        public OrdersSource(IRK7Data data)
            : base(data)
        {
            priceScale = null;
        }

        /// <summary>
        /// Matches by visit id and order id only, which is how an order is identified across
        /// updates; Find yields null when nothing matches.
        /// </summary>
        private Order getOrderByVisitOrderId(List<Order> list, Order src)
        {
            return list.Find(o =>
            {
                return (o.VisitId == src.VisitId
                    && o.Id == src.Id);
            });
        }
        /// <summary>
        /// Matches the identity plus Version and Guests; a hit means the cached order is kept as it
        /// is and is not read again.
        /// </summary>
        private Order getOrderByVisitOrderIDsAndVersionAndGuests(List<Order> list, Order src)
        {
            return list.Find(o =>
            {
                return (o.VisitId == src.VisitId
                        && o.Id == src.Id
                        && o.Version == src.Version
                        && o.Guests == src.Guests);

            });
        }
        /// <summary>
        /// Returns item-less order headers for each visit whose Finished attribute is not "1". A
        /// non-Ok status yields an empty list, which Update treats as no open orders, so the cache
        /// is emptied.
        /// </summary>
        private List<Order> readOrderList()
        {

            List<Order> orders = new List<Order>();

            QryResult qr = _data.OrderList();
            if (qr.HasStatusAttribute && qr.StatusAttrValue != "Ok") return orders;

            XmlDocument doc = qr.XmlDoc;

            XmlNodeList nodes = doc.SelectNodes("//RK7QueryResult/Visit");
            if (nodes == null) return orders;

            foreach (XmlNode node in nodes)
            {
                string finished = XmlHelper.XmlAttribute(node, "Finished");
                if (finished == "1") continue;

                int? visitId = ParseHelper.GetInt(XmlHelper.XmlAttribute(node, "VisitID"));
                int? guestsCount = ParseHelper.GetInt(XmlHelper.XmlAttribute(node, "GuestsCount"));

                // The seat list is built once per visit, and that same list instance is assigned
                // to each order of the visit.
                List<Seat> seats = new List<Seat>();
                XmlNodeList seatsNodes = node.SelectNodes(".//Guests/Guest");
                if (seatsNodes != null)
                    foreach (XmlNode seatNode in seatsNodes)
                    {
                        string seatName = XmlHelper.XmlAttribute(seatNode, "GuestLabel");
                        string seatClosed = XmlHelper.XmlAttribute(seatNode, "closed");
                        seats.Add(new Seat { Label = seatName, Closed = seatClosed == "1" });
                    }


                XmlNodeList ordersNodes = node.SelectNodes(".//Orders/Order");

                if (ordersNodes != null)
                    foreach (XmlNode orderNode in ordersNodes)
                    {
                        int? orderId = ParseHelper.GetInt(XmlHelper.XmlAttribute(orderNode, "OrderID"));
                        int? tableId = ParseHelper.GetInt(XmlHelper.XmlAttribute(orderNode, "TableID"));
                        string tableCode = XmlHelper.XmlAttribute(orderNode, "TableCode");
                        string orderName = XmlHelper.XmlAttribute(orderNode, "OrderName");
                        int? waiterId = ParseHelper.GetInt(XmlHelper.XmlAttribute(orderNode, "WaiterID"));
                        string waiterCode = XmlHelper.XmlAttribute(orderNode, "WaiterCode");
                        long? toPaySum = ParseHelper.GetInt64(XmlHelper.XmlAttribute(orderNode, "ToPaySum"));
                        int? version = ParseHelper.GetInt(XmlHelper.XmlAttribute(orderNode, "Version"));
                        // The Bill attribute becomes the order's Precheck flag.
                        bool? bill = ParseHelper.GetBoolean(XmlHelper.XmlAttribute(orderNode, "Bill"));
                        DateTime? createTime = ParseHelper.GetDateTime(XmlHelper.XmlAttribute(orderNode, "CreateTime"));
                        DateTime? finishTime = ParseHelper.GetDateTime(XmlHelper.XmlAttribute(orderNode, "FinishTime"));

                        // Visit id and guest count come from the Visit element, so an unparseable
                        // VisitID or GuestsCount drops every order of that visit.
                        Order order = Factory.CreateOrder(orderId, visitId, guestsCount, tableId, tableCode, orderName, waiterId, waiterCode, toPaySum, version, bill, PriceScale, createTime, finishTime);
                        if (order != null)
                        {
                            order.Seats = seats;
                            orders.Add(order);
                        }
                    }

            }

            return orders;
        }
        /// <summary>
        /// Rebuilds Items from the Session elements of one order's reply and returns false only on
        /// a non-Ok status. A reply without Session nodes still returns true, so the order is
        /// cached with no items.
        /// </summary>
        private bool readOrder(Order order)
        {
            order.Items.Clear();

            QryResult qr = _data.Order(order.VisitId, order.Id);
            // A status other than Ok leaves the order unread, so it is not cached.
            if (qr.HasStatusAttribute && qr.StatusAttrValue != "Ok") return false;
            XmlDocument doc = qr.XmlDoc;

            XmlNodeList nodes = doc.SelectNodes("//RK7QueryResult/Order/Session");
            if (nodes == null) return true;

            foreach (XmlNode node in nodes)
            {
                // The session id, printed flag and draft flag apply to every dish and combo in
                // this session.
                int? session = ParseHelper.GetInt(XmlHelper.XmlAttribute(node, "sessionID"));
                bool? printed = ParseHelper.GetBoolean(XmlHelper.XmlAttribute(node, "printed"));
                bool? isDraft = ParseHelper.GetBoolean(XmlHelper.XmlAttribute(node, "isDraft"));

                // A Course element sets the course of the dishes and combos that follow it.
                int? courceCode = null;
                // Because courceCode is declared inside the session loop, items that come before
                // the first Course of a session get course 0.
                foreach (XmlNode item in node.ChildNodes)
                {
                    if (item.Name == "Course")
                    {
                        courceCode = ParseHelper.GetInt(XmlHelper.XmlAttribute(item, "code"));
                    }
                    else if (item.Name == "Dish")
                    {
                        int? dishId = ParseHelper.GetInt(XmlHelper.XmlAttribute(item, "id"));
                        long? price = ParseHelper.GetInt64(XmlHelper.XmlAttribute(item, "price"));
                        int? quantity = ParseHelper.GetInt(XmlHelper.XmlAttribute(item, "quantity"));
                        int? seat = ParseHelper.GetInt(XmlHelper.XmlAttribute(item, "seat"));
                        long? paidAmount = ParseHelper.GetInt64(XmlHelper.XmlAttribute(item, "paidAmount"));
                        int? uni = ParseHelper.GetInt(XmlHelper.XmlAttribute(item, "uni"));
                        long? amount = ParseHelper.GetInt64(XmlHelper.XmlAttribute(item, "amount"));

                        // A dish that fails the factory's checks is skipped together with its Modi
                        // children.
                        OrderDish dish = Factory.CreateOrderDish(dishId, session, printed, isDraft, courceCode, price, quantity, seat, paidAmount, uni, amount, null, order);
                        if (dish != null)
                        {
                            foreach (XmlNode modifierNode in item.ChildNodes)
                            {
                                if (modifierNode.Name == "Modi")
                                {
                                    int? modifierId = ParseHelper.GetInt(XmlHelper.XmlAttribute(modifierNode, "id"));
                                    long? modifierPrice = ParseHelper.GetInt64(XmlHelper.XmlAttribute(modifierNode, "price"));
                                    string openName = XmlHelper.XmlAttribute(modifierNode, "openName");
                                    Factory.CreateOrderDishModifier(modifierId, openName, modifierPrice, dish, order);
                                }
                            }
                            order.Items.Add(dish);
                        }
                    }
                     else if (item.Name == "Combo")
                    {
                        int? dishId = ParseHelper.GetInt(XmlHelper.XmlAttribute(item, "id"));
                        long? price = ParseHelper.GetInt64(XmlHelper.XmlAttribute(item, "price"));
                        int? quantity = ParseHelper.GetInt(XmlHelper.XmlAttribute(item, "quantity"));
                        int? seat = ParseHelper.GetInt(XmlHelper.XmlAttribute(item, "seat"));
                        int? uni = ParseHelper.GetInt(XmlHelper.XmlAttribute(item, "uni"));
                        // Combos always get a paid amount and amount of 0; those attributes are
                        // read only on their components.
                        int paidAmount = 0, amount = 0;

                        OrderComboDish dish = Factory.CreateOrderComboDish(dishId, session, printed, isDraft, courceCode, price, quantity, seat, paidAmount, uni, amount, order);
                        if (dish != null)
                        {
                            foreach (XmlNode component in item.ChildNodes)
                            {
                                if (component.Name == "Component")
                                {
                                    int? dishIdC = ParseHelper.GetInt(XmlHelper.XmlAttribute(component, "id"));
                                    long? paidAmountC = ParseHelper.GetInt64(XmlHelper.XmlAttribute(component, "paidAmount"));
                                    int? uniC = ParseHelper.GetInt(XmlHelper.XmlAttribute(component, "uni"));
                                    long? amountC = ParseHelper.GetInt64(XmlHelper.XmlAttribute(component, "amount"));
                                    long? priceC = ParseHelper.GetInt64(XmlHelper.XmlAttribute(component, "price"));

                                    // Components take their quantity from the combo's Qnt and
                                    // their draft flag and course from the session context.
                                    // Session and seat are passed as null, so they become 0 and
                                    // Printed becomes true. Example: a combo of quantity 2 gives
                                    // each component Qnt 2.
                                    OrderDish dishC = Factory.CreateOrderDish(dishIdC, null, null, isDraft, courceCode, priceC, dish.Qnt, null, paidAmountC, uniC, amountC, dish, order);

                                    if (dishC != null)
                                    {
                                        foreach (XmlNode componentModifier in component)
                                        {
                                            if (componentModifier.Name == "Modi")
                                            {
                                                int? modifierId = ParseHelper.GetInt(XmlHelper.XmlAttribute(componentModifier, "id"));
                                                long? modifierPrice = ParseHelper.GetInt64(XmlHelper.XmlAttribute(componentModifier, "price"));
                                                // Component modifiers get an empty open name rather
                                                // than an openName read from the element.
                                                Factory.CreateOrderDishModifier(modifierId, "", modifierPrice, dishC, order);
                                            }
                                        }
                                    }
                                }
                            }
                            // Only the combo is added to Items; its component dishes reach the
                            // order through the combo's Components.
                            order.Items.Add(dish);
                        }
                    }
                }
            }
            return true;
        }

        #region RK7DataSource
        /// <summary>
        /// First drops cached orders whose visit and order ids are absent from the fresh list, then
        /// drops from the fresh list those whose ids, version and guest count match the cache.
        /// Example: a cached order (visit 5, order 1, version 3) and a fresh header with version 4
        /// survives both steps, is read, and replaces the cached entry.
        /// </summary>
        protected override void Update(params object[] list)
        {
            List<Order> orders = readOrderList();


            List<Order> toRemove = new List<Order>();
            foreach (Order order in _orders)
                if (getOrderByVisitOrderId(orders, order) == null)
                    toRemove.Add(order);
            // Removals are collected first and applied after the loop, because a List cannot be
            // changed while it is being enumerated.
            toRemove.ForEach(item => _orders.Remove(item));

            
            toRemove.Clear();
            foreach (Order order in orders)
                if (getOrderByVisitOrderIDsAndVersionAndGuests(_orders, order) != null)
                    toRemove.Add(order);
            toRemove.ForEach(item => orders.Remove(item));

            
            
            // Step three: load the remaining orders in full. Each one either replaces its cached
            // entry at the same position or is appended as new; one the server fails to give keeps
            // its cached entry, if any, and is read again on the next update.
            foreach (Order order in orders)
            {
                if (!readOrder(order)) continue;
                Order orderCache = getOrderByVisitOrderId(_orders, order);
                if (orderCache == null) _orders.Add(order);
                else
                {
                    int index = _orders.IndexOf(orderCache);
                    _orders[index] = order;
                }
            }
            
        }
        #endregion


        public List<Order> Orders
        {
            get
            {
                lock (locker)
                {
                    return ObjectCopier.Clone(_orders);
                }
            }
        }
        /// <summary>
        /// Orders whose WaiterID was missing carry WaiterId 0, so a call with 0 returns them.
        /// </summary>
        public List<Order> GetWaiterOrders(int waiterId)
        {
            lock (locker)
            {
                return ObjectCopier.Clone(_orders.FindAll(order => (order.WaiterId == waiterId)));
            }
        }

        /// <summary>
        /// Orders whose TableID was missing carry TableId 0, so a call with 0 returns them.
        /// </summary>
        public List<Order> GetTableOrders(int tableId)
        {
            lock (locker)
            {
                return ObjectCopier.Clone(_orders.FindAll(order => (order.TableId == tableId)));
            }
        }
    }
    
}
