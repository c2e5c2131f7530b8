/*
 * Keeps a sorted list of checks and fills it in two stages through Refresh. With no arguments,
 * Update reloads the receipt list: each row's cells become a Check by position, incomplete rows
 * are dropped, and the list is sorted. With one argument, taken as a check number, Update fetches
 * that receipt and rebuilds dishes with their modifiers and discounts, plus check-level discounts
 * and payments, on the matching Check already in the list. A detail call therefore needs an
 * earlier list refresh that loaded that number; the Checks property clones the list under the
 * shared lock.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Common.Tools;
using XMLInterface.Models;

namespace XMLInterface.Sources {
    public class ChecksSource : RK7DataSource {
        /// <summary>
        /// Shared by both Update modes: the list mode clears and refills it, while the detail mode
        /// changes the entries in place.
        /// </summary>
        private List<Check> checks = new List<Check>();

        public ChecksSource(IRK7Data data) : base(data) { }
        #region create checks

        /// <summary>
        /// Requires number, open, close, duration and amount; the text fields, including removedBy,
        /// reason and table, may be null.
        /// </summary>
        private Check CreateCheck(int? num, string ordername, TimeSpan? open, TimeSpan? close,
                                  TimeSpan? duration, decimal? amount, string station,
                                  string cashier, string waiter, string removedBy, string reason, string table) {
            if (num == null || open == null || close == null || duration == null || amount == null)
                return null;

            return new Check() {
                Num = num.Value,
                OrderName = ordername,
                OpenTime = open.Value,
                CloseTime = close.Value,
                Duration = duration.Value,
                Amount = amount.Value,
                Station = station,
                Cashier = cashier,
                Waiter = waiter,
                RemovedBy = removedBy,
                Reason = reason,
                TableName = table
            };
        }

        /// <summary>
        /// Attaches the new dish to check itself, so callers use the return value only to hang
        /// modifiers and discounts on it; returns null without attaching when quantity or sum is
        /// missing.
        /// </summary>
        private Dish CreateDish(string name, decimal? qnt, decimal? prsum, Check check) {
            if (qnt==null || prsum==null)
                return null;

            var dish = new Dish() {
                Name = name,
                Qnt = qnt.Value,
                PrSum = prsum.Value
            };

            if (check != null)
                check.Dishes.Add(dish);

            return dish;
        }

        /// <summary>
        /// Never returns null: Price stays nullable on the model, so a modifier without a parsed
        /// price is still attached.
        /// </summary>
        private Modifier CreateModifier(string name, decimal? price, Dish dish) {
            var modifier = new Modifier() {
                Name = name,
                Price = price
            };

            if (dish != null)
                dish.Modifiers.Add(modifier);

            return modifier;
        }

        /// <summary>
        /// Dish overload; when the dish itself was rejected and is null, the discount is still
        /// built but attached to nothing.
        /// </summary>
        private Discount CreateDiscount(string name, decimal? amount, string cardcode, Dish dish) {
            if (amount == null)
                return null;

            var discount = new Discount() {
                Name = name,
                Amount = amount.Value,
                CardCode = cardcode
            };

            if (dish != null)
                dish.Discounts.Add(discount);

            return discount;
        }

        /// <summary>
        /// Check overload, attaching to the check's own discount list; which overload runs depends
        /// on the static type of the last argument, Dish or Check.
        /// </summary>
        private Discount CreateDiscount(string name, decimal? amount, string cardcode, Check check) {
            if (amount == null)
                return null;

            var discount = new Discount() {
                Name = name,
                Amount = amount.Value,
                CardCode = cardcode
            };

            if (check != null)
                check.Discounts.Add(discount);

            return discount;
        }

        /// <summary>
        /// Both the original-currency sum and the base sum are required, else nothing is attached.
        /// </summary>
        private Payment CreatePayment(string currency, decimal? sum, decimal? basesum, Check check) {
            if (sum == null || basesum == null)
                return null;

            var payment = new Payment() {
                Currency = currency,
                Sum = sum.Value,
                BaseSum = basesum.Value
            };

            if (check != null)
                check.Payments.Add(payment);

            return payment;
        }


        #endregion
        #region Update

        protected override void Update(params object[] list) {
            // No arguments reloads the whole receipt list; exactly one argument loads one check's
            // detail, and two or more arguments do nothing.
            if (list.Length == 0) {
                var qryRes = _data.ReceiptsList();
                var doc = qryRes.XmlDoc;
                // Cleared before the empty check, so an empty result leaves an empty list instead
                // of the previous checks.
                checks.Clear();
                var nodes = doc.SelectNodes("//RK7QueryResult/LayoutResult/ReceiptsList/rbrow");
                if (nodes == null || nodes.Count == 0)
                    return;

                foreach (XmlNode node in nodes) {
                    // ./rbcol takes direct child cells only; positions 0–11 map in order to
                    // number, order name, open, close, duration, amount, station, cashier, waiter,
                    // removed-by, reason and table.
                    var rbColNodes = node.SelectNodes("./rbcol");
                    var chk = CreateCheck(ParseHelper.GetInt(XmlHelper.XmlTextElement(rbColNodes, 0)),
                                          XmlHelper.XmlTextElement(rbColNodes, 1),
                                          ParseHelper.GetTimeSpan(XmlHelper.XmlTextElement(rbColNodes, 2)),
                                          ParseHelper.GetTimeSpan(XmlHelper.XmlTextElement(rbColNodes, 3)),
                                          ParseHelper.GetTimeSpan(XmlHelper.XmlTextElement(rbColNodes, 4)),
                                          ParseHelper.GetDecimal(XmlHelper.XmlTextElement(rbColNodes, 5)),
                                          XmlHelper.XmlTextElement(rbColNodes, 6),
                                          XmlHelper.XmlTextElement(rbColNodes, 7),
                                          XmlHelper.XmlTextElement(rbColNodes, 8),
                                          XmlHelper.XmlTextElement(rbColNodes, 9),
                                          XmlHelper.XmlTextElement(rbColNodes, 10),
                                          XmlHelper.XmlTextElement(rbColNodes, 11));
                    if(chk!=null)
                        checks.Add(chk);
                }

                // List.Sort without a comparer uses Check's default comparison, so Check must be
                // comparable or Sort throws.
                checks.Sort();
            }
            else {
                if (list.Length == 1) {
                    // Convert.ToInt32 accepts an int or a numeric string; e.g. Refresh(42) and
                    // Refresh("42") both look up check 42.
                    var checkNum = Convert.ToInt32(list[0]);
                    var chk = checks.Find(c => c.Num == checkNum);
                    // An unknown number returns before any query is made.
                    if (chk == null)
                        return;

                    // Clearing first makes repeated detail refreshes replace the dishes, discounts
                    // and payments instead of appending duplicates.
                    chk.Dishes.Clear();
                    chk.Discounts.Clear();
                    chk.Payments.Clear();

                    var qryRes = _data.Receipt(checkNum);
                    var doc = qryRes.XmlDoc;

                    var printCheckRow = doc.SelectSingleNode("//RK7QueryResult/LayoutResult/PrintChecks/rbrow");
                    // StartService changes only when the PrintChecks row exists and its value
                    // parses; otherwise the earlier value stays.
                    if (printCheckRow != null) {
                        var startService = ParseHelper.GetDateTime(XmlHelper.XmlTextElement(printCheckRow, "StartService"));
                        if (startService != null)
                            chk.StartService = startService.Value;
                    }

                    // dishes
                    var nodes = doc.SelectNodes("//RK7QueryResult/LayoutResult/Dishes/rbrow");
                    // Detail rows are read by element name, not by cell position as in the list
                    // query.
                    foreach (XmlNode node in nodes) {
                        var dish = CreateDish(XmlHelper.XmlTextElement(node, "Dish"),
                                              ParseHelper.GetDecimal(XmlHelper.XmlTextElement(node, "Quantity")),
                                              ParseHelper.GetDecimal(XmlHelper.XmlTextElement(node, "PRListSum")),
                                              chk);
                        /// modifiers
                        var noteNodes = node.SelectNodes("./Modifiers/rbrow");
                        foreach (XmlNode noteNode in noteNodes) {
                            CreateModifier(XmlHelper.XmlTextElement(noteNode, "Modifier"),
                                           ParseHelper.GetDecimal(XmlHelper.XmlTextElement(noteNode, "Price")),
                                           dish);
                        }

                        ///discounts
                        var discNodes = node.SelectNodes("./Discounts/rbrow");
                        foreach (XmlNode discNode in discNodes) {
                            CreateDiscount(XmlHelper.XmlTextElement(discNode, "Name"),
                                           ParseHelper.GetDecimal(XmlHelper.XmlTextElement(discNode, "CalcAmount")),
                                           XmlHelper.XmlTextElement(discNode, "CardCode"),
                                           dish);
                        }
                    }

                    ///check discounts
                    var discounts = doc.SelectNodes("//RK7QueryResult/LayoutResult/Discounts/rbrow");
                    // Check-level discounts come from a top-level Discounts section, separate from
                    // the per-dish ones read above.
                    foreach (XmlNode discNode in discounts) {
                        CreateDiscount(XmlHelper.XmlTextElement(discNode, "Name"),
                            ParseHelper.GetDecimal(XmlHelper.XmlTextElement(discNode, "CalcAmount")),
                            XmlHelper.XmlTextElement(discNode, "CardCode"),
                            chk);

                    }

                    ///payments
                    var payments = doc.SelectNodes("//RK7QueryResult/LayoutResult/Payments/rbrow");
                    foreach (XmlNode paymNode in payments) {
                        // OriginalSum becomes Sum and BasicSum becomes BaseSum; a row missing
                        // either is dropped.
                        CreatePayment(XmlHelper.XmlTextElement(paymNode, "Currency"),
                                      ParseHelper.GetDecimal(XmlHelper.XmlTextElement(paymNode, "OriginalSum")),
                                      ParseHelper.GetDecimal(XmlHelper.XmlTextElement(paymNode, "BasicSum")),
                                      chk);
                    }
                }
            }
        }

        /// <summary>
        /// Takes locker, which Refresh holds during Update, so the clone is never taken from a list
        /// that is mid-reload or mid-detail fill.
        /// </summary>
        public List<Check> Checks {
            get {
                List<Check> _checks;
                lock (locker) {
                    _checks = checks.Clone<List<Check>>();
                }

                return _checks;
            }
        }
        #endregion
    }
}
