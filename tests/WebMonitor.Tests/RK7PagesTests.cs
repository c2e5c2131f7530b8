/*
 * Checks the HTTP pages of a site set up for RK7 in WithoutDllMode. Unlike RK6, most pages need an
 * RK session, and that session reaches them only through a cookie container filled by a successful
 * login. The XML pages are compared as raw text, and the HTML reports go through Site.Table. Every
 * test runs against one shared site, so each test that needs a session logs in again and passes
 * its own cookies.
 */
using System;
using System.Net;
using Xunit;

namespace WebMonitor.Tests
{
    /// <summary>
    /// One shared site for the whole class, created and disposed by xUnit through IClassFixture.
    /// </summary>
    public class RK7TestSite : Site
    {
        public RK7TestSite() : base("RK7", true) { }
    }

    /// <summary>
    /// Every RK7 page over HTTP in WithoutDllMode, on the site's TestData.
    /// </summary>
    public class RK7PagesTests : IClassFixture<RK7TestSite>
    {
        private readonly Site site;

        public RK7PagesTests(RK7TestSite _site)
        {
            site = _site;
        }

        /// <summary>
        /// Logs in with a new container, checks that the login succeeded and returns that
        /// container, so the session cookie goes with every later request that is given it. The
        /// serverName value is arbitrary here.
        /// </summary>
        private CookieContainer LoggedIn()
        {
            var cookies = new CookieContainer();
            Assert.Contains("Result=\"Success\"", site.Get("RK7/Login.aspx?serverName=x&login=manager&password=1234", cookies));
            return cookies;
        }

        [Fact]
        public void RKVersionAndVersion()
        {
            Assert.Contains("<Version>RK7</Version>", site.Get("RKVersion.aspx"));
            // Without a session the version page answers "-1", and with a logged-in cookie
            // container it answers "1".
            Assert.Equal("-1", site.Get("Version.aspx"));
            Assert.Equal("1", site.Get("Version.aspx", LoggedIn()));
        }

        [Fact]
        public void Servers_ListsEveryServerAndTheCommonOne()
        {
            // The server list includes each configured server with its address, and also the
            // common entry, which is checked to have a name only.
            string servers = site.Get("RK7/Servers.aspx");
            Assert.Contains("<server name=\"Центральный\" address=\"127.0.0.1:7001\"", servers);
            Assert.Contains("<server name=\"Веранда\"", servers);
            Assert.Contains("<server name=\"Общий\" />", servers);
        }

        [Fact]
        public void Login_GivesPlansAndClient_OrFails()
        {
            // A login to a normal server returns its hall plans, with image paths under
            // HallPlans/RK7, followed by the user and the report ids it may open.
            string login = site.Get("RK7/Login.aspx?serverName=x&login=manager&password=1234");
            Assert.Contains("<HallPlan Id=\"101\" Code=\"1\" Name=\"Основной зал\" Image=\"HallPlans/RK7/ImageHall_101.jpg\">", login);
            Assert.Contains("<User Name=\"manager\" Password=\"1234\" Code=\"11\" Shifr=\"0011\"><RepIds><RepId Id=\"1\" />", login);

            Assert.Equal("<Response Result=\"Failed\" Detail=\"Ошибка авторизации. Убедитесь в правильности логина и пароля\" />",
                site.Get("RK7/Login.aspx?serverName=x&login=manager&password=1"));

            // The common server name is escaped because it is Cyrillic. The whole response is
            // compared, so a login there returns the user and no hall plans.
            string common = site.Get("RK7/Login.aspx?serverName=" + Uri.EscapeDataString("Общий") + "&login=director&password=5678");
            Assert.Equal("<Response Result=\"Success\" Detail=\"\"><User Name=\"director\" Password=\"5678\" Code=\"12\" Shifr=\"0012\"><RepIds><RepId Id=\"1\" /></RepIds></User></Response>", common);
        }

        [Fact]
        public void XmlPages_AskForTheSession()
        {
            // Without the cookie container each XML page fails with the same missing-session
            // detail, whatever query it was given.
            foreach (var page in new[] { "Waiters.aspx", "Orders.aspx?waiterId=11", "HallPlanTables.aspx?planId=101", "LoadTable.aspx?tableId=1001", "Checks.aspx", "SendMessage.aspx?personId=11&message=a" })
                Assert.Equal("<Response Result=\"Failed\" Detail=\"Не найдена RK-сессия\" />", site.Get("RK7/" + page));
            // A report page without the session answers its empty form.
            Assert.DoesNotContain("Наличные", site.Table("RK7/Balance.aspx", new CookieContainer()));
        }

