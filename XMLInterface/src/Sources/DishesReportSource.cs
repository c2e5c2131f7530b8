/*
 * Builds a DishesReport from the dish consumption query on each Refresh: each DishDebit row
 * becomes a DishItem by cell position, and the footer row becomes the total. Update swaps in a new
 * report before parsing, and the DishesReport property clones it under the lock Refresh holds, so
 * a reader waits for any running rebuild.
 */
using XMLInterface.Models;
using System.Xml;
using Common.Tools;

namespace XMLInterface.Sources {
    public class DishesReportSource : RK7DataSource {
        private DishesReport _report;
        public DishesReportSource(IRK7Data data) : base(data) {}

        #region create Models
        /// <summary>
        /// Code may stay null; only quantity, cost sum and sum are required.
        /// </summary>
        private DishItem CreateDishItem(int? code, string name, decimal? qnt, decimal? costsum, decimal? sum) {
            if (qnt == null || costsum == null || sum == null)
                return null;

            return new DishItem() {
                Code = code,
                Name = name,
                Qnt = qnt.Value,
                CostSum = costsum.Value,
                Sum = sum.Value
            };
        }

        private TotalDishItem CreateTotalDishItem(string name, decimal? costsumtot, decimal? sumtot) {
            if (costsumtot == null || sumtot == null)
                return null;

            return new TotalDishItem() {
                Name = name,
                CostSumTotal = costsumtot.Value,
                SumTotal = sumtot.Value
            };
        }
        #endregion
        #region Update
        protected override void Update(params object[] list) {
            var qryRes = _data.DishConsumption();
            var doc = qryRes.XmlDoc;

            _report = new DishesReport();
            var rows = doc.SelectNodes("//RK7QueryResult/LayoutResult/DishDebit/rbrow");
            // With no rows the method returns before reading the footer, so Total is not assigned
            // on the new, empty report.
            if (rows == null || rows.Count == 0)
                return;

            foreach (XmlNode row in rows) {
                // Direct child cells 0–4 are code, name, quantity, cost sum and sum.
                var cols = row.SelectNodes("./rbcol");
                var dishItem = CreateDishItem(ParseHelper.GetInt(XmlHelper.XmlTextElement(cols, 0)),
                                              XmlHelper.XmlTextElement(cols, 1),
                                              ParseHelper.GetDecimal(XmlHelper.XmlTextElement(cols, 2)),
                                              ParseHelper.GetDecimal(XmlHelper.XmlTextElement(cols, 3)),
                                              ParseHelper.GetDecimal(XmlHelper.XmlTextElement(cols, 4)));
                if (dishItem != null)
                    _report.Dishes.Add(dishItem);
            }

            // Footer cell 1 is the name and cells 3 and 4 the totals, lining up with the body's
            // cost sum and sum columns; cells 0 and 2 are not read.
            var total = doc.SelectNodes("//RK7QueryResult/LayoutResult/DishDebit/rfrow/rfcol");
            _report.Total = CreateTotalDishItem(XmlHelper.XmlTextElement(total, 1),
                                                ParseHelper.GetDecimal(XmlHelper.XmlTextElement(total, 3)),
                                                ParseHelper.GetDecimal(XmlHelper.XmlTextElement(total, 4)));
        }

        /// <summary>
        /// Takes locker, which Refresh holds during Update, so a caller waits for a running rebuild
        /// before Clone runs.
        /// </summary>
        public DishesReport DishesReport {
            get {
                DishesReport report;
                lock (locker) {
                    report = _report.Clone<DishesReport>();
                }
                return report;
            }
        }
        #endregion
    }
}
