/*
 * Dish sales report whose rows and total can absorb another report's. Rows with the same Code and
 * Name are summed, new rows are appended, and totals with the same Name are summed.
 */
using System;
using System.Collections.Generic;

namespace XMLInterface.Models
{
    [Serializable]
    public class DishItem
    {
        public int? Code { get; set; }

        public string Name { get; set; }

        public decimal Qnt { get; set; }

        public decimal CostSum { get; set; }

        public decimal Sum { get; set; }

        public void Merge(DishItem other)
        {
            // An item whose Code or Name differs is left untouched; a null Code matches only
            // another null Code.
            if (Code != other.Code || Name != other.Name)
                return;

            Qnt += other.Qnt;
            CostSum += other.CostSum;
            Sum += other.Sum;
        }
    }

    [Serializable]
    public class TotalDishItem
    {
        public string Name { get; set; }

        public decimal CostSumTotal { get; set; }

        public decimal SumTotal { get; set; }

        public void Merge(TotalDishItem other)
        {
            if (Name != other.Name)
                return;

            CostSumTotal += other.CostSumTotal;
            SumTotal += other.SumTotal;     
        }
    }

    [Serializable]
    public class DishesReport
    {
        public DishesReport()
        {
            Dishes = new List<DishItem>();    
        }

        public List<DishItem> Dishes { get; set; }

        public TotalDishItem Total { get; set; }

        public void Merge(DishesReport other)
        {
            foreach (var otherItem in other.Dishes)
            {
                var item = Dishes.Find(d => d.Code == otherItem.Code && d.Name == otherItem.Name);
                // An unmatched row is added by reference, so from then on it is shared with the
                // other report.
                if (item == null)
                    Dishes.Add(otherItem);
                else
                    item.Merge(otherItem);
            }

            // The constructor does not create Total, so it must be set on this report before Merge
            // is called.
            Total.Merge(other.Total);
        }
    }

}
