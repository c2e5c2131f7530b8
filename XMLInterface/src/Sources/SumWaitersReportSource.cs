using System.Xml;

using XMLInterface.Models;
using Common.Tools;

namespace XMLInterface.Sources
{
    /// <summary>
    /// Builds the "Sum by waiters" report from the server's MonWaiterSum rows and hands callers
    /// a copy taken under the lock.
    /// </summary>
    public class SumWaitersReportSource : RK7DataSource
    {
        SumWaitersReport _report;

        #region Конструктор

        public SumWaitersReportSource(IRK7Data data)
            : base(data)
        {
        }

        #endregion

        #region Вспомогалки
        /// <summary>
        /// Returns null if any numeric column fails to parse, so such rows are left out.
        /// </summary>
        private SumWaitersItem CreateSumWaitersItem(XmlNodeList cols)
        {
            decimal? tables = ParseHelper.GetDecimal(XmlHelper.XmlTextElement(cols, 1));
            decimal? checks = ParseHelper.GetDecimal(XmlHelper.XmlTextElement(cols, 2));
            decimal? total = ParseHelper.GetDecimal(XmlHelper.XmlTextElement(cols, 3));
            decimal? prepay = ParseHelper.GetDecimal(XmlHelper.XmlTextElement(cols, 4));
            if (!tables.HasValue || !checks.HasValue || !total.HasValue || !prepay.HasValue)
                return null;
            return new SumWaitersItem() { Waiter = XmlHelper.XmlTextElement(cols, 0), Tables = tables.Value, Checks = checks.Value, Total = total.Value, Prepay = prepay.Value };
        }

        protected override void Update(params object[] list)
        {
            QryResult qryResult = _data.SumWaiters();
            XmlDocument xmldoc = qryResult.XmlDoc;

            _report = new SumWaitersReport();

            // Columns are read by position: waiter, tables, checks, total, prepayment.
            XmlNodeList rows = xmldoc.SelectNodes("//RK7QueryResult/LayoutResult/MonWaiterSum/rbrow");
            foreach (XmlNode row in rows)
            {
                SumWaitersItem item = CreateSumWaitersItem(row.SelectNodes(".//rbcol"));
                if (item != null)
                    _report.SumWaiters.Add(item);
            }

            XmlNode frow = xmldoc.SelectSingleNode("//RK7QueryResult/LayoutResult/MonWaiterSum/rfrow");
            if (frow != null)
                _report.Total = CreateSumWaitersItem(frow.SelectNodes(".//rfcol"));
        }
        #endregion

        #region Свойства

        /// <summary>
        /// Отчет "Сумма по официантам".
        /// </summary>
        public SumWaitersReport SumWaitersReport
        {
            get
            {
                SumWaitersReport retVal;

                lock (locker)
                {
                    retVal = ObjectCopier.Clone(_report);
                }

                return retVal;
            }
        }
        #endregion
    }
}
