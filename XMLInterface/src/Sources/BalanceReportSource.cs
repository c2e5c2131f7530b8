/*
 * Builds a BalanceReport from two query results on each Refresh. The balance query fills the
 * per-currency money rows, their total, prepayments, taxes, discounts and dish categories; the
 * extended-info query fills bonus, removed checks and failures. Each XML row's rbcol cells are
 * read by position, parsed, and passed to a Create method that returns null when a required number
 * is missing, so incomplete rows are dropped instead of stored with defaults. Update replaces
 * _report with a new object, and the BalanceReport property reads it under the same lock, so a
 * reader waits for any running Update.
 */
using System;
using System.Xml;
using Common.Tools;
using XMLInterface.Models;

namespace XMLInterface.Sources {
    public class BalanceReportSource : RK7DataSource {
        /// <summary>
        /// Assigned only in Update, so it stays null until the first Refresh and is replaced as a
        /// whole on each later one.
        /// </summary>
        private BalanceReport _report;

        public BalanceReportSource(IRK7Data data) : base(data) {
        }

        #region create data

        /// <summary>
        /// Returns null unless guests, checks and sum all have values; text and currencytype may be
        /// null, as the total row passes no currency type.
        /// </summary>
        private MoneyItem CreateMoneyItem(string text, string currencytype, int? guests, int? checks, decimal? sum) {
            if (!guests.HasValue || !checks.HasValue || !sum.HasValue)
                return null;

            return new MoneyItem() {
                Text = text,
                CurrencyType = currencytype,
                Guests = guests.Value,
                Checks = checks.Value,
                BaseSum = sum.Value,
            };
        }

        private PrepaymentItem CreatePrepaymentItem(string currency, int? guests, int? checks, decimal? sum) {
            if (!guests.HasValue || !checks.HasValue || !sum.HasValue)
                return null;

            return new PrepaymentItem() {
                Currency = currency,
                Guests = guests.Value,
                Checks = checks.Value,
                Sum = sum.Value,
            };
        }

        /// <summary>
        /// Expects val as two space-separated words, tax name then rate; e.g. "VAT 20%" splits into
        /// Tax "VAT" and TaxRate "20%". A double inner space, as in "VAT  20%", gives three parts,
        /// one empty, and the row is dropped.
        /// </summary>
        private TaxItem CreateTaxItem(string val, decimal? sum) {
            if (!sum.HasValue)
                return null;

            // Trimming first keeps leading or trailing spaces from adding empty parts to the
            // split.
            val = val.Trim();
            var strArr = val.Split(new char[] {' '});
            if (strArr.Length != 2)
                return null;

            return new TaxItem() {
                Tax = strArr[0],
                TaxRate = strArr[1],
                Sum = sum.Value
            };
        }

        /// <summary>
        /// Splits val on ':' into Mode and SetWay; "A:B" works, while "A" or "A:B:C" return null.
        /// No trimming is done here, so spaces around the colon stay in the parts.
        /// </summary>
        private DiscountItem CreateDiscountItem(string val, int? guests, int? checks, decimal? sum) {
            if (!guests.HasValue || !checks.HasValue || !sum.HasValue)
                return null;

            var strArr = val.Split(new char[] {':'});
            if (strArr.Length != 2)
                return null;

            return new DiscountItem() {
                Mode = strArr[0],
                SetWay = strArr[1],
                Guests = guests.Value,
                Checks = checks.Value,
                Sum = sum.Value
            };
        }

        /// <summary>
        /// Only the cost sum is required; the category text is copied unchanged, even if null.
        /// </summary>
        private DishCategoryItem CreateDishCategoryItem(string category, decimal? costsum) {
            if (costsum == null)
                return null;

            return new DishCategoryItem() {
                Category = category,
                CostSum = costsum.Value
            };
        }

        private RemovedChecks CreateRemovedChecks(string text, int? guests, int? checks, decimal? sum) {
            if (guests == null || checks == null || sum == null)
                return null;

            return new RemovedChecks(){
                Text = text,
                Guests = guests.Value,
                Checks = checks.Value,
                Sum = sum.Value
            };
        }

        /// <summary>
        /// Failures carry no guest count; the caller passes checks from cell 2 and sum from cell 3.
        /// </summary>
        private FailureFromChecks CreateFailureFromChecks(string text, int? checks, decimal? sum) {
            if (checks == null || sum == null)
                return null;

            return new FailureFromChecks() {
                Text = text,
                Checks = checks.Value,
                Sum = sum.Value
            };
        }

