using System.Collections.Generic;
using System.Web.UI.WebControls;
using WebMonitor.Models;

namespace WebMonitor.TableBuilder.RK6
{
    /// <summary>
    /// An RK6 report as the server gives it: its head, the rows standing in the report itself, its
    /// body rows with their sub-reports nested under them, and its foot.
    /// </summary>
    public class ReportTableBuilder : BaseTableBuilder
    {
        public ReportTableBuilder(ReportData data, int? screenWidth) : base(data, screenWidth)
        {
        }

        public override Table BuildTable()
        {
            return BuildReport(_data);
        }

        protected static string[] Contents(List<Col> cols)
        {
            var result = new string[cols.Count];
            for (int i = 0; i < cols.Count; i++)
                result[i] = cols[i].Content;
            return result;
        }

        /// <summary>
        /// A row of the outer table holding the sub-report's own table.
        /// </summary>
        protected void AddReportRow(Table table, ReportData report, int columns)
        {
            var cell = new TableCell { ColumnSpan = columns };
            cell.Controls.Add(BuildReport(report));
            var row = new TableRow();
            row.Cells.Add(cell);
            table.Rows.Add(row);
        }

        protected Table BuildReport(ReportData data)
        {
            Table table = new Table();
            if (data == null)
                return table;

            int columns = 1;
            if (data.Head != null && data.Head.Row != null)
            {
                BuildHeader(table, Contents(data.Head.Cols));
                columns = data.Head.Cols.Count;
            }
            foreach (var row in data.Rows)
                AddValueRow(table, false, Contents(row.Cols));
            if (data.Body != null)
            {
                foreach (var row in data.Body.Rows)
                {
                    if (row.Cols.Count > 0)
                        AddValueRow(table, false, Contents(row.Cols));
                    if (row.HaveSubReports)
                        foreach (var subReport in row.SubReports)
                            AddReportRow(table, subReport, columns);
                }
            }
            if (data.Foot != null && data.Foot.Row != null)
                AddValueRow(table, true, Contents(data.Foot.Cols));

            ApplyStyles(table);
            return table;
        }
    }

    /// <summary>
    /// Отчет "Баланс столов и чеков".
    /// </summary>
    public class BalanceTableBuilder : ReportTableBuilder
    {
        public BalanceTableBuilder(ReportData data, int? screenWidth) : base(data, screenWidth) { }
    }

    /// <summary>
    /// Кассовая дата.
    /// </summary>
    public class CashDateTableBuilder : ReportTableBuilder
    {
        public CashDateTableBuilder(ReportData data, int? screenWidth) : base(data, screenWidth) { }
    }

    /// <summary>
    /// Потребление блюд.
    /// </summary>
    public class DishTableBuilder : ReportTableBuilder
    {
        public DishTableBuilder(ReportData data, int? screenWidth) : base(data, screenWidth) { }
    }

    /// <summary>
    /// Выручка, с группировкой или без.
    /// </summary>
    public class MoneyTableBuilder : ReportTableBuilder
    {
        public MoneyTableBuilder(ReportData data, int? screenWidth) : base(data, screenWidth) { }
    }

    /// <summary>
    /// Выручка по периодам дня.
    /// </summary>
    public class PeriodOfDayTableBuilder : ReportTableBuilder
    {
        public PeriodOfDayTableBuilder(ReportData data, int? screenWidth) : base(data, screenWidth) { }
    }

    /// <summary>
    /// Заказы клиентов, короткая распечатка.
    /// </summary>
    public class ServicePrintTableBuilder : ReportTableBuilder
    {
        public ServicePrintTableBuilder(ReportData data, int? screenWidth) : base(data, screenWidth) { }
    }

    /// <summary>
    /// The same balance data by sections, as RK7's SystemBalanceTableBuilder shows it: each body row
    /// of the report is a section title over its sub-reports.
    /// </summary>
    public class SystemBalanceTableBuilder : ReportTableBuilder
    {
        public SystemBalanceTableBuilder(ReportData data, int? screenWidth) : base(data, screenWidth) { }

        public override Table BuildTable()
        {
            Table table = new Table();
            if (_data == null || _data.Body == null)
                return table;

            foreach (var row in _data.Body.Rows)
            {
                AddTitleRow(table, string.Join(" ", Contents(row.Cols)), 1);
                if (row.HaveSubReports)
                    foreach (var subReport in row.SubReports)
                        AddReportRow(table, subReport, 1);
            }
            return table;
        }
    }

    /// <summary>
    /// Open orders by waiter, as RK7's builder shows them.
    /// </summary>
    public class SumOrdersTableBuilder : RK7.SumOrdersTableBuilder
    {
        public SumOrdersTableBuilder(XMLInterface.Models.SumOrdersReport report, int? screenWidth) : base(report, screenWidth) { }
    }

    /// <summary>
    /// Sums by waiter, as RK7's builder shows them.
    /// </summary>
    public class SumWaitersTableBuilder : RK7.SumWaitersTableBuilder
    {
        public SumWaitersTableBuilder(XMLInterface.Models.SumWaitersReport report, int? screenWidth) : base(report, screenWidth) { }
    }
}
