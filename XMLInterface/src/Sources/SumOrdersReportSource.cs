/*
 * Builds the sum-by-orders report from the SumOrders layout query and hands out copies of it.
 * Update replaces the stored report with a new one built from the reply's rbrow rows and its rfrow
 * footer. The SumOrdersReport property clones that report under the locker inherited from
 * RK7DataSource.
 */
using System.Xml;

using XMLInterface.Models;
using Common.Tools;

namespace XMLInterface.Sources
{
    public class SumOrdersReportSource : RK7DataSource
    {
        SumOrdersReport _report;

        #region Конструктор

        public SumOrdersReportSource(IRK7Data data)
            : base(data)
        {
        }

        #endregion

        #region Вспомогалки
        /// <summary>
        /// Returns null when any of the four numeric values is missing, so a row with e.g. an empty
        /// guests column is dropped. The waiter text may be empty.
        /// </summary>
        private SumOrdersItem CreateSumOrdersItem(string waiter, int? tables, int? guests, decimal? total, decimal? prepay)
        {
            if (!tables.HasValue || !guests.HasValue || !total.HasValue || !prepay.HasValue)
                return null;
            return new SumOrdersItem() { Waiter = waiter, Tables = tables.Value, Guests = guests.Value, Total = total.Value, Prepay = prepay.Value };
        }

        protected override void Update(params object[] list)
        {
            QryResult qryResult = _data.SumOrders();
            XmlDocument xmldoc = qryResult.XmlDoc;

            _report = new SumOrdersReport();

            XmlNodeList rows = xmldoc.SelectNodes("//RK7QueryResult/LayoutResult/MonWaiterBalance/rbrow");
            foreach (XmlNode row in rows)
            {
                // Columns are read by position: 0 waiter, 1 tables, 2 guests, 3 total, 4 prepay.
                // The .//rbcol path also matches rbcol elements nested deeper than direct
                // children.
                XmlNodeList cols = row.SelectNodes(".//rbcol");
                SumOrdersItem item = CreateSumOrdersItem(
                    XmlHelper.XmlTextElement(cols, 0),
                    ParseHelper.GetInt(XmlHelper.XmlTextElement(cols, 1)),
                    ParseHelper.GetInt(XmlHelper.XmlTextElement(cols, 2)),
                    ParseHelper.GetDecimal(XmlHelper.XmlTextElement(cols, 3)),
                    ParseHelper.GetDecimal(XmlHelper.XmlTextElement(cols, 4))
                    );
                if (item != null)
                    _report.SumOrders.Add(item);
            }

            // The footer row becomes Total, which stays null when the footer is absent or any of
            // its numbers yields no value.
            XmlNode frow = xmldoc.SelectSingleNode("//RK7QueryResult/LayoutResult/MonWaiterBalance/rfrow");
            if (frow != null)
            {
                XmlNodeList cols = frow.SelectNodes(".//rfcol");
                _report.Total = CreateSumOrdersItem(
                    XmlHelper.XmlTextElement(cols, 0),
                    ParseHelper.GetInt(XmlHelper.XmlTextElement(cols, 1)),
                    ParseHelper.GetInt(XmlHelper.XmlTextElement(cols, 2)),
                    ParseHelper.GetDecimal(XmlHelper.XmlTextElement(cols, 3)),
                    ParseHelper.GetDecimal(XmlHelper.XmlTextElement(cols, 4))
                    );
            }
        }
        #endregion

        #region Свойства

        /// <summary>
        /// Отчет "Сумма по заказам".
        /// </summary>
        public SumOrdersReport SumOrdersReport
        {
            get 
            {
                SumOrdersReport retVal;

                lock (locker)
                {
                    // Callers receive the object returned by ObjectCopier.Clone rather than
                    // _report itself.
                    retVal = ObjectCopier.Clone(_report);
                }

                return retVal;
            }
        }
        #endregion


    }



}
