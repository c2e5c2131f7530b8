/*
 * Builds the balance table of one RK7 server from a typed BalanceReport. It writes a four-column
 * header, then one row per currency type with guests, checks and base sum, and a bold total when
 * there is one. Taxes follow under their own title, then an optional bonus row.
 */
using System.Web.UI.WebControls;
using XMLInterface.Models;

namespace WebMonitor.TableBuilder.RK7
{
    /// <summary>
    /// The balance of one server: payments by currency type with their total, taxes and bonuses.
    /// </summary>
    public class BalanceTableBuilder : BaseTableBuilder
    {
        BalanceReport report;

        /// <summary>
        /// The base gets null data, because the table is built only from the report kept here.
        /// </summary>
        public BalanceTableBuilder(BalanceReport _report, int? _screenWidth) : base(null, _screenWidth)
        {
            report = _report;
        }

        public override Table BuildTable()
        {
            Table table = new Table();
            if (report == null)
                return table;

            BuildHeader(table, new[] { "", "Гостей", "Чеков", "Сумма" });
            foreach (var item in report.Balances.Moneys)
                AddValueRow(table, false, item.CurrencyType, item.Guests.ToString(), item.Checks.ToString(), Format(item.BaseSum));
            var total = report.Balances.Total;
            if (total != null)
                AddValueRow(table, true, total.Text, total.Guests.ToString(), total.Checks.ToString(), Format(total.BaseSum));

            // The taxes title is written only when there is at least one tax, so a report without
            // taxes goes straight from the total to the bonus row.
            if (report.Taxes.Count > 0)
                AddTitleRow(table, "Налоги", 4);
            foreach (var tax in report.Taxes)
                AddValueRow(table, false, tax.Tax + " " + tax.TaxRate, "", "", Format(tax.Sum));

            if (report.Bonus != null)
                AddValueRow(table, false, report.Bonus.Text, "", "", Format(report.Bonus.Sum));

            ApplyStyles(table);
            return table;
        }
    }
}