        [Fact]
        public void WaitersAndTheirOrders()
        {
            // One session serves every request in this test.
            var cookies = LoggedIn();
            Assert.Contains("<Personals><Personal Id=\"11\" Code=\"11\" Name=\"Анна Иванова\" /><Personal Id=\"12\" Code=\"12\" Name=\"Петр Смирнов\" /></Personals>",
                site.Get("RK7/Waiters.aspx", cookies));
            Assert.Contains("<Orders><Order Id=\"1\" VisitId=\"501\" OrderName=\"Стол 1\" /><Order Id=\"2\" VisitId=\"503\" OrderName=\"Веранда 4\" /></Orders>",
                site.Get("RK7/Orders.aspx?waiterId=11", cookies));
            // A missing waiterId is a malformed request, an unknown id gives "waiter not found",
            // and waiter 13 gives "order list is empty", so these three cases have separate
            // messages.
            Assert.Contains("Detail=\"Ошибка в запросе\"", site.Get("RK7/Orders.aspx", cookies));
            Assert.Contains("Detail=\"Официант не найден\"", site.Get("RK7/Orders.aspx?waiterId=99", cookies));
            Assert.Contains("Detail=\"Список заказов пуст\"", site.Get("RK7/Orders.aspx?waiterId=13", cookies));
        }

        [Fact]
        public void OrderDetail_ShowsDishesCombosAndModifiers()
        {
            // The report is read with a new session, and the asserted rows are all part of one
            // order.
            string order = site.Table("RK7/OrderDetail.aspx?orderId=1&visitId=502&screenWidth=320", LoggedIn());
            Assert.Contains("Официант|Петр Смирнов|", order);
            Assert.Contains("Стейк рибай|1|1500.00|1500.00|", order);
            Assert.Contains("+ Medium rare||0.00|", order);
            // A combo row shows its count and price but leaves the sum cell empty; its components
            // follow as rows with their own sums.
            Assert.Contains("Бизнес-ланч|2|490.00||", order);
            Assert.Contains("Компот|2|290.00|580.00|", order);
            Assert.Contains("Морс клюквенный|1.5|100.00|150.00|", order);
            // The amount due matches 1500.00 + 2 × 490.00 + 150.00 = 2630.00, so the combo counts
            // at its own price and not at the sum of its components.
            Assert.Contains("К оплате|||2630.00|", order);
        }

        [Fact]
        public void HallPlanTablesAndLoadTable_BindOpenOrders()
        {
            var cookies = LoggedIn();
            // A table that has an open order lists that order under OrderInfos.
            string plan = site.Get("RK7/HallPlanTables.aspx?planId=101", cookies);
            Assert.Contains("<Table Id=\"1002\" Code=\"2\" Name=\"Стол 2\" Left=\"160\" Top=\"40\" Text=\"2\"><OrderInfos><OrderInfo Id=\"1\" VisitId=\"502\" OrderName=\"Стол 2\" /></OrderInfos></Table>", plan);
            // Plan 103 has no entry for this request, so the page answers with "hall plan not
            // found".
            Assert.Contains("Detail=\"План зала не найден\"", site.Get("RK7/HallPlanTables.aspx?planId=103", cookies));

            // LoadTable returns the same Table element for a single table, including the orders
            // bound to it.
            Assert.Contains("<Table Id=\"1004\" Code=\"4\" Name=\"Веранда 4\" Left=\"60\" Top=\"80\" Text=\"4\"><OrderInfos><OrderInfo Id=\"2\" VisitId=\"503\"", site.Get("RK7/LoadTable.aspx?tableId=1004", cookies));
            // An unknown table id and a missing tableId give different messages.
            Assert.Contains("Detail=\"Стол не найден\"", site.Get("RK7/LoadTable.aspx?tableId=1005", cookies));
            Assert.Contains("Detail=\"Ошибка в запросе\"", site.Get("RK7/LoadTable.aspx", cookies));
        }

