/*
 * Turns one order into a four-column Table: a title, waiter and guest rows, a header, one row per
 * dish followed by its modifiers, each combo followed by its component dishes, and a final
 * amount-to-pay row.
 */
using System.Web.UI.WebControls;
using XMLInterface.Models;

namespace WebMonitor.TableBuilder.RK7
{
    /// <summary>
    /// One open order: its dishes with their modifiers, and combos with their components.
    /// </summary>
    public class OrderDetailTableBuilder : BaseTableBuilder
    {
        Order order;

        public OrderDetailTableBuilder(Order _order, int? _screenWidth) : base(null, _screenWidth)
        {
            order = _order;
        }

        /// <summary>
        /// Modifier rows show only a name and price. The indent is empty for plain dishes and two
        /// non-breaking spaces for combo components, so modifiers nest the same way under both.
        /// </summary>
        private void AddDish(Table table, OrderDish dish, string indent)
        {
            AddValueRow(table, false, indent + dish.Name, dish.QntS, dish.PriceS, dish.AmountS);
            foreach (var modifier in dish.Modifiers)
                AddValueRow(table, false, indent + "+ " + modifier.Name, "", modifier.PriceS, "");
        }

        public override Table BuildTable()
        {
            Table table = new Table();
            // A null order yields an empty table that has no styles applied.
            if (order == null)
                return table;

            AddTitleRow(table, order.OrderName, 4);
            if (order.Waiter != null)
                AddValueRow(table, false, "Официант", order.Waiter.Name, "", "");
            AddValueRow(table, false, "Гостей", order.Guests.ToString(), "", "");

            BuildHeader(table, new[] { "Блюдо", "Кол-во", "Цена", "Сумма" });
            foreach (var item in order.Items)
            {
                // Any item that is not a combo must be an OrderDish, or the cast below throws.
                var combo = item as OrderComboDish;
                if (combo == null)
                {
                    AddDish(table, (OrderDish)item, "");
                    continue;
                }
                // The combo row leaves the amount column empty; only its component rows carry an
                // amount.
                AddValueRow(table, false, combo.Name, combo.QntS, combo.PriceS, "");
                foreach (var component in combo.Components)
                    AddDish(table, component, "&nbsp;&nbsp;");
            }
            AddValueRow(table, true, "К оплате", "", "", order.SumToPayS);

            ApplyStyles(table);
            return table;
        }
    }
}
