/*
 * Tests the data sources of an RK7Session that reads test XML: hall plans, orders, staff, menu,
 * modifiers, reports and checks. Each source is filled by Refresh, after which its properties hand
 * out copies. Some tests then combine sources: Order.Bind joins orders to staff, menu, modifiers
 * and tables, and DataSolver filters staff and orders. The order source keeps a cache between
 * refreshes, and one test edits copied XML files between calls to see what gets fetched again.
 */
using System;
using System.IO;
using System.Linq;
using XMLInterface.Models;
using Xunit;

namespace XMLInterface.Tests
{
    public class SourcesTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets a new session.
        /// </summary>
        private readonly RK7Session session = TestData.Session();

        [Fact]
        public void HallPlans_KeepActivePlansSortedByCodeWithUsableTablesAndSaveImages()
        {
            // The image folder is unique for each run, so the file list checked at the end holds
            // only what this test and the source wrote.
            string dir = Path.Combine(Path.GetTempPath(), "halls-" + Guid.NewGuid().ToString("N"));
            var src = session.HallPlansSrc(dir, "HallPlans/RK7/");
            // This write needs the folder to exist, so HallPlansSrc has created it by now. The old
            // image of the inactive hall 103 is not in the folder after Refresh.
            File.WriteAllText(Path.Combine(dir, "ImageHall_103.jpg"), "old");
            src.Refresh();
            var plans = src.Plans;

            // The inactive hall 103 is left out; 101 (Code 1) comes before 102 (Code 2).
            Assert.Equal(new[] { 101, 102 }, plans.Select(p => p.Id));
            var main = plans[0];
            Assert.Equal("Основной зал", main.Name);
            // ImagePath is the prefix given to HallPlansSrc followed by the image file name.
            Assert.Equal("HallPlans/RK7/ImageHall_101.jpg", main.ImagePath);
            // The table group (TableUseKind 2) is dropped; table 5 is bound but not placed.
            Assert.Equal(new[] { 1001, 1002, 1003 }, main.PlacedTables.Select(t => t.Id));
            Assert.Equal(new[] { 1005 }, main.NotPlacedTables.Select(t => t.Id));
            Assert.Equal("Стол 2", main.Tables[1002].Name);
            Assert.Equal(160, main.Tables[1002].Left);
            // 1008 is bound to the veranda but unknown to the table list, so it is pruned.
            Assert.Equal(new[] { 1004, 1006 }, plans[1].Tables.Keys.OrderBy(k => k));
            // After Refresh only the images of the kept plans are in the folder.
            Assert.Equal(new[] { "ImageHall_101.jpg", "ImageHall_102.jpg" },
                Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(n => n));
        }

        [Fact]
        public void Orders_ReadOpenOrdersWithDishesCombosAndModifiers()
        {
            var src = session.OrdersSrc();
            src.Refresh();
            var orders = src.Orders;

            // The finished visit 504 is skipped.
            Assert.Equal(new[] { 501, 502, 503 }, orders.Select(o => o.VisitId));
            // The second order is visit 502, held by waiter 12.
            var order = orders[1];
            Assert.Equal(12, order.WaiterId);
            Assert.True(order.Precheck);
            // SumToPayS is formatted with two decimals.
            Assert.Equal("2630.00", order.SumToPayS);
            Assert.Equal(3, order.Items.Count);
            // Items can be plain dishes or combos, so the type is checked before its components
            // are read.
            var combo = Assert.IsType<OrderComboDish>(order.Items[1]);
            Assert.Equal(new[] { 2006, 2007 }, combo.Components.Select(c => c.Id));
            Assert.Equal(2000, combo.Components[0].Qnt);
            Assert.Equal(3002, combo.Components[0].Modifiers.Single().Id);
            var steak = (OrderDish)order.Items[0];
            Assert.Equal("Medium rare", steak.Modifiers.Single().Name);
            // The session's Course element sets the course of the dish and combo after it.
            Assert.Equal(1, steak.CourceCode);
            Assert.Equal(1, combo.Components[0].CourceCode);
            // The third item is a draft that has not been printed.
            Assert.True(order.Items[2].Draft);
            Assert.False(order.Items[2].Printed);
            // Waiter 12 has one open order, and table 1004 has only visit 503.
            Assert.Single(src.GetWaiterOrders(12));
            Assert.Equal(503, src.GetTableOrders(1004).Single().VisitId);
        }

