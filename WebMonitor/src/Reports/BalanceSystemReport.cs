using System.Web.UI.WebControls;

namespace WebMonitor.Reports
{
    /// <summary>
    /// Системный баланс от РК
    /// </summary>
    public class BalanceSystemReport : BaseReport
    {
        /// <summary>
        /// Основной метод загрузки Минимально функционального отчета
        /// </summary>
        protected override bool LoadReportData(out string xml, params object[] list)
        {
            // Same data source as BalanceReport; the difference is the system balance table
            // builder.
            return RK6Data.Instance().GetBalance(out xml);
        }

        /// <summary>
        /// Строит системный баланс
        /// </summary>
        public override Table BuildTable(int? screenWidth)
        {
            TableBuilder.RK6.SystemBalanceTableBuilder builder = new TableBuilder.RK6.SystemBalanceTableBuilder(this._reportData, screenWidth);
            return builder.BuildTable();
        }

    }
}
