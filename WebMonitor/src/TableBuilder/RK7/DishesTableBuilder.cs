/*
 * Builds the RK7 dish-consumption table from one DishesReport, or from several servers' reports
 * that MergeReports folds into the first through DishesReport.Merge. Rows list code, name,
 * quantity, cost and sum, and a bold total closes the table when the report has one.
 */
using System.Collections.Generic;
using System.Web.UI.WebControls;
using XMLInterface.Models;

namespace WebMonitor.TableBuilder.RK7
{
    /// <summary>
    /// Dish consumption of one server, or of several merged into one.
    /// </summary>
    public class DishesTableBuilder : BaseTableBuilder
    {
        DishesReport report;

        public DishesTableBuilder(DishesReport _report, int? _screenWidth) : base(null, _screenWidth)
        {
            report = _report;
        }

        public DishesTableBuilder(List<DishesReport> reports, int? _screenWidth) : base(null, _screenWidth)
        {
            // The first report in the list is changed in place. An empty list leaves report null,
            // and BuildTable then returns an empty table.
            report = MergeReports(reports, (first, other) => first.Merge(other));
        }

        public override Table BuildTable()
        {
            Table table = new Table();
            if (report == null)
                return table;

            BuildHeader(table, new[] { "Код", "Блюдо", "Кол-во", "Себестоимость", "Сумма" });
            foreach (var dish in report.Dishes)
                AddValueRow(table, false, dish.Code.ToString(), dish.Name, Format(dish.Qnt), Format(dish.CostSum), Format(dish.Sum));
            if (report.Total != null)
                AddValueRow(table, true, "", report.Total.Name, "", Format(report.Total.CostSumTotal), Format(report.Total.SumTotal));

            ApplyStyles(table);
            return table;
        }
    }
}
