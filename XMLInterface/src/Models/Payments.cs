/*
 * Payment report models that merge into one another level by level. A report holds payment types,
 * or groups of them, and each payment type holds named items. Matching keys have their sums added,
 * and new keys are appended by reference. Reports and payment types also fold the other side's
 * Total into their own.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace XMLInterface.Models
{
    [Serializable]
    public class PayItem
    {
        public string PayName { get; set; }

        public decimal? Sum { get; set; }

        public decimal SumBase { get; set; }

        public void Merge(PayItem other)
        {
            if (PayName != other.PayName)
                return; 
            
            // Null means no sum: null plus 5 gives 5, 3 plus null gives 3, 3 plus 5 gives 8, and
            // the result stays null only when both are null.
            Sum = other.Sum == null ? Sum : (Sum == null ? other.Sum : (Sum + other.Sum));
            SumBase += other.SumBase;
        }
    }

    [Serializable]
    public class PayInfo
    {
        public PayInfo()
        {
            Items = new List<PayItem>();
        }

        public string PayType { get; set; }
                          
        public List<PayItem> Items { get; set; }

        public PayItem Total { get; set; }

        public void Merge(PayInfo other)
        {
            if (PayType != other.PayType)
                return;
            foreach (var otherItem in other.Items)
            {
                var item = Items.Find(i => i.PayName == otherItem.PayName);
                if (item == null)
                    Items.Add(otherItem);
                else
                    item.Merge(otherItem);
            }
            // Total is not created by the constructor and must be non-null on both objects here.
            Total.Merge(other.Total);
        }

    }

    [Serializable]
    public class BaseMoneyReport
    {
        public PayItem Total { get; set; }

        /// <summary>
        /// The base version does nothing; the derived reports override it.
        /// </summary>
        public virtual void Merge(BaseMoneyReport report)
        {
            
        }
    }

    [Serializable]
    public class MoneyDetailReport : BaseMoneyReport
    {
        public List<PayInfo> Items { get; set; }

        public override void Merge(BaseMoneyReport _other)
        {
            // A report of a different type is ignored instead of merged.
            var other = _other as MoneyDetailReport;
            if (other == null)
                return;
            // Items is not initialised by this class, so it must be set on both reports before
            // merging.
            foreach (var otherItem in other.Items)
            {
                var item = Items.Find(i => i.PayType == otherItem.PayType);
                if (item == null)
                    Items.Add(otherItem);
                else
                    item.Merge(otherItem);
            }
            Total.Merge(other.Total);
        }
    }

    [Serializable]
    public class MoneyGroup
    {
        public string GroupName { get; set; }

        public List<PayInfo> Items { get; set; }

        /// <summary>
        /// Unlike the other merges, groups carry no Total, so only their payment types are
        /// combined.
        /// </summary>
        public void Merge(MoneyGroup other)
        {
            if (GroupName != other.GroupName)
                return;
            foreach (var otherItem in other.Items)
            {
                var item = Items.Find(i => i.PayType == otherItem.PayType);
                if (item == null)
                    Items.Add(otherItem);
                else
                    item.Merge(otherItem);
            }
        }
    }

    [Serializable]
    public class MoneyDetailReportByGroup : BaseMoneyReport
    {
        public List<MoneyGroup> Groups { get; set; }

        public override void Merge(BaseMoneyReport _other)
        {
            var other = _other as MoneyDetailReportByGroup;
            if(other == null)
                return;

            foreach (var otherGroup in other.Groups)
            {
                var group = Groups.Find(g => g.GroupName == otherGroup.GroupName);
                if (group == null)
                    Groups.Add(otherGroup);
                else
                    group.Merge(otherGroup);
            }
            Total.Merge(other.Total);   
        }
    }

}