        [Fact]
        public void Orders_FetchAgainOnlyOrdersWhoseVersionOrGuestsChanged()
        {
            // The XML is copied to a temporary folder so the files can be rewritten between
            // refreshes without touching the shared test data.
            string dir = TestData.CopyXml();
            var src = TestData.Session(dir).OrdersSrc();
            // This first refresh fills the cache that the next refreshes compare against.
            src.Refresh();

            // Every order now holds one compote on the server, but order 501 fails to answer at first.
            string compote = File.ReadAllText(Path.Combine(dir, "Order_503_2.xml")).Replace("2002", "2007");
            foreach (var name in new[] { "Order_502_1.xml", "Order_503_2.xml" })
                File.WriteAllText(Path.Combine(dir, name), compote);
            // An error status for order 501 stands for a fetch that fails.
            File.WriteAllText(Path.Combine(dir, "Order_501_1.xml"), "<RK7QueryResult Status=\"Query execution error\" CMD=\"GetOrder\"/>");
            string listFile = Path.Combine(dir, "OrdersList.xml");
            // 501 gets a new Version and 503 a new GuestsCount, while 502 keeps both, even though
            // its file on disk has changed.
            string list = File.ReadAllText(listFile)
                .Replace("OrderName=\"Стол 1\" Version=\"3\"", "OrderName=\"Стол 1\" Version=\"4\"")
                .Replace("VisitID=\"503\" GuestsCount=\"1\"", "VisitID=\"503\" GuestsCount=\"2\"");
            File.WriteAllText(listFile, list);
            // The fetch of 501 fails during this refresh, so src keeps the dishes it already had.
            src.Refresh();
            // 501 keeps its cached dishes and is asked again on the next refresh.
            Assert.Equal(2, src.Orders[0].Items.Count);
            // With 501 answering again, the next refresh fetches it once more, since its version
            // is still new compared with the cache.
            File.WriteAllText(Path.Combine(dir, "Order_501_1.xml"), compote);
            src.Refresh();

            // 501 (new version) and 503 (new guest count) are read again; 502 keeps its dishes.
            var orders = src.Orders;
            Assert.Equal(new[] { 501, 502, 503 }, orders.Select(o => o.VisitId));
            Assert.Equal(2007, orders[0].Items.Single().Id);
            // 502 still has three items, which shows it was not fetched again even though its file
            // now holds a single compote.
            Assert.Equal(3, orders[1].Items.Count);
            Assert.Equal(2007, orders[2].Items.Single().Id);
            Assert.Equal(2, orders[2].Guests);

            // An order that leaves the open list leaves the cache.
            File.WriteAllText(listFile, list.Replace("VisitID=\"502\" GuestsCount=\"4\" Finished=\"0\"", "VisitID=\"502\" GuestsCount=\"4\" Finished=\"1\""));
            src.Refresh();
            Assert.Equal(new[] { 501, 503 }, src.Orders.Select(o => o.VisitId));
        }

        [Fact]
        public void Orders_PriceScaleAcceptsOnlyPowersOfTen()
        {
            // PriceScale ignores 50, which is not a power of ten, and keeps 100; 1000000 is
            // accepted.
            var src = session.OrdersSrc(100);
            src.PriceScale = 50;
            Assert.Equal(100u, src.PriceScale);
            src.PriceScale = 1000000;
            Assert.Equal(1000000u, src.PriceScale);
            // The source returned here is dropped, yet the test reads src next, relying on this
            // call to set the scale that src prints with.
            session.OrdersSrc(10);
            src.Refresh();
            Assert.Equal("10500", src.Orders[0].SumToPayS);
            // Asking for the order source without a scale leaves PriceScale null.
            Assert.Null(session.OrdersSrc().PriceScale);
        }

        [Fact]
        public void Personal_MenuAndModifiers_KeepActiveItemsWithIdents()
        {
            var personal = session.PersonalSrc();
            personal.Refresh();
            // Staff are listed in source order, and only the active ones are included.
            Assert.Equal(new[] { "Анна Иванова", "Петр Смирнов", "Ольга Кузнецова", "Мария Орлова" }, personal.Personal.Select(p => p.Name));

            var menu = session.MenuSrc();
            menu.Refresh();
            Assert.Equal(8, menu.MenuItemInfos.Count);
            // Menu items keep their DigNum, which is 1 for item 2004.
            Assert.Equal(1, menu.MenuItemInfos.Single(m => m.Id == 2004).DigNum);

            var modifiers = session.ModifiersSrc();
            modifiers.Refresh();
            // A modifier that is not tied to a dish has DishId 0.
            Assert.Equal(new[] { 0, 2008, 0 }, modifiers.ModifierInfos.Select(m => m.DishId));
        }

