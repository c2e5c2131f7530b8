/*
 * Builds the RK7 revenue table from one money report, or from several merged into the first, and
 * picks its layout by the report's runtime type. A MoneyDetailReport lists its payment types
 * directly, while a MoneyDetailReportByGroup puts a title row before each group's types.
 * AddPayInfos writes each type as a bold name row, its items and a bold subtotal, and a grand
 * total closes the table.
 */
using System.Collections.Generic;
using System.Web.UI.WebControls;
using XMLInterface.Models;

namespace WebMonitor.TableBuilder.RK7
{
    /// <summary>
    /// Revenue of one server, or of several merged into one: each payment type with its items and
    /// total, under its group (cashier, station, order category) when the report is grouped.
    /// </summary>
    public class MoneyTableBuilder : BaseTableBuilder
    {
        BaseMoneyReport report;

        public MoneyTableBuilder(BaseMoneyReport _report, int? _screenWidth) : base(null, _screenWidth)
        {
            report = _report;
        }

        public MoneyTableBuilder(List<BaseMoneyReport> reports, int? _screenWidth) : base(null, _screenWidth)
        {
            report = MergeReports(reports, (first, other) => first.Merge(other));
        }

        private void AddPayInfos(Table table, List<PayInfo> infos)
        {
            foreach (var info in infos)
            {
                // The payment-type row carries only its name, leaving the two sum cells empty, and
                // is bold so it reads as a heading for the items below it.
                AddValueRow(table, true, info.PayType, "", "");
                foreach (var item in info.Items)
                    AddValueRow(table, false, item.PayName, Format(item.Sum), Format(item.SumBase));
                if (info.Total != null)
                    AddValueRow(table, true, info.Total.PayName, Format(info.Total.Sum), Format(info.Total.SumBase));
            }
        }

        public override Table BuildTable()
        {
            Table table = new Table();
            if (report == null)
                return table;

            BuildHeader(table, new[] { "", "Сумма", "Сумма в базовой валюте" });
            // The two casts are tried independently, so a report of neither type gets only the
            // header and the grand total.
            var detail = report as MoneyDetailReport;
            if (detail != null)
                AddPayInfos(table, detail.Items);
            var byGroup = report as MoneyDetailReportByGroup;
            if (byGroup != null)
            {
                foreach (var group in byGroup.Groups)
                {
                    AddTitleRow(table, group.GroupName, 3);
                    AddPayInfos(table, group.Items);
                }
            }
            // The grand total shows only the base-currency sum and leaves the middle cell empty.
            if (report.Total != null)
                AddValueRow(table, true, report.Total.PayName, "", Format(report.Total.SumBase));

            ApplyStyles(table);
            return table;
        }
    }
}
