using System.Web.UI.WebControls;

namespace WebMonitor.Reports
{
    /// <summary>
    /// Отчет "Баланс столов и чеков"
    /// </summary>
    public class BalanceReport : BaseReport
    {
        /// <summary>
        /// Основной тип отчета
        /// </summary>
        protected override bool LoadReportData(out string xml, params object[] list)
        {
            // Loads the same balance data as BalanceSystemReport; only the table builder differs.
            return RK6Data.Instance().GetBalance(out xml);
        }

        /// <summary>
        /// Строит таблицу (фабричный метод)
        /// </summary>
        public override Table BuildTable(int? screenWidth)
        {
            TableBuilder.RK6.BalanceTableBuilder builder = new TableBuilder.RK6.BalanceTableBuilder(this._reportData, screenWidth);
            return builder.BuildTable();
        }

    }
}
