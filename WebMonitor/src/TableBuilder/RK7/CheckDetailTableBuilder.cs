/*
 * Builds the detail table of one RK7 check from a typed Check, in three columns throughout. It
 * writes title and header rows, then each dish followed by its modifiers marked "+ " and its own
 * discounts marked "- ". Next come the discounts on the whole check under their title, then the
 * payments and a bold total.
 */
using System.Web.UI.WebControls;
using XMLInterface.Models;

namespace WebMonitor.TableBuilder.RK7
{
    /// <summary>
    /// One check: its header, the dishes with their modifiers and discounts, the discounts on the
    /// whole check and the payments.
    /// </summary>
    public class CheckDetailTableBuilder : BaseTableBuilder
    {
        Check check;

        public CheckDetailTableBuilder(Check _check, int? _screenWidth) : base(null, _screenWidth)
        {
            check = _check;
        }

        public override Table BuildTable()
        {
            Table table = new Table();
            if (check == null)
                return table;

            AddTitleRow(table, string.Format("Чек № {0}, {1}", check.Num, check.TableName), 3);
            AddValueRow(table, false, "Официант", check.Waiter, "");
            AddValueRow(table, false, "Кассир", check.Cashier, check.Station);
            // The day of StartService is formatted as dd.MM.yyyy, and OpenTime is appended after
            // it as its own string.
            AddValueRow(table, false, "Открыт", check.StartService.ToString("dd.MM.yyyy") + " " + check.OpenTime, "");
            // Close time and duration use plain ToString(), unlike the fixed formats above.
            AddValueRow(table, false, "Закрыт", check.CloseTime.ToString(), check.Duration.ToString());
            if (!string.IsNullOrEmpty(check.RemovedBy))
                AddValueRow(table, false, "Удалил", check.RemovedBy, check.Reason);

            BuildHeader(table, new[] { "Блюдо", "Кол-во", "Сумма" });
            foreach (var dish in check.Dishes)
            {
                AddValueRow(table, false, dish.Name, Format(dish.Qnt), Format(dish.PrSum));
                foreach (var modifier in dish.Modifiers)
                    AddValueRow(table, false, "+ " + modifier.Name, "", Format(modifier.Price));
                foreach (var discount in dish.Discounts)
                    AddValueRow(table, false, "- " + discount.Name, discount.CardCode, Format(discount.Amount));
            }

            // The discounts title is written only when there are check-wide discounts, while the
            // payments title below is always written.
            if (check.Discounts.Count > 0)
                AddTitleRow(table, "Скидки", 3);
            foreach (var discount in check.Discounts)
                AddValueRow(table, false, discount.Name, discount.CardCode, Format(discount.Amount));

            AddTitleRow(table, "Оплаты", 3);
            // Each payment shows its sum in the payment currency and in the base currency. The
            // total row after the loop is written even when there are no payments.
            foreach (var payment in check.Payments)
                AddValueRow(table, false, payment.Currency, Format(payment.Sum), Format(payment.BaseSum));
            AddValueRow(table, true, "Итого", "", Format(check.Amount));

            ApplyStyles(table);
            return table;
        }
    }
}
