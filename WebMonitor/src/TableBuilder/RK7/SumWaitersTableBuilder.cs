/*
 * Renders waiter sums (tables, checks, total, prepayment) as a five-column Table, with one row per
 * waiter and a marked total row. The data comes from one report or several merged into one.
 */
using System.Collections.Generic;
using System.Web.UI.WebControls;
using XMLInterface.Models;

namespace WebMonitor.TableBuilder.RK7
{
    /// <summary>
    /// Sums by waiter: tables, checks, total and prepayments, of one server or of several merged into one.
    /// </summary>
    public class SumWaitersTableBuilder : BaseTableBuilder
    {
        SumWaitersReport report;

        public SumWaitersTableBuilder(SumWaitersReport _report, int? _screenWidth) : base(null, _screenWidth)
        {
            report = _report;
        }

        /// <summary>
        /// MergeReports combines the per-server reports, using each report's Merge.
        /// </summary>
        public SumWaitersTableBuilder(List<SumWaitersReport> reports, int? _screenWidth) : base(null, _screenWidth)
        {
            report = MergeReports(reports, (first, other) => first.Merge(other));
        }

        public override Table BuildTable()
        {
            Table table = new Table();
            // A null report yields an empty, unstyled table.
            if (report == null)
                return table;

            BuildHeader(table, new[] { "Официант", "Столов", "Чеков", "Сумма", "Предоплата" });
            foreach (var item in report.SumWaiters)
                AddValueRow(table, false, item.Waiter, Format(item.Tables), Format(item.Checks), Format(item.Total), Format(item.Prepay));
            var total = report.Total;
            // Total is null when the footer row was absent or any of its numbers failed to parse,
            // and then the total row is left out.
            if (total != null)
                AddValueRow(table, true, total.Waiter, Format(total.Tables), Format(total.Checks), Format(total.Total), Format(total.Prepay));

            ApplyStyles(table);
            return table;
        }
    }
}