        [Fact]
        public void Order_BindTakesNamesFromMenuModifiersAndStaff()
        {
            var orders = session.OrdersSrc();
            var personal = session.PersonalSrc();
            var menu = session.MenuSrc();
            var modifiers = session.ModifiersSrc();
            var halls = session.HallPlansSrc(Path.Combine(Path.GetTempPath(), "halls-" + Guid.NewGuid().ToString("N")), "");
            // Every source is refreshed before Bind, because Bind only reads the lists given to
            // it.
            foreach (var src in new BaseDataSource[] { orders, personal, menu, modifiers, halls })
                src.Refresh();

            var order = orders.Orders[0];
            // Tables are gathered from every plan into one list, so Bind can find the order's
            // table on any plan.
            order.Bind(halls.Plans.SelectMany(p => p.Tables.Values).ToList(), personal.Personal, menu.MenuItemInfos, modifiers.ModifierInfos);
            Assert.Equal("Анна Иванова", order.Waiter.Name);
            Assert.Equal("Стол 1", order.HallTable.Name);
            var borsch = (OrderDish)order.Items[0];
            Assert.Equal("Борщ", borsch.Name);
            // The first dish prints its quantity as "2" and the second as "2.0", so the two are
            // formatted differently.
            Assert.Equal("2", borsch.QntS);
            Assert.Equal("350.00", borsch.PriceS);
            // The modifier with a dish takes the dish's name, the other its own.
            Assert.Equal(new[] { "Сметана", "Без лука" }, borsch.Modifiers.Select(m => m.Name));
            Assert.Equal("2.0", ((OrderDish)order.Items[1]).QntS);
        }

        [Fact]
        public void Reports_BalanceSumsDishesAndSystemInfo()
        {
            var balanceSrc = session.BalanceReportSrc();
            balanceSrc.Refresh();
            var balance = balanceSrc.BalanceReport;
            // The balance keeps payment rows in source order. The total below covers 14 checks and
            // a base sum of 36750.50.
            Assert.Equal(new[] { "Наличные", "Банковская карта" }, balance.Balances.Moneys.Select(m => m.CurrencyType));
            Assert.Equal(36750.50m, balance.Balances.Total.BaseSum);
            Assert.Equal(14, balance.Balances.Total.Checks);
            Assert.Equal(1000m, balance.Prepayments.Single().Sum);
            Assert.Equal(new[] { "20%", "10%" }, balance.Taxes.Select(t => t.TaxRate));
            // A discount row's Mode and SetWay come as separate fields, so a markup keeps its kind
            // and its name apart.
            Assert.Equal("Наценка", balance.Discounts[2].Mode);
            Assert.Equal("Обслуживание", balance.Discounts[2].SetWay);
            Assert.Equal(12250.50m, balance.DishCategories[1].CostSum);
            Assert.Equal(350m, balance.Bonus.Sum);
            Assert.Equal(1, balance.RemovedChecks.Checks);
            Assert.Equal(2, balance.FailureFromChecks.Checks);

            var sumOrdersSrc = session.SumOrdersReportSrc();
            sumOrdersSrc.Refresh();
            Assert.Equal(4200m, sumOrdersSrc.SumOrdersReport.Total.Total);
            Assert.Equal(4, sumOrdersSrc.SumOrdersReport.SumOrders[1].Guests);

            var sumWaitersSrc = session.SumWaitersReportSrc();
            sumWaitersSrc.Refresh();
            var sumWaiters = sumWaitersSrc.SumWaitersReport;
            Assert.Equal(new[] { "Анна Иванова", "Петр Смирнов", "Ольга Кузнецова" }, sumWaiters.SumWaiters.Select(w => w.Waiter));
            Assert.Equal(9800.50m, sumWaiters.SumWaiters[1].Total);
            Assert.Equal(14m, sumWaiters.Total.Checks);

            var dishesSrc = session.DishReportSrc();
            dishesSrc.Refresh();
            Assert.Equal(18.5m, dishesSrc.DishesReport.Dishes[2].Qnt);
            Assert.Equal("Итого", dishesSrc.DishesReport.Total.Name);
            Assert.Equal(14937.50m, dishesSrc.DishesReport.Total.SumTotal);

            var infoSrc = session.SystemInfoSrc();
            infoSrc.Refresh();
            // SystemInfo keeps the shift start with its time, while the cash date has no time
            // part.
            Assert.Equal(new DateTime(2026, 12, 11, 9, 0, 0), infoSrc.SystemInfo.ShiftDate);
            Assert.Equal(new DateTime(2026, 12, 11), infoSrc.SystemInfo.CashDate);
        }