        #endregion

        #region Update

        /// <summary>
        /// Fills the report in a fixed order: the balance query first, then BalanceExtInfo for the
        /// last three sections. The arguments are ignored, and the whole run happens inside
        /// Refresh's lock.
        /// </summary>
        protected override void Update(params object[] list) {
            var qryRes = _data.BalanceReport();
            var xmlDoc = qryRes.XmlDoc;

            // A new report each run means sections from the previous run never remain when the
            // query now returns fewer rows.
            _report = new BalanceReport();

            /// VatBalance
            var vatBalanceNodes= xmlDoc.SelectNodes("//RK7QueryResult/LayoutResult/rbrow/Balance/rbrow/Balance/rbrow");
            // The money rows and the total are read only when at least one nested balance row
            // exists; otherwise Total is not assigned in this run.
            if (vatBalanceNodes != null && vatBalanceNodes.Count>0) {
                foreach (XmlNode node in vatBalanceNodes) {
                    // .//rbcol finds cells at any depth below the row, not only direct children;
                    // cell 0 becomes the currency type and cells 1–3 guests, checks and sum, while
                    // the item's text is left empty.
                    var rbCols = node.SelectNodes(".//rbcol");
                    var mi = CreateMoneyItem("", 
                                             XmlHelper.XmlTextElement(rbCols, 0), 
                                             ParseHelper.GetInt(XmlHelper.XmlTextElement(rbCols, 1)),
                                             ParseHelper.GetInt(XmlHelper.XmlTextElement(rbCols, 2)),
                                             ParseHelper.GetDecimal(XmlHelper.XmlTextElement(rbCols, 3)));
                    if (mi != null)
                        _report.Balances.Moneys.Add(mi);
                }

                // The footer cells are taken from an absolute document path, not relative to a
                // row; cell 0 becomes the total's text and no currency type is set.
                var rfCols = xmlDoc.SelectNodes("//RK7QueryResult/LayoutResult/rbrow/Balance/rfrow/rfcol");
                _report.Balances.Total = CreateMoneyItem(XmlHelper.XmlTextElement(rfCols, 0), 
                                                         null,
                                                         ParseHelper.GetInt(XmlHelper.XmlTextElement(rfCols, 1)),
                                                         ParseHelper.GetInt(XmlHelper.XmlTextElement(rfCols, 2)),
                                                         ParseHelper.GetDecimal(XmlHelper.XmlTextElement(rfCols, 3)));
            }

            /// Prepayments
            var prepsNodes = xmlDoc.SelectNodes("//RK7QueryResult/LayoutResult/rbrow/UnclosedPrepayments/rbrow");
            // Cells: 0 currency, 1 guests, 2 checks, 3 sum; a row missing any of the numbers is
            // skipped.
            foreach (XmlNode node in prepsNodes) {
                var rbCols = node.SelectNodes(".//rbcol");
                var prepItem = CreatePrepaymentItem(XmlHelper.XmlTextElement(rbCols, 0),
                                                    ParseHelper.GetInt(XmlHelper.XmlTextElement(rbCols, 1)),
                                                    ParseHelper.GetInt(XmlHelper.XmlTextElement(rbCols, 2)),
                                                    ParseHelper.GetDecimal(XmlHelper.XmlTextElement(rbCols, 3)));
                if(prepItem!=null)
                    _report.Prepayments.Add(prepItem);
            }

            /// Taxes
            var taxesNodes = xmlDoc.SelectNodes("//RK7QueryResult/LayoutResult/rbrow/Taxes/rbrow");
            foreach (XmlNode node in taxesNodes) {
                var rbCols = node.SelectNodes(".//rbcol");
                // Taxes use only cell 0, the "name rate" text, and cell 3, the sum; cells 1 and 2
                // are not read.
                var tax = CreateTaxItem(XmlHelper.XmlTextElement(rbCols, 0),
                                        ParseHelper.GetDecimal(XmlHelper.XmlTextElement(rbCols, 3)));
                if(tax!=null)
                    _report.Taxes.Add(tax);
            }

            ///DiscountsProfile
            var discountsNodes = xmlDoc.SelectNodes("//RK7QueryResult/LayoutResult/rbrow/Discounts/rbrow/Discounts/rbrow");
            foreach (XmlNode node in discountsNodes) {
                var rbCols = node.SelectNodes(".//rbcol");
                // Discount rows sit two Discounts levels deep; cell 0 carries the "mode:way" text
                // that CreateDiscountItem splits.
                var discount = CreateDiscountItem(XmlHelper.XmlTextElement(rbCols, 0),
                                                  ParseHelper.GetInt(XmlHelper.XmlTextElement(rbCols, 1)),
                                                  ParseHelper.GetInt(XmlHelper.XmlTextElement(rbCols, 2)),
                                                  ParseHelper.GetDecimal(XmlHelper.XmlTextElement(rbCols, 3)));
                if (discount != null)
                    _report.Discounts.Add(discount);
            }

            /// Dish category
            var dishCategoryNodes = xmlDoc.SelectNodes("//RK7QueryResult/LayoutResult/rbrow/DishCategory/rbrow");
            foreach (XmlNode node in dishCategoryNodes) {
                var rbCols = node.SelectNodes(".//rbcol");
                // Only cell 0, the category, and cell 3, the cost sum, are used.
                var dishCategory = CreateDishCategoryItem(XmlHelper.XmlTextElement(rbCols, 0),
                    ParseHelper.GetDecimal(XmlHelper.XmlTextElement(rbCols, 3)));
                if (dishCategory != null)
                    _report.DishCategories.Add(dishCategory);
            }

            /// Bonus, Removed checks, Failures
            qryRes = _data.BalanceExtInfo();
            xmlDoc = qryRes.XmlDoc;

            /// Bonus
            var bonusNode = xmlDoc.SelectSingleNode("//RK7QueryResult/LayoutResult/rbrow/Bonus/rbrow");
            if (bonusNode != null) {
                var rbCols = bonusNode.SelectNodes(".//rbcol");
                var bonusSum = ParseHelper.GetDecimal(XmlHelper.XmlTextElement(rbCols, 3));
                // Bonus is set only when cell 3 parses; its text comes from cell 0.
                if (bonusSum != null)
                    _report.Bonus = new Bonus() {
                        Sum = bonusSum.Value,
                        Text = XmlHelper.XmlTextElement(rbCols, 0)
                    };
            }

            // Removed checks
            var removedChecksNode = xmlDoc.SelectSingleNode("//RK7QueryResult/LayoutResult/rbrow/Deleted/rbrow");
            if (removedChecksNode != null) {
                var rbCols = removedChecksNode.SelectNodes(".//rbcol");
                // Unlike Bonus, RemovedChecks is assigned whenever the row exists, so an
                // incomplete row sets it to null.
                _report.RemovedChecks = CreateRemovedChecks(XmlHelper.XmlTextElement(rbCols, 0),
                                                            ParseHelper.GetInt(XmlHelper.XmlTextElement(rbCols, 1)),
                                                            ParseHelper.GetInt(XmlHelper.XmlTextElement(rbCols, 2)),
                                                            ParseHelper.GetDecimal(XmlHelper.XmlTextElement(rbCols, 3)));
            }

            // Failures
            var failuresNode = xmlDoc.SelectSingleNode("//RK7QueryResult/LayoutResult/rbrow/Failures/rbrow");
            if (failuresNode != null) {
                var rbCols = failuresNode.SelectNodes(".//rbcol");
                // Cell 1 is not read: failures keep only checks from cell 2 and sum from cell 3,
                // and an incomplete row sets FailureFromChecks to null.
                _report.FailureFromChecks =  CreateFailureFromChecks(XmlHelper.XmlTextElement(rbCols, 0),
                                                            ParseHelper.GetInt(XmlHelper.XmlTextElement(rbCols, 2)),
                                                            ParseHelper.GetDecimal(XmlHelper.XmlTextElement(rbCols, 3)));
            }
        }

        #endregion
        /// <summary>
        /// Takes locker, which Refresh holds during Update, so a caller waits for any running
        /// rebuild and then gets the result of Clone on the finished report instead of the field
        /// itself.
        /// </summary>
        public BalanceReport BalanceReport {
            get {
                BalanceReport model;
                lock (locker) {
                    model = _report.Clone<BalanceReport>();
                }
                return model;
            }
        }
    }
}
