/*
 * Per-waiter summary report models. One counts tables, guests and totals, and the other counts
 * tables, checks and totals, and each can merge with a report of the same kind. Rows are matched
 * by Waiter name and summed, unmatched rows are appended by reference, and the Total rows are
 * summed as well.
 */
using System;
using System.Collections.Generic;

namespace XMLInterface.Models
{
    [Serializable]
    public class SumOrdersItem
    {
        public string Waiter { get; set; }

        public int Tables { get; set; }

        public int Guests { get; set; }

        public decimal Total { get; set; }

        public decimal Prepay { get; set; }

        public void Merge(SumOrdersItem other)
        {
            // Rows for different waiters are left as they are; Waiter is the only key.
            if (Waiter != other.Waiter)
                return;

            Tables += other.Tables;
            Guests += other.Guests;
            Total += other.Total;
            Prepay += other.Prepay;
        }
    }

    [Serializable]
    public class SumOrdersReport
    {
        /// <summary>
        /// These are public fields, not properties. XmlSerializer still writes public fields, so
        /// they serialise like the properties elsewhere.
        /// </summary>
        public List<SumOrdersItem> SumOrders;

        public SumOrdersItem Total;

        public SumOrdersReport()
        {
            SumOrders = new List<SumOrdersItem>();
        }

        public void Merge(SumOrdersReport other)
        {
            foreach (var otherItem in other.SumOrders)
            {
                var item = SumOrders.Find(i => i.Waiter == otherItem.Waiter);
                if (item == null)
                    SumOrders.Add(otherItem);
                else
                    item.Merge(otherItem);
            }

            // The constructor never creates Total, so it must be set on both reports before
            // merging.
            Total.Merge(other.Total);
        }
    }

    [Serializable]
    public class SumWaitersItem
    {
        public string Waiter { get; set; }

        /// <summary>
        /// Tables and Checks are decimals here, while SumOrdersItem counts tables and guests as
        /// ints.
        /// </summary>
        public decimal Tables { get; set; }

        public decimal Checks { get; set; }

        public decimal Total { get; set; }

        public decimal Prepay { get; set; }

        public void Merge(SumWaitersItem other)
        {
            if (Waiter != other.Waiter)
                return;

            Tables += other.Tables;
            Checks += other.Checks;
            Total += other.Total;
            Prepay += other.Prepay;
        }
    }

    [Serializable]
    public class SumWaitersReport
    {
        public List<SumWaitersItem> SumWaiters;

        public SumWaitersItem Total;

        public SumWaitersReport()
        {
            SumWaiters = new List<SumWaitersItem>();
        }

        public void Merge(SumWaitersReport other)
        {
            foreach (var otherItem in other.SumWaiters)
            {
                var item = SumWaiters.Find(i => i.Waiter == otherItem.Waiter);
                if (item == null)
                    SumWaiters.Add(otherItem);
                else
                    item.Merge(otherItem);
            }

            Total.Merge(other.Total);
        }
    }
}
