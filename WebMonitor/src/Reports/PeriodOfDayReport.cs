using System.Web.UI.WebControls;

namespace WebMonitor.Reports
{
    /// <summary>
    /// Срез по период дня
    /// </summary>
    public class PeriodOfDayReport : BaseReport
    {
        /// <summary>
        /// Основной метод загрузки отчета
        /// </summary>
        protected override bool LoadReportData(out string xml, params object[] list)
        {
            // Takes no parameters from Create; the arguments list is ignored.
            return RK6Data.Instance().GetPeriod(out xml);
        }

        /// <summary>
        /// Создает таблицу
        /// </summary>
        public override Table BuildTable(int? screenWidth)
        {
            TableBuilder.RK6.PeriodOfDayTableBuilder builder = new TableBuilder.RK6.PeriodOfDayTableBuilder(this._reportData, screenWidth);
            return builder.BuildTable();
        }

    }
}
