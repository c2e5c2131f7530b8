/*
 * Balance report models that can absorb another report of the same shape. Each list is merged by
 * its key (currency type, currency, discount mode and set way, or dish category): a matching entry
 * gets the other's counts and sums added, and an unmatched one is appended by reference. Single
 * items such as removed checks are summed directly, and Balances also merges its Total.
 */
using System;
using System.Collections.Generic;
using Common.Tools;

namespace XMLInterface.Models
{
    [Serializable]
    public class ReportItem
    {
        public string Text { get; set; }
    }

    [Serializable]
    public class MoneyItem : ReportItem
    {
        public string CurrencyType { get; set; }

        public int Guests { get; set; }

        public int Checks { get; set; }

        public decimal BaseSum { get; set; }

        /// <summary>
        /// Only Guests, Checks and BaseSum are added. Text keeps this item's value, and a different
        /// CurrencyType makes the call do nothing.
        /// </summary>
        public void Merge(MoneyItem item)
        {
            if (item.CurrencyType != CurrencyType)
                return;

            Guests += item.Guests;
            Checks += item.Checks;
            BaseSum += item.BaseSum;
        }

    }

    [Serializable]
    public class Balances
    {
        public Balances()
        {
            Moneys = new List<MoneyItem>();    
        }

        public List<MoneyItem> Moneys { get; set; }

        public MoneyItem Total { get; set; }

        public MoneyItem GetByCurrencyType(string curType)
        {
            // Returns the first item with that currency type, or null when there is none; Merge
            // uses this to choose between summing and appending.
            return Moneys.Find(m => m.CurrencyType == curType);
        }

        public void Merge(Balances balances)
        {
            foreach (var o in balances.Moneys)
            {
                var m = GetByCurrencyType(o.CurrencyType);
                if (m == null)
                    Moneys.Add(o);
                else
                    m.Merge(o);
            }
            
            // The constructor does not set Total, so both sides need a Total before Merge or this
            // line throws.
            Total.Merge(balances.Total);
        }
    }

    [Serializable]
    public class PrepaymentItem
    {
        public string Currency { get; set; }

        public int Guests { get; set; }

        public int Checks { get; set; }

        public decimal Sum { get; set; }

        public void Merge(PrepaymentItem other)
        {
            if (Currency != other.Currency)
                return;

            Guests += other.Guests;
            Checks += other.Checks;
            Sum += other.Sum;
        }
    }

    [Serializable]
    public class TaxItem
    {
        public string Tax { get; set; }

        public string TaxRate { get; set; }

        public decimal Sum { get; set; }
    }

    [Serializable]
    public class Bonus : ReportItem
    {
        public decimal Sum { get; set; }
    }

    [Serializable]
    public class DiscountItem
    {
        public string Mode { get; set; }

        public string SetWay { get; set; }

        public int Guests { get; set; }

        public int Checks { get; set; }

        public decimal Sum { get; set; }

        /// <summary>
        /// Entries count as the same only when both Mode and SetWay match; otherwise nothing is
        /// added.
        /// </summary>
        public void Merge(DiscountItem other)
        {
            if (Mode != other.Mode || SetWay != other.SetWay)
                return;

            Guests += other.Guests;
            Checks += other.Checks;
            Sum += other.Sum;
        }
    }

    [Serializable]
    public class RemovedChecks : ReportItem
    {
        public int Guests { get; set; }

        public int Checks { get; set; }

        public decimal Sum { get; set; }

        public void Merge(RemovedChecks other)
        {
            // A missing entry on the other report counts as zero.
            if (other == null)
                return;

            Guests += other.Guests;
            Checks += other.Checks;
            Sum += other.Sum;
        }
    }

    [Serializable]
    public class FailureFromChecks : ReportItem
    {
        public int Checks { get; set; }

        public decimal Sum { get; set; }

        public void Merge(FailureFromChecks other)
        {
            if (other == null)
                return;

            Checks += other.Checks;
            Sum += other.Sum;
        }
    }

    [Serializable]
    public class DishCategoryItem
    {
        public string Category { get; set; }

        public decimal CostSum { get; set; }

        public void Merge(DishCategoryItem other)
        {
            if (Category != other.Category)
                return;

            CostSum += other.CostSum;
        }
    }

    [Serializable]
    public class BalanceReport
    {
        /// <summary>
        /// Bonus, RemovedChecks and FailureFromChecks start as null, while the lists and Balances
        /// are created here.
        /// </summary>
        public BalanceReport()
        {
            Prepayments = new List<PrepaymentItem>();
            Taxes = new List<TaxItem>();
            Discounts = new List<DiscountItem>();
            DishCategories = new List<DishCategoryItem>();

            Balances = new Balances();
        }

        public Balances Balances { get; set; }

        public List<PrepaymentItem> Prepayments { get; set; }

        public List<TaxItem> Taxes { get; set; }

        public Bonus Bonus { get; set; }

        public List<DiscountItem> Discounts { get; set; }

        public RemovedChecks RemovedChecks { get; set; }

        public FailureFromChecks FailureFromChecks { get; set; }

        public List<DishCategoryItem> DishCategories { get; set; }

        /// <summary>
        /// For example, merging an entry for currency A with 2 guests and 10.00 into an existing
        /// currency A entry with 3 guests and 5.00 leaves one entry with 5 guests and 15.00, while
        /// an entry for currency B from other is appended.
        /// </summary>
        public void MergePrepayments(List<PrepaymentItem> other)
        {
            foreach (var otherItem in other)
            {
                var item = Prepayments.Find(p => p.Currency == otherItem.Currency);
                if (item == null)
                    Prepayments.Add(otherItem);
                else
                    item.Merge(otherItem);
            }
        }

        public void MergeDiscounts(List<DiscountItem> other)
        {
            foreach (var otherItem in other)
            {
                var item = Discounts.Find(d => d.Mode == otherItem.Mode && d.SetWay == otherItem.SetWay);
                if (item == null)
                    Discounts.Add(otherItem);
                else
                    item.Merge(otherItem);
            }
        }

        public void MergeDishCategories(List<DishCategoryItem> other)
        {
            foreach (var otherItem in other)
            {
                var item = DishCategories.Find(d => d.Category == otherItem.Category);
                if (item == null)
                    DishCategories.Add(otherItem);
                else
                    item.Merge(otherItem);
            }
        }

        /// <summary>
        /// Balances, prepayments, discounts, removed checks, failures and dish categories are
        /// combined; Taxes and Bonus keep this report's values.
        /// </summary>
        public void Merge(BalanceReport other)
        {
            Balances.Merge(other.Balances);

            MergePrepayments(other.Prepayments);
            MergeDiscounts(other.Discounts);

            // Removed checks from other are merged only when this report already has an entry; if
            // this side is null, other's value is not copied.
            if (RemovedChecks != null)
                RemovedChecks.Merge(other.RemovedChecks);

            if (FailureFromChecks != null)
                FailureFromChecks.Merge(other.FailureFromChecks);

            MergeDishCategories(other.DishCategories);
        }
    }
}
