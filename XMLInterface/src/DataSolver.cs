/*
 * Matches orders to staff by comparing Order.WaiterId with Personal.Id. PersonalWithOrders keeps
 * the people who have at least one order, and OrdersOfPerson collects one person's orders,
 * optionally stripping their items.
 */
using System.Collections.Generic;
using XMLInterface.Models;

namespace XMLInterface
{
    public static class DataSolver
    {
        public static List<Personal> PersonalWithOrders(List<Personal> personal, List<Order> orders)
        {
            var res = new List<Personal>();

            foreach (var person in personal)
            {
                if (orders.Find(order => order.WaiterId == person.Id) != null)
                    res.Add(person);
            }

            return res;
        }

        public static List<Order> OrdersOfPerson(Personal person, List<Order> orders, bool detailed = false)
        {
            var res = new List<Order>();

            foreach (var order in orders)
            {
                if (order.WaiterId == person.Id)
                {
                    // Clear empties the Items list of the Order object itself, so the caller's
                    // list also sees the stripped order.
                    if (!detailed)
                        order.Items.Clear();

                    res.Add(order);
                }
            }

            return res;
        }
    }
}