        [Fact]
        public void ChecksAndCheckDetail()
        {
            var cookies = LoggedIn();
            string checks = site.Get("RK7/Checks.aspx", cookies);
            // The check list is not in number order: 102 comes before 103, which comes before 101.
            Assert.True(checks.IndexOf("Num=\"102\"") < checks.IndexOf("Num=\"103\"") && checks.IndexOf("Num=\"103\"") < checks.IndexOf("Num=\"101\""));
            Assert.Contains("<Amount>1250.00</Amount>", checks);

            // The detail page takes checkNum; the rows below come from check 102.
            string check = site.Table("RK7/CheckDetail.aspx?checkNum=102", cookies);
            Assert.Contains("Чек № 102, Стол 2|", check);
            Assert.Contains("Бизнес-ланч|2|980.00|", check);
            // A modifier row on a check has empty price cells.
            Assert.Contains("+ Без лука|||", check);
            Assert.Contains("Карта гостя 5%|7001|-110.53|", check);
            Assert.Contains("Банковская карта|1500.00|1500.00|", check);
            Assert.Contains("Итого||2100.00|", check);
        }

        [Theory]
        [InlineData("Balance.aspx", "Банковская карта|9|6|21350.50|", "НДС 20%|||5915.08|")]
        [InlineData("BalanceSystem.aspx", "Итого|21|14|36750.50|", "Наценка:Обслуживание|4|2|300.00|")]
        [InlineData("BalanceSystemTotal.aspx", "Отказы||2|480.00|", "Бар|12250.50|")]
        [InlineData("CashDate.aspx", "Кассовая дата|11.12.2026|", "Начало смены|11.12.2026 09:00|")]
        [InlineData("Dishes.aspx", "104|Морс клюквенный|18.5|370.00|3237.50|", "|Итого||4560.00|14937.50|")]
        [InlineData("DishesTotal.aspx", "101|Борщ|12|1440.00|4200.00|", "|Итого||4560.00|14937.50|")]
        [InlineData("SumOrders.aspx", "Петр Смирнов|1|4|2630.00|500.00|", "Итого|3|7|4200.00|500.00|")]
        [InlineData("SumOrdersTotal.aspx", "Анна Иванова|2|3|1570.00|0.00|", "Итого|3|7|4200.00|500.00|")]
        [InlineData("SumWaiters.aspx", "Ольга Кузнецова|3|4|20700.00|0.00|", "Итого|15|14|36750.50|1000.00|")]
        [InlineData("SumWaitersTotal.aspx", "Петр Смирнов|7|6|9800.50|1000.00|", "Итого|15|14|36750.50|1000.00|")]
        [InlineData("Money.aspx?type=0", "Выручка\n", "Итого Банковская карта|21350.50|21350.50|")]
        [InlineData("Money.aspx?type=1", "Выручка по кассирам", "Игорь Лебедев|\nНаличные|||\nРубли|6000.00|6000.00|")]
        [InlineData("Money.aspx?type=2", "Выручка по станциям", "Бар|\nНаличные|||\nРубли|4000.00|4000.00|")]
        [InlineData("Money.aspx?type=3", "Выручка по категориям заказов", "Доставка|\nНаличные|||\nРубли|2000.00|2000.00|")]
        [InlineData("MoneyTotal.aspx?type=1", "Выручка по кассирам", "Всего||36750.50|")]
        public void Reports(string page, string first, string second)
        {
            // Each case logs in again, so every report is built in its own session.
            string table = site.Table("RK7/" + page, LoggedIn());
            Assert.Contains(first, table);
            Assert.Contains(second, table);
        }

        [Fact]
        public void SendMessage_AnswersTheServer_OrNeedsThePerson()
        {
            var cookies = LoggedIn();
            // On success the response wraps the result element returned for the WaiterMessage
            // command.
            Assert.Equal("<Response Result=\"Success\" Detail=\"\"><RK7QueryResult ServerVersion=\"7.5.2.250\" XmlVersion=\"236\" Status=\"Ok\" CMD=\"WaiterMessage\" /></Response>",
                site.Get("RK7/SendMessage.aspx?personId=11&personCode=11&message=" + Uri.EscapeDataString("Гости ждут"), cookies));
            // Without personId the message is refused with the empty-identifier error.
            Assert.Contains("Detail=\"Ошибка при отпраке сообщения: пустой идентификатор\"", site.Get("RK7/SendMessage.aspx?message=a", cookies));
        }
    }
}
