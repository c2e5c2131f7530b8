/*
 * Checks how report objects combine with Merge: matching rows are added together, rows that don't
 * match are appended, and some parts are kept as they are. Each test loads one report from the
 * test session, reads it a second time as the "other" server, changes a field on that copy so a
 * row stops matching, then merges it. Reading a report property again gives a separate object, so
 * changes to the second copy don't reach the first until Merge.
 */
using System.Linq;
using XMLInterface.Models;
using Xunit;

namespace XMLInterface.Tests
{
    /// <summary>
    /// The *Total pages merge the reports of every server through these rules.
    /// </summary>
    public class MergeTests
    {
        /// <summary>
        /// xUnit creates the class again for each test, so every test starts with a new session.
        /// </summary>
        private readonly RK7Session session = TestData.Session();

        [Fact]
        public void Balance_AddsMatchingCurrenciesDiscountsAndCategoriesButNotTaxes()
        {
            var src = session.BalanceReportSrc();
            src.Refresh();
            // Reading the property twice gives two independent copies, which is why the changes to
            // other below leave report untouched.
            var report = src.BalanceReport;
            var other = src.BalanceReport;
            other.Balances.Moneys.Add(new MoneyItem { CurrencyType = "Бонусы", Guests = 1, Checks = 1, BaseSum = 100m });
            other.Discounts[0].SetWay = "Купон";

            report.Merge(other);

            // The cash and card rows double (for example 21350.50 + 21350.50 = 42701), and the
            // currency found only in other is appended with its 100.
            Assert.Equal(new[] { 30800m, 42701m, 100m }, report.Balances.Moneys.Select(m => m.BaseSum));
            // The total is the two totals added together, 36750.50 + 36750.50 = 73501; the
            // appended 100 is not counted, so totals are added as they stand and not summed again
            // from the rows.
            Assert.Equal(73501m, report.Balances.Total.BaseSum);
            Assert.Equal(2, report.Prepayments.Single().Checks);
            // The first discount stays -450 because its counterpart now has a different SetWay and
            // is appended fourth; rows that still match double.
            Assert.Equal(new[] { -450m, -240m, 600m, -450m }, report.Discounts.Select(d => d.Sum));
            Assert.Equal(49000m, report.DishCategories[0].CostSum);
            // The tax sum is still the value of a single server.
            Assert.Equal(5915.08m, report.Taxes[0].Sum);
            Assert.Equal(700m, report.RemovedChecks.Sum);
            Assert.Equal(4, report.FailureFromChecks.Checks);

            // A server without removed checks keeps none after the merge.
            report.RemovedChecks = null;
            report.Merge(other);
            Assert.Null(report.RemovedChecks);
        }

        [Fact]
        public void SumReports_AddRowsOfTheSameWaiterAndAppendOthers()
        {
            var ordersSrc = session.SumOrdersReportSrc();
            // The first row of the other copy gets a different waiter name, so it is appended at
            // the end, and the rows of the same waiter add their guests: 4 + 4 = 8.
            ordersSrc.Refresh();
            var orders = ordersSrc.SumOrdersReport;
            var otherOrders = ordersSrc.SumOrdersReport;
            otherOrders.SumOrders[0].Waiter = "Ирина Белова";
            orders.Merge(otherOrders);
            Assert.Equal(new[] { "Анна Иванова", "Петр Смирнов", "Ирина Белова" }, orders.SumOrders.Select(i => i.Waiter));
            Assert.Equal(8, orders.SumOrders[1].Guests);
            // The total doubles (4200 + 4200) even though one row was appended and not added.
            Assert.Equal(8400m, orders.Total.Total);

            var waitersSrc = session.SumWaitersReportSrc();
            waitersSrc.Refresh();
            var waiters = waitersSrc.SumWaitersReport;
            waiters.Merge(waitersSrc.SumWaitersReport);
            // 9800.50 + 9800.50 = 19601, and the prepay total 1000 + 1000 = 2000.
            Assert.Equal(19601m, waiters.SumWaiters[1].Total);
            Assert.Equal(2000m, waiters.Total.Prepay);
        }

        [Fact]
        public void Dishes_PairByCodeAndName()
        {
            var src = session.DishReportSrc();
            src.Refresh();
            var report = src.DishesReport;
            var other = src.DishesReport;
            // Dishes pair only when both code and name match, so the first dish of other no longer
            // pairs and is appended as a fourth row. The first dish of report keeps its 12, while
            // the third doubles from 18.5 to 37.
            other.Dishes[0].Code = null;
            report.Merge(other);

            Assert.Equal(4, report.Dishes.Count);
            Assert.Equal(12m, report.Dishes[0].Qnt);
            Assert.Equal(37m, report.Dishes[2].Qnt);
            // The total still doubles: 14937.50 + 14937.50 = 29875.
            Assert.Equal(29875m, report.Total.SumTotal);
        }

        [Fact]
        public void Money_MergesGroupsByNameAndIgnoresOtherReportKinds()
        {
            var src = session.MoneyReportSrc();
            src.Refresh((int)MoneyReportType.ByCashiers);
            // The report is taken before the source is refreshed with another type, so it keeps
            // the cashier groups while src now holds the station report.
            var report = (MoneyDetailReportByGroup)src.MoneyReport;
            src.Refresh((int)MoneyReportType.ByStations);
            report.Merge(src.MoneyReport);
            // A flat report is not grouped, so merging it into the grouped one changes nothing.
            report.Merge(new MoneyDetailReport());

            Assert.Equal(new[] { "Мария Орлова", "Игорь Лебедев", "Касса 1", "Бар" }, report.Groups.Select(g => g.GroupName));
            Assert.Equal(73501m, report.Total.SumBase);

            src.Refresh((int)MoneyReportType.ByCurrencyTypes);
            var flat = (MoneyDetailReport)src.MoneyReport;
            var other = (MoneyDetailReport)src.MoneyReport;
            // One side now has a null sum in this row, but the base sums are still added: 12000 +
            // 12000 = 24000.
            other.Items[1].Items[0].Sum = null;
            flat.Merge(other);
            // A missing sum counts as absent: 12000 + nothing stays 12000.
            Assert.Equal(12000m, flat.Items[1].Items[0].Sum);
            Assert.Equal(24000m, flat.Items[1].Items[0].SumBase);
            // The next row has sums on both sides and doubles to 18701.
            Assert.Equal(18701m, flat.Items[1].Items[1].Sum);
            Assert.Null(flat.Total.Sum);
        }
    }
}