        [Fact]
        public void Money_CurrencyTypesFlatOtherTypesGrouped()
        {
            var src = session.MoneyReportSrc();
            // A report by currency type is flat and has no total Sum, only SumBase.
            src.Refresh((int)MoneyReportType.ByCurrencyTypes);
            var flat = Assert.IsType<MoneyDetailReport>(src.MoneyReport);
            Assert.Equal(new[] { "Наличные", "Банковская карта" }, flat.Items.Select(i => i.PayType));
            Assert.Equal(21350.50m, flat.Items[1].Total.SumBase);
            Assert.Equal(36750.50m, flat.Total.SumBase);
            Assert.Null(flat.Total.Sum);

            // Type 2 gives the report grouped by station.
            src.Refresh(2);
            var byStations = Assert.IsType<MoneyDetailReportByGroup>(src.MoneyReport);
            Assert.Equal(new[] { "Касса 1", "Бар" }, byStations.Groups.Select(g => g.GroupName));
            Assert.Equal("MasterCard", byStations.Groups[1].Items[1].Items.Single().PayName);

            // Without a type the last report stays.
            src.Refresh();
            Assert.IsType<MoneyDetailReportByGroup>(src.MoneyReport);
        }

        [Fact]
        public void Checks_ListSortedByTableThenDetailOfOneCheck()
        {
            var src = session.ChecksSrc();
            src.Refresh();
            // Checks are sorted by table, not by number, so 102 comes first; each check in the
            // list carries its removal reason.
            Assert.Equal(new[] { 102, 103, 101 }, src.Checks.Select(c => c.Num));
            Assert.Equal("Ошибка официанта", src.Checks[1].Reason);

            // Refresh with a number loads the full detail of that one check into the list.
            src.Refresh(102);
            var check = src.Checks[0];
            Assert.Equal(new DateTime(2026, 12, 11, 10, 30, 0), check.StartService);
            Assert.Equal(3, check.Dishes.Count);
            // The modifier of the second dish has no price, and its Price is null rather than
            // zero.
            Assert.Null(check.Dishes[1].Modifiers.Single().Price);
            Assert.Equal(-110.53m, check.Discounts.Single().Amount);
            Assert.Equal(new[] { 1500m, 600m }, check.Payments.Select(p => p.BaseSum));

            // Loading again does not double the lines; an unknown number changes nothing.
            src.Refresh(102);
            src.Refresh(999);
            Assert.Equal(3, src.Checks[0].Dishes.Count);
        }

        [Fact]
        public void Sources_HandOutCopies()
        {
            var src = session.OrdersSrc();
            src.Refresh();
            // Clearing the items of a list that was handed out does not change the source; the
            // next read still has two items.
            src.Orders[0].Items.Clear();
            Assert.Equal(2, src.Orders[0].Items.Count);
            // A source that has never been refreshed has no report yet.
            Assert.Null(session.SumWaitersReportSrc().SumWaitersReport);
        }

        [Fact]
        public void DataSolver_FiltersStaffAndOrdersByWaiter()
        {
            var personal = session.PersonalSrc();
            var orders = session.OrdersSrc();
            personal.Refresh();
            orders.Refresh();

            // Out of the four staff, only the two who hold orders remain, in id order.
            var waiters = DataSolver.PersonalWithOrders(personal.Personal, orders.Orders);
            Assert.Equal(new[] { 11, 12 }, waiters.Select(p => p.Id));

            var list = orders.Orders;
            // OrdersOfPerson returns only Anna's visits, 501 and 503. Without the flag, the orders
            // in the list passed to it end up without dishes (list[0] had two before the call).
            // Passing true keeps them.
            var anna = DataSolver.OrdersOfPerson(waiters[0], list);
            Assert.Equal(new[] { 501, 503 }, anna.Select(o => o.VisitId));
            Assert.Empty(list[0].Items);
            Assert.Equal(2, DataSolver.OrdersOfPerson(waiters[0], orders.Orders, true)[0].Items.Count);
        }
    }
}
