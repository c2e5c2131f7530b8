/*
 * Builds the detail table of one RK6 check. It scans the report body for the row whose check
 * number matches, fills that check from the same report, then writes header rows, dishes,
 * discounts, payments and a bold total. Every row is five cells wide, so the title rows spanning 5
 * columns line up with the data rows.
 */
using System.Web.UI.WebControls;
using WebMonitor.Models;

namespace WebMonitor.TableBuilder.RK6
{
    /// <summary>
    /// One check: its row of the report, then its dishes, discounts and payments.
    /// </summary>
    public class CheckDetailTableBuilder : BaseTableBuilder
    {
        private readonly string checkNum;

        public CheckDetailTableBuilder(ReportData data, int? screenWidth, string _checkNum) : base(data, screenWidth)
        {
            checkNum = _checkNum;
        }

        public override Table BuildTable()
        {
            Table table = new Table();
            if (_data == null || _data.Body == null)
                return table;
            Check check = null;
            // Check.Create may give null for a row that is not a check, and the loop stops at the
            // first row whose Num equals checkNum as an exact, case-sensitive string.
            foreach (var row in _data.Body.Rows)
            {
                check = Check.Create(row);
                if (check != null && check.Num == checkNum)
                    break;
                // Clearing the variable here means that when no row matches, check is null after
                // the loop instead of holding the last row parsed.
                check = null;
            }
            if (check == null)
                return table;
            // Items, DiscItems and PayItems are read below only after Load has been given the
            // whole report.
            check.Load(_data);

            AddTitleRow(table, string.Format("Чек № {0}, заказ {1}", check.Num, check.OrderNum), 5);
            // A missing close time shows as an empty cell, and the trailing empty strings pad each
            // header row to five cells.
            AddValueRow(table, false, "Закрыт", check.CloseTime.HasValue ? check.CloseTime.Value.ToString("dd.MM.yyyy HH:mm") : "", "", "", "");
            AddValueRow(table, false, "Станция", check.Station, "", "", "");
            AddValueRow(table, false, "Кассир", check.Cashier, "", "", "");
            AddValueRow(table, false, "Официант", check.Waiter, "", "", "");
            if (!string.IsNullOrEmpty(check.DeletedBy))
                AddValueRow(table, false, "Удалил", check.DeletedBy, check.Reason, "", "");

            BuildHeader(table, new[] { "Блюдо", "Код", "Кол-во", "Цена", "Сумма" });
            foreach (var item in check.Items)
                AddValueRow(table, false, item.Name, item.Code, Format(item.Quantity), Format(item.Price), Format(item.Amount));

            // The discounts title appears only when there is at least one discount. The payments
            // title below is always written, even when there are no payments.
            if (check.DiscItems.Count > 0)
                AddTitleRow(table, "Скидки", 5);
            foreach (var disc in check.DiscItems)
                AddValueRow(table, false, disc.DiscName, disc.DiscCard, "", "", Format(disc.DiscAmount));

            AddTitleRow(table, "Оплаты", 5);
            foreach (var pay in check.PayItems)
                AddValueRow(table, false, pay.PayCurrency, pay.PayComment, Format(pay.PayAmount), Format(pay.PayDiscount), Format(pay.PayAmountBase));
            AddValueRow(table, true, "Итого", "", "", "", Format(check.Amount));

            // Styles collected by AddValueRow reach the cells only here, so this call must follow
            // the last added row.
            ApplyStyles(table);
            return table;
        }
    }
}
