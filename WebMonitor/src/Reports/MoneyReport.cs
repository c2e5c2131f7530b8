/*
 * Loads the RK6 money report for one grouping type passed to Create and renders it with
 * MoneyTableBuilder. The type fixes the report title before the data is requested.
 */
using System.Web.UI.WebControls;

namespace WebMonitor.Reports
{
    /// <summary>
    /// Продажи с группировками
    /// </summary>
    public class MoneyReport : BaseReport
    {
        /// <summary>
        /// Основной метод загрузки Минимально функционального отчета
        /// </summary>
        protected override bool LoadReportData(out string xml, params object[] list)
        {
            xml = string.Empty;
            // Exactly one parameter is required; with none or several the load fails and Create
            // returns null.
            if (list.Length != 1)
                return false;
            // Вид отчета: 0 - без группировок, 1 - по кассиру, 2 - по официанту, 3 - по станциям, 4 - по групповым станциям
            int? monType = Common.Tools.ParseHelper.GetInt(list[0].ToString());
            // A value that does not parse as an integer also fails the load.
            if (!monType.HasValue)
                return false;
            // Only types 0 to 4 get a title, so Create<MoneyReport>(2) gives "По официантам". A
            // value such as 7 leaves Title unset but is still passed to GetMoney.
            switch (monType.Value)
            {
                case 0:
                    this.Title = "Выручка";
                    break;
                case 1:
                    this.Title = "По кассирам";
                    break;
                case 2:
                    this.Title = "По официантам";
                    break;
                case 3:
                    this.Title = "По станциям";
                    break;
                case 4:
                    this.Title = "По группам станций";
                    break;
            }
            // Create sees this call's success flag and, when it is true, parses xml into the
            // report data.
            return RK6Data.Instance().GetMoney(monType.Value, out xml);

        }

        /// <summary>
        /// Строит таблицу
        /// </summary>
        public override Table BuildTable(int? screenWidth)
        {
            TableBuilder.RK6.MoneyTableBuilder builder = new TableBuilder.RK6.MoneyTableBuilder(this._reportData, screenWidth);
            return builder.BuildTable();
        }

    }
}
