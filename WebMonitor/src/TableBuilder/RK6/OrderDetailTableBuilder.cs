/*
 * Builds the detail table of one RK6 order, chosen from the report by waiter and table through
 * Order.Create. It writes a title naming the table, then rows for the waiter, the open time and
 * the number of guests. Next comes a four-column dish list, with each dish followed by its
 * modifiers. Three bold rows of sum, discount and amount due close the table.
 */
using System.Web.UI.WebControls;
using WebMonitor.Models;

namespace WebMonitor.TableBuilder.RK6
{
    /// <summary>
    /// One waiter's order at one table: its dishes with their modifiers and its sums.
    /// </summary>
    public class OrderDetailTableBuilder : BaseTableBuilder
    {
        private readonly string waiter;
        private readonly string table;

        public OrderDetailTableBuilder(ReportData data, int? screenWidth, string _waiter, string _table) : base(data, screenWidth)
        {
            waiter = _waiter;
            table = _table;
        }

        public override Table BuildTable()
        {
            Table result = new Table();
            // A missing report and an order that Order.Create does not produce both give an empty
            // table.
            Order order = _data == null ? null : Order.Create(waiter, table, _data);
            if (order == null)
                return result;

            AddTitleRow(result, "Стол " + order.TableName, 4);
            AddValueRow(result, false, "Официант", order.WaiterName, "", "");
            AddValueRow(result, false, "Открыт", order.OpenTime.HasValue ? order.OpenTime.Value.ToString("dd.MM.yyyy HH:mm") : "", "", "");
            AddValueRow(result, false, "Гостей", order.GuestsQnt.ToString(), "", "");

            BuildHeader(result, new[] { "Блюдо", "Кол-во", "Цена", "Сумма" });
            foreach (var item in order.Items)
            {
                AddValueRow(result, false, item.Name, Format(item.Quantity), Format(item.Price), Format(item.Amount));
                // A modifier row carries only its name prefixed with "+ ", with the other three
                // cells empty, so it shows no price of its own.
                foreach (var modifier in item.Modifiers)
                    AddValueRow(result, false, "+ " + modifier.Name, "", "", "");
            }
            AddValueRow(result, true, "Сумма", "", "", Format(order.Amount));
            AddValueRow(result, true, "Скидка", "", "", Format(order.Discount));
            AddValueRow(result, true, "К оплате", "", "", Format(order.AmountWithDiscount));

            // This call must come after the last row, because it is where the collected alignment
            // and bold styles are written.
            ApplyStyles(result);
            return result;
        }
    }
}
