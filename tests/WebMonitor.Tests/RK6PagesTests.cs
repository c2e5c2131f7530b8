/*
 * Checks the HTTP pages of a site set up for RK6 in WithoutDllMode against known test data. The
 * XML pages are compared as raw text, and the HTML reports are read through Site.Table, which
 * turns each cell into text ending in '|'. One test also builds a separate site with a hall file
 * deleted, to see what login returns without it. Every test in the class sends requests to one
 * shared running site, and Get starts a new cookie container for each call.
 */
using System;
using System.IO;
using Xunit;

namespace WebMonitor.Tests
{
    /// <summary>
    /// xUnit creates one instance of this fixture for the test class, shares it with every test and
    /// disposes it at the end, which stops the service. The constructor only chooses the platform
    /// and the mode.
    /// </summary>
    public class RK6TestSite : Site
    {
        public RK6TestSite() : base("RK6", true) { }
    }

    /// <summary>
    /// Every RK6 page over HTTP in WithoutDllMode, on the site's TestData.
    /// </summary>
    public class RK6PagesTests : IClassFixture<RK6TestSite>
    {
        private readonly Site site;

        public RK6PagesTests(RK6TestSite _site)
        {
            site = _site;
        }

        [Fact]
        public void RKVersionAndVersion()
        {
            // The version page answers with a fixed number here without any login, while on the
            // RK7 site its answer depends on the session.
            Assert.Contains("<Version>RK6</Version>", site.Get("RKVersion.aspx"));
            Assert.Equal("45678595", site.Get("Version.aspx"));
        }

        [Fact]
        public void Login_GivesClientPersonalAndHallPlans_OrFails()
        {
            // The login response carries the user, the staff and every hall plan with its placed
            // tables, so each assertion below picks one part out of the same text.
            string login = site.Get("RK6/Login.aspx?login=manager&password=1234");
            Assert.Contains("<User Name=\"manager\" Password=\"1234\" Code=\"11\" Shifr=\"0011\">", login);
            Assert.Contains("<Personal><Person id=\"11\" name=\"Иванова\" /><Person id=\"12\" name=\"Смирнов\" />", login);
            // Table 3 has no width and gets 50; table 5 has no left position and is left out.
            Assert.Contains("<HallPlan name=\"Основной зал\" id=\"1\" image=\"HallPlans/1.jpg\"><HallTable name=\"1\" left=\"40\" top=\"40\" width=\"80\" /><HallTable name=\"2\" left=\"160\" top=\"40\" width=\"80\" /><HallTable name=\"3\" left=\"280\" top=\"40\" width=\"50\" /></HallPlan>", login);
            // Only the start of the second plan is checked here; the full element is asserted
            // against the broken site below.
            Assert.Contains("<HallPlan name=\"Веранда\" id=\"2\"", login);
            // A wrong password returns only the failure element, so the whole response is compared
            // exactly.
            Assert.Equal("<Response Result=\"Failed\" Detail=\"Ошибка авторизации. Убедитесь в правильности логина и пароля\" />",
                site.Get("RK6/Login.aspx?login=manager&password=4321"));

            // The first plan's tables can't be read: that plan is left out, the next keeps its own tables.
            using (var broken = new Site("RK6", true, root => File.Delete(Path.Combine(root, "TestData", "RK6", "Xml", "TablesOfHall_0_1.xml"))))
                Assert.Contains("<HallPlans><HallPlan name=\"Веранда\" id=\"2\" image=\"HallPlans/2.jpg\"><HallTable name=\"4\" left=\"60\" top=\"80\" width=\"100\" /><HallTable name=\"6\" left=\"200\" top=\"80\" width=\"100\" /></HallPlan></HallPlans>",
                    broken.Get("RK6/Login.aspx?login=manager&password=1234"));
        }

        [Fact]
        public void OrdersAndTemp_GiveWaitersWithTheirTables()
        {
            // Both pages build the same waiter block, each with the order numbers it holds, so it
            // is written once and reused.
            const string waiters = "<Waiters><Waiter name=\"Иванова\"><Orders><Order nm=\"1\" /><Order nm=\"4\" /></Orders></Waiter><Waiter name=\"Смирнов\"><Orders><Order nm=\"2\" /></Orders></Waiter></Waiters>";
            // Orders.aspx wraps the waiters in a Success response with an empty Detail, and
            // temp.aspx below uses a bare Response element.
            Assert.Equal("<Response Result=\"Success\" Detail=\"\">" + waiters + "</Response>", site.Get("RK6/Orders.aspx"));

            // Get gives this call a new cookie container, so nothing from this login is passed on
            // by cookies; temp.aspx is requested only after the login has run.
            site.Get("RK6/Login.aspx?login=manager&password=1234");
            // planIdx counts from zero, so 1 selects the second plan (id 2) and adds it after the
            // waiters.
            Assert.Equal("<Response>" + waiters + "<HallPlan name=\"Веранда\" id=\"2\" image=\"HallPlans/2.jpg\"><HallTable name=\"4\" left=\"60\" top=\"80\" width=\"100\" /><HallTable name=\"6\" left=\"200\" top=\"80\" width=\"100\" /></HallPlan></Response>",
                site.Get("RK6/temp.aspx?planIdx=1"));
            // An index with no matching plan still returns the waiters, just without a plan.
            Assert.Equal("<Response>" + waiters + "</Response>", site.Get("RK6/temp.aspx?planIdx=7"));
            // An index that is not a number gives an empty body, not an error element.
            Assert.Equal("", site.Get("RK6/temp.aspx?planIdx=x"));
        }

