using System.Web.UI.WebControls;

namespace WebMonitor.Reports
{
    /// <summary>
    /// Детализация заказов
    /// </summary>
    public class OrderDetailReport : BaseReport
    {
        /// <summary>
        /// Основной метод загрузки Минимально функционального отчета
        /// </summary>
        protected override bool LoadReportData(out string xml, params object[] list)
        {
            xml = string.Empty;
            // Needs at least two string arguments: table first, then waiter.
            if (list.Length < 2)
                return false;
            table = (string)list[0];
            waiter = (string)list[1];
            return RK6Data.Instance().GetOrder(table, waiter, out xml);
        }
        /// <summary>
        /// Официант
        /// </summary>
        private string waiter;
        /// <summary>
        /// Столик
        /// </summary>
        private string table;
        /// <summary>
        /// Строит таблицу
        /// </summary>
        public override Table BuildTable(int? screenWidth)
        {
            TableBuilder.RK6.OrderDetailTableBuilder builder = new TableBuilder.RK6.OrderDetailTableBuilder(this._reportData, screenWidth, this.waiter, this.table);
            return builder.BuildTable();
        }

    }
}
