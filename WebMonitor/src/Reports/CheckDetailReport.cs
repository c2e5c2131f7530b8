using System.Web.UI.WebControls;

namespace WebMonitor.Reports
{
    /// <summary>
    /// Чек в подробностях
    /// </summary>
    public class CheckDetailReport : BaseReport
    {
        /// <summary>
        /// Основной метод загрузки Минимально функционального отчета
        /// </summary>
        protected override bool LoadReportData(out string xml, params object[] list)
        {
            xml = string.Empty;
            // The check number is the first Create argument and must be a string, or the cast
            // throws.
            if (list.Length < 1)
                return false;
            this.checkNum = (string)list[0];
            return RK6Data.Instance().GetCheck(checkNum, out xml);
        }
        /// <summary>
        /// Номер чека
        /// </summary>
        private string checkNum;
        /// <summary>
        /// Построить таблицу
        /// </summary>
        public override Table BuildTable(int? screenWidth)
        {
            TableBuilder.RK6.CheckDetailTableBuilder builder = new TableBuilder.RK6.CheckDetailTableBuilder(this._reportData, screenWidth, checkNum);
            return builder.BuildTable();
        }

    }
}