        [Fact]
        public void ChecksAndCheckDetail()
        {
            Assert.Contains("<Checks><Check num=\"101\" /><Check num=\"102\" /><Check num=\"103\" /></Checks>", site.Get("RK6/Checks.aspx"));

            // In Table output each cell ends with '|', so every fragment below must match cells
            // that stand next to each other in one row, and an empty cell shows up as "||".
            string check = site.Table("RK6/CheckDetail.aspx?num=102&screenWidth=320&realWidth=480", null);
            Assert.Contains("Чек № 102, заказ 2|", check);
            Assert.Contains("Закрыт|11.12.2026 11:20|", check);
            Assert.Contains("Морс клюквенный|104|1.5|127.02|190.53|", check);
            Assert.Contains("Карта гостя 5%|7001|||-110.53|", check);
            Assert.Contains("Банковская карта|Visa|1500.00|0.00|1500.00|", check);
            Assert.Contains("Итого||||2100.00|", check);

            // A removed check shows a row with the person who removed it and the reason.
            Assert.Contains("Удалил|Орлова|Ошибка официанта|", site.Table("RK6/CheckDetail.aspx?num=103", null));
            // An unknown check or none answers the empty form.
            Assert.DoesNotContain("Итого", site.Table("RK6/CheckDetail.aspx?num=999", null));
            Assert.DoesNotContain("Итого", site.Table("RK6/CheckDetail.aspx", null));
        }

        [Fact]
        public void OrderDetail_ShowsTheWaitersOrderAtTheTable()
        {
            // The waiter name is Cyrillic, so it is escaped before it goes into the query string.
            string order = site.Table("RK6/OrderDetail.aspx?waiter=" + Uri.EscapeDataString("Смирнов") + "&table=2", null);
            Assert.Contains("Стол 2|", order);
            Assert.Contains("Открыт|11.12.2026 12:20|", order);
            Assert.Contains("Стейк рибай|1|1500.00|1500.00|", order);
            Assert.Contains("+ Medium rare|", order);
            Assert.Contains("Скидка|||124.00|", order);
            Assert.Contains("К оплате|||2356.00|", order);
            // A table where this waiter has no order, or a request with no waiter at all, returns
            // the form without the amount-due row.
            Assert.DoesNotContain("К оплате", site.Table("RK6/OrderDetail.aspx?waiter=" + Uri.EscapeDataString("Смирнов") + "&table=9", null));
            Assert.DoesNotContain("К оплате", site.Table("RK6/OrderDetail.aspx?table=2", null));
        }

        [Theory]
        [InlineData("Balance.aspx", "Раздел|\nОплаты|\nВалюта|Гостей|Чеков|Сумма|\nНаличные|12|8|15400.00|", "Отказы||2|480.00|")]
        [InlineData("BalanceSystem.aspx", "Скидки|\nСкидка|Гостей|Чеков|Сумма|\nКарта гостя|3|2|-450.00|", "Итого|21|14|36750.50|")]
        [InlineData("CashDate.aspx", "Кассовая дата|11.12.2026|", "Кассовая дата")]
        [InlineData("Dishes.aspx", "104|Морс клюквенный|18.5|3237.50|", "|Итого||14937.50|")]
        [InlineData("Money.aspx?type=0", "Выручка\n", "Итого|14|36750.50|")]
        [InlineData("Money.aspx?type=1", "По кассирам", "Лебедев|\nВалюта|Чеков|Сумма|\nНаличные|3|6000.00|")]
        [InlineData("Money.aspx?type=2", "По официантам", "Смирнов|\nВалюта|Чеков|Сумма|\nНаличные|2|3150.00|\nБанковская карта|4|16750.50|\nИтого|6|19900.50|")]
        [InlineData("Money.aspx?type=3", "По станциям", "Бар|\nВалюта|Чеков|Сумма|\nНаличные|3|4000.00|")]
        [InlineData("Money.aspx?type=4", "По группам станций", "Зал|\nВалюта|Чеков|Сумма|\nНаличные|5|11400.00|")]
        [InlineData("OpenSum.aspx", "Смирнов|1|4|2356.00|500.00|", "Итого|3|7|3926.00|500.00|")]
        [InlineData("PeriodOfDay.aspx", "Период|Чеков|Гостей|Сумма|", "День 12:00-17:00|7|12|18200.50|")]
        [InlineData("ServicePrint.aspx", "Стол|Официант|Блюдо|Кол-во|Время|", "2|Смирнов|Стейк рибай|1|12:25|")]
        [InlineData("SumWt.aspx", "Кузнецова|3|4|20700.00|0.00|", "Итого|15|14|36750.50|1000.00|")]
        public void Reports(string page, string first, string second)
        {
            // Table turns any run of blank space around a line break into a single "\n", so the
            // fragments that span several rows use "\n" between the rows.
            string table = site.Table("RK6/" + page, null);
            Assert.Contains(first, table);
            Assert.Contains(second, table);
        }

        [Fact]
        public void Money_NeedsANumericType()
        {
            // A type that is not a number gives the empty form, so it has no total row.
            Assert.DoesNotContain("Итого", site.Table("RK6/Money.aspx?type=x", null));
        }

        [Fact]
        public void SendMessage_AnswersTheMessage_OrNeedsThePerson()
        {
            // On success the page echoes the message back inside the response.
            Assert.Equal("<Response Result=\"Success\" Detail=\"\"><Message>Гости ждут</Message></Response>",
                site.Get("RK6/SendMessage.aspx?personId=11&message=" + Uri.EscapeDataString("Гости ждут")));
            // A personId that is not a number gets the empty-identifier error in Detail.
            Assert.Contains("Detail=\"Ошибка при отпраке сообщения: пустой идентификатор\"", site.Get("RK6/SendMessage.aspx?personId=x&message=a"));
        }
    }
}
