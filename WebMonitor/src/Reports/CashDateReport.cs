using System.Web.UI.WebControls;

namespace WebMonitor.Reports
{
    /// <summary>
    /// Журнал смен
    /// </summary>
    public class CashDateReport : BaseReport
    {
        /// <summary>
        /// Основной метод загрузки Минимально функционального отчета
        /// </summary>
        protected override bool LoadReportData(out string xml, params object[] list)
        {
            // Takes no parameters from Create; the arguments list is ignored.
            return RK6Data.Instance().GetCashDate(out xml);
        }

        /// <summary>
        /// Сгенерировать таблицу
        /// </summary>
        public override Table BuildTable(int? screenWidth)
        {
            TableBuilder.RK6.CashDateTableBuilder builder = new TableBuilder.RK6.CashDateTableBuilder(this._reportData, screenWidth);
            return builder.BuildTable();
        }

    }
}
