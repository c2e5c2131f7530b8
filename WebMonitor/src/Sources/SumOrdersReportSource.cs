using Common.Tools;
using WebMonitor.Models;
using XMLInterface;
using XMLInterface.Models;

namespace WebMonitor.Sources
{
    /// <summary>
    /// Отчет "Открытые суммы" RK6: суммы открытых заказов по официантам и их итог.
    /// </summary>
    public class SumOrdersReportSource : BaseDataSource
    {
        private SumOrdersReport _report;

        private SumOrdersReportSource()
        {
        }

        /// <summary>
        /// Waiter, tables, guests, sum and prepayment; a row whose numbers do not parse is left out.
        /// </summary>
        private static SumOrdersItem CreateItem(Row row)
        {
            if (row == null || row.Cols.Count < 5) return null;
            int? tables = ParseHelper.GetInt(row.Cols[1].Content);
            int? guests = ParseHelper.GetInt(row.Cols[2].Content);
            decimal? total = ParseHelper.GetDecimal(row.Cols[3].Content);
            decimal? prepay = ParseHelper.GetDecimal(row.Cols[4].Content);
            if (!tables.HasValue || !guests.HasValue || !total.HasValue || !prepay.HasValue) return null;
            return new SumOrdersItem { Waiter = row.Cols[0].Content, Tables = tables.Value, Guests = guests.Value, Total = total.Value, Prepay = prepay.Value };
        }

        /// <summary>
        /// The rows are in the report's sub-report, the total in its foot. When the report cannot
        /// be read, the report is null.
        /// </summary>
        protected override void Update(params object[] list)
        {
            _report = null;
            string xml;
            if (!RK6Data.Instance().GetOpenSum(out xml)) return;
            ReportData data = ReportData.Create(xml);
            if (data == null || data.Reports.Count == 0 || data.Reports[0].Body == null) return;

            var report = new SumOrdersReport();
            foreach (var row in data.Reports[0].Body.Rows)
            {
                var item = CreateItem(row);
                if (item != null) report.SumOrders.Add(item);
            }
            if (data.Reports[0].Foot != null)
                report.Total = CreateItem(data.Reports[0].Foot.Row);
            _report = report;
        }

        public SumOrdersReport SumOrdersReport
        {
            get
            {
                lock (locker)
                {
                    return ObjectCopier.Clone(_report);
                }
            }
        }
    }
}
