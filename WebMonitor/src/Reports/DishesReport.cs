using System.Web.UI.WebControls;

namespace WebMonitor.Reports
{
    /// <summary>
    /// Продажи по блюдам
    /// </summary>
    public class DishesReport : BaseReport
    {
        /// <summary>
        /// Основной метод загрузки Минимально функционального отчета
        /// </summary>
        protected override bool LoadReportData(out string xml, params object[] list)
        {
            // Takes no parameters from Create; the arguments list is ignored.
            return RK6Data.Instance().GetDishes(out xml);
        }

        /// <summary>
        /// Строить таблицу
        /// </summary>
        public override Table BuildTable(int? screenWidth)
        {
            TableBuilder.RK6.DishTableBuilder builder = new TableBuilder.RK6.DishTableBuilder(this._reportData, screenWidth);
            return builder.BuildTable();
        }

    }
}
