/*
 * Builds an order view from a parsed order report. Line items and their modifiers come from the
 * first items section, and the table totals come from the first tblinfo section. Create walks the
 * item rows in order, so a row without dish data attaches to the item added most recently. The
 * result is read-only through its properties.
 */
using System;
using System.Collections.Generic;
using Common.Tools;

namespace WebMonitor.Models
{
    public class Order
    {
        private string _waiter;
        private string _tableName;
        private DateTime? _openTime;
        private uint? _guestsQnt;
        private decimal? _amount;
        private decimal? _discount;
        private decimal? _amountWithDiscount;

        private IList<OrderItem> _items = new List<OrderItem>();

        public IList<OrderItem> Items
        {
            get { return _items; }
        }

        public string WaiterName
        {
            get { return _waiter; }
        }

        public string TableName
        {
            get { return _tableName; }
        }

        public DateTime? OpenTime
        {
            get { return _openTime; }
        }

        public uint? GuestsQnt
        {
            get { return _guestsQnt; }
        }

        public decimal? Amount
        {
            get { return _amount; }
        }

        public decimal? Discount
        {
            get { return _discount; }
        }

        public decimal? AmountWithDiscount
        {
            get { return _amountWithDiscount; }
        }

        private Order()
        {
            
        }

        public static Order Create(string waiter, string table, ReportData data)
        {
            // GetChildsByTagName searches the whole tree, so the first items section found
            // depth-first is used. With none, the method returns null instead of an empty order.
            var itemsNodes = data.GetChildsByTagName<ReportData>("items");
            if (itemsNodes.Count == 0) return null;
            var order = new Order();
            order._tableName = table;
            order._waiter = waiter;
            foreach (var row in itemsNodes[0].Body.Rows)
            {
                // Rows with fewer than six cells are skipped. A row with cells 3, 4 and 5 all
                // filled is a line item. Any other row goes to Modifier.Create with the last item,
                // or with null when no item was added yet.
                if (row.Cols.Count >= 6)
                {
                    if (!String.IsNullOrEmpty(row.Cols[3].Content)
                        &&
                        !String.IsNullOrEmpty(row.Cols[4].Content)
                        &&
                        !String.IsNullOrEmpty(row.Cols[5].Content))
                    {
                        var orderItem = OrderItem.Create(row);
                        if (orderItem != null)
                            order._items.Add(orderItem);
                    }
                    else
                    {
                        var idx = order._items.Count;
                        var lastItem = (idx > 0) ? order._items[idx - 1] : null;
                        Modifier.Create(row, lastItem);
                    }   
                }
            }
            var tblinfoNodes = data.GetChildsByTagName<ReportData>("tblinfo");
            // Each missing piece of table info ends parsing early and returns the order with its
            // items but null totals. The info row must have exactly eight cells.
            if (tblinfoNodes.Count == 0) return order;
            var rows = tblinfoNodes[0].Body.Rows;
            if (rows.Count == 0) return order;
            var infoRow = rows[0];
            if (infoRow.Cols.Count != 8) return order;
            DateTime openDateTime;
            // Cells 2 and 3 are joined with a space and parsed as one date-time. If that fails,
            // OpenTime stays null while the remaining totals are still read.
            if (DateTime.TryParse(String.Format("{0} {1}", infoRow.Cols[2].Content, infoRow.Cols[3].Content),
                                  out openDateTime))
                order._openTime = openDateTime;
            order._guestsQnt = ParseHelper.GetUInt(infoRow.Cols[4].Content);
			order._amount = ParseHelper.GetDecimal(infoRow.Cols[5].Content);
            order._discount = ParseHelper.GetDecimal(infoRow.Cols[6].Content);
			order._amountWithDiscount = ParseHelper.GetDecimal(infoRow.Cols[7].Content);
			// The waiter name from cell 0 replaces the one passed in. The argument therefore
			// survives only when the table info is absent or malformed.
			order._waiter = infoRow.Cols[0].Content;
            return order;
        }
    }
}
