/*
 * Renders a per-waiter summary of open orders as a five-column Table, with one row per waiter and
 * a marked total row. The data comes from one report or from a list merged into one.
 */
using System.Collections.Generic;
using System.Web.UI.WebControls;
using XMLInterface.Models;

namespace WebMonitor.TableBuilder.RK7
{
    /// <summary>
    /// Sums of the open orders by waiter, of one server or of several merged into one.
    /// </summary>
    public class SumOrdersTableBuilder : BaseTableBuilder
    {
        SumOrdersReport report;

        public SumOrdersTableBuilder(SumOrdersReport _report, int? _screenWidth) : base(null, _screenWidth)
        {
            report = _report;
        }

        /// <summary>
        /// Reports from several servers become one through MergeReports, with each report's own
        /// Merge as the combining step.
        /// </summary>
        public SumOrdersTableBuilder(List<SumOrdersReport> reports, int? _screenWidth) : base(null, _screenWidth)
        {
            report = MergeReports(reports, (first, other) => first.Merge(other));
        }

        public override Table BuildTable()
        {
            Table table = new Table();
            // Without a report, the table is returned empty and unstyled.
            if (report == null)
                return table;

            BuildHeader(table, new[] { "Официант", "Столов", "Гостей", "Сумма", "Предоплата" });
            foreach (var item in report.SumOrders)
                AddValueRow(table, false, item.Waiter, item.Tables.ToString(), item.Guests.ToString(), Format(item.Total), Format(item.Prepay));
            var total = report.Total;
            // When there is no total, the last row is skipped.
            if (total != null)
                AddValueRow(table, true, total.Waiter, total.Tables.ToString(), total.Guests.ToString(), Format(total.Total), Format(total.Prepay));

            ApplyStyles(table);
            return table;
        }
    }
}
