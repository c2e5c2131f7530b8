/*
 * Service print report for RK6: its XML comes from GetPrintServ and is drawn by
 * ServicePrintTableBuilder.
 */
using System.Web.UI.WebControls;

namespace WebMonitor.Reports
{
    /// <summary>
    /// Печать заказчиков
    /// </summary>
    public class ServicePrintReport : BaseReport
    {
        /// <summary>
        /// Основной метод загрузки
        /// </summary>
        protected override bool LoadReportData(out string xml, params object[] list)
        {
            // Takes no parameters, so any values passed to Create are ignored.
            return RK6Data.Instance().GetPrintServ(out xml);
        }

        /// <summary>
        /// Создать таблицу
        /// </summary>
        public override Table BuildTable(int? screenWidth)
        {
            // _reportData is set only by Create, so a report made with new has none to build from.
            TableBuilder.RK6.ServicePrintTableBuilder builder = new TableBuilder.RK6.ServicePrintTableBuilder(this._reportData, screenWidth);
            return builder.BuildTable();
        }

    }
}
