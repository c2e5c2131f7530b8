using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using XSPService.Tests;
using Xunit;

namespace WebMonitor.Tests
{
    public class RK6LibrarySite : Site
    {
        public RK6LibrarySite() : base("RK6", false) { }
    }

    /// <summary>
    /// RK6 pages through RK6Data and the monitor library's stand-in (libMonDLL.so).
    /// </summary>
    public class RK6LibraryModeTests : IClassFixture<RK6LibrarySite>
    {
        private readonly Site site;

        public RK6LibraryModeTests(RK6LibrarySite _site)
        {
            site = _site;
        }

        [Fact]
        public void LoginAndVersion_ReadTheLibraryAndCopyThePlanImages()
        {
            Assert.Equal("45678595", site.Get("Version.aspx"));
            string login = site.Get("RK6/Login.aspx?login=director&password=5678");
            Assert.Contains("<Person id=\"16\" name=\"Орлова\" />", login);
            Assert.Contains("<HallPlan name=\"Веранда\" id=\"2\" image=\"HallPlans/2.jpg\"><HallTable name=\"4\" left=\"60\" top=\"80\" width=\"100\" />", login);
            Assert.True(File.Exists(Path.Combine(site.Root, "HallPlans", "2.jpg")));
        }

        [Fact]
        public void OrderAndCheck_PassTheirNamesToTheLibrary()
        {
            string order = site.Table("RK6/OrderDetail.aspx?waiter=" + Uri.EscapeDataString("Иванова") + "&table=1", null);
            Assert.Contains("Борщ|2|350.00|700.00|", order);
            Assert.Contains("+ Со сметаной|", order);
            Assert.Contains("Морс клюквенный|104|1.5|127.02|190.53|", site.Table("RK6/CheckDetail.aspx?num=102", null));
            // The library has no such check: GetCheck's negative result leaves the form empty.
            Assert.DoesNotContain("Итого", site.Table("RK6/CheckDetail.aspx?num=104", null));
        }

        [Fact]
        public void Reports_AreWrappedInReport()
        {
            Assert.Contains("Кузнецова|\nВалюта|Чеков|Сумма|\nНаличные|3|6000.00|", site.Table("RK6/Money.aspx?type=2", null));
            Assert.Contains("Итого|3|7|3926.00|500.00|", site.Table("RK6/OpenSum.aspx", null));
            Assert.Contains("Удаленные чеки|1|1|350.00|", site.Table("RK6/BalanceSystem.aspx", null));
        }

        [Fact]
        public void SendMessage_IsRecordedByTheLibrary()
        {
            Assert.Contains("<Message>Стол 4 ждет</Message>", site.Get("RK6/SendMessage.aspx?personId=12&message=" + Uri.EscapeDataString("Стол 4 ждет")));
            Assert.Contains(" 12 Стол 4 ждет", File.ReadAllText(Path.Combine(site.Root, "Logs", "RK6Messages.log")));
            Assert.Contains("Result=\"Failed\"", site.Get("RK6/SendMessage.aspx?personId=12&message="));
        }
    }

    /// <summary>
    /// RK7 cash server stand-ins on free loopback ports, each over its own copy of the saved answers.
    /// </summary>
    public class RK7Servers : IDisposable
    {
        private readonly List<Process> processes = new List<Process>();

        /// <summary>
        /// change edits the copy of the saved answers: file name, text in, text out.
        /// </summary>
        public int Start(string siteRoot, string key, Func<string, string, string> change = null)
        {
            // Each server gets its own temporary copy of TestData/RK7, so change can edit the
            // answers for one server without touching the site's files or another server's copy.
            int port = ServiceRunner.FreePort();
            string data = Path.Combine(Path.GetTempPath(), "rk7-" + Guid.NewGuid().ToString("N"));
            foreach (var dir in new[] { "xml", "img" })
            {
                Directory.CreateDirectory(Path.Combine(data, dir));
                foreach (var file in Directory.GetFiles(Path.Combine(siteRoot, "TestData", "RK7", dir)))
                {
                    string to = Path.Combine(data, dir, Path.GetFileName(file));
                    // Images are copied byte for byte and only the XML answers pass through
                    // change, because reading an image as text and writing it back would spoil it.
                    if (change == null || dir == "img") File.Copy(file, to);
                    else File.WriteAllText(to, change(Path.GetFileName(file), File.ReadAllText(file)));
                }
            }
            processes.Add(Process.Start(new ProcessStartInfo("mono", string.Format("{0} --port {1} --data {2} --key {3}",
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RK7Server.exe"), port, data, key)) { UseShellExecute = false }));
            // Up to 100 tries 100 ms apart, about ten seconds, for the listener to come up; the
            // port is returned either way.
            for (int i = 0; i < 100; i++)
            {
                try { using (new TcpClient("127.0.0.1", port)) return port; }
                catch (SocketException) { Thread.Sleep(100); }
            }
            return port;
        }

        /// <summary>
        /// Throws when no message has yet reached the server on that port, since the log file only
        /// appears with the first message.
        /// </summary>
        public static string Messages(int port)
        {
            return File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "messages_" + port + ".log"));
        }

        public void Dispose()
        {
            // Only processes still running are killed; Kill on one that has exited would throw.
            processes.Where(p => !p.HasExited).ToList().ForEach(p => p.Kill());
        }
    }

    /// <summary>
    /// Two servers: the saved answers, and the same with Петр Смирнов's open orders doubled.
    /// </summary>
    public class RK7LibrarySite : Site
    {
        /// <summary>
        /// Static because the lambda given to the base constructor cannot reach instance members;
        /// the tests also read CentralPort to find that server's message log.
        /// </summary>
        public static readonly RK7Servers Servers = new RK7Servers();
        public static int CentralPort, VerandaPort;

        public RK7LibrarySite() : base("RK7", false, root =>
        {
            CentralPort = Servers.Start(root, "CentralKey");
            // Only Veranda's SumOrdersReport changes: Петр Смирнов goes from 1 order, 4, 2630.00
            // to 2, 8, 5260.00, and the total from 3, 7, 4200.00 to 4, 11, 6830.00, one more order
            // of 4 and 2630.00. The search strings must match the saved file exactly, or the text
            // passes unchanged.
            VerandaPort = Servers.Start(root, "VerandaKey", (file, text) => file != "SumOrdersReport.xml" ? text : text
                .Replace("<rbcol>Петр Смирнов</rbcol><rbcol>1</rbcol><rbcol>4</rbcol><rbcol>2630.00</rbcol>", "<rbcol>Петр Смирнов</rbcol><rbcol>2</rbcol><rbcol>8</rbcol><rbcol>5260.00</rbcol>")
                .Replace("<rfcol>Итого</rfcol><rfcol>3</rfcol><rfcol>7</rfcol><rfcol>4200.00</rfcol>", "<rfcol>Итого</rfcol><rfcol>4</rfcol><rfcol>11</rfcol><rfcol>6830.00</rfcol>"));
            // The names and crypt keys here must match the key each server was started with, or
            // that server answers Access denied.
            File.WriteAllText(Path.Combine(root, "Data", "servers.xml"), string.Format(
                "<servers><server name=\"Центральный\" address=\"127.0.0.1:{0}\" cryptKey=\"CentralKey\" /><server name=\"Веранда\" address=\"127.0.0.1:{1}\" cryptKey=\"VerandaKey\" /></servers>",
                CentralPort, VerandaPort));
        })
        { }

        public override void Dispose()
        {
            base.Dispose();
            Servers.Dispose();
        }
    }

    /// <summary>
    /// RK7 pages through RK7Data, the XML interface library's stand-in (libRK7XML.so) and the
    /// cash server stand-ins.
    /// </summary>
    public class RK7LibraryModeTests : IClassFixture<RK7LibrarySite>
    {
        private readonly Site site;

        public RK7LibraryModeTests(RK7LibrarySite _site)
        {
            site = _site;
        }

        /// <summary>
        /// Logs in and returns the cookies that carry the session to the later pages.
        /// </summary>
        private CookieContainer LoggedIn(string server = "Центральный")
        {
            var cookies = new CookieContainer();
            Assert.Contains("Result=\"Success\"", site.Get("RK7/Login.aspx?serverName=" + Uri.EscapeDataString(server) + "&login=manager&password=1234", cookies));
            return cookies;
        }

        [Fact]
        public void Login_SavesTheHallImagesThroughUnPack2()
        {
            string login = site.Get("RK7/Login.aspx?serverName=" + Uri.EscapeDataString("Веранда") + "&login=manager&password=1234");
            Assert.Contains("<HallPlan Id=\"102\" Code=\"2\" Name=\"Веранда\" Image=\"HallPlans/RK7/ImageHall_102.jpg\"><Tables><Table Id=\"1004\"", login);
            // A width of 320 shows that the deflated base64 blob came back as a readable JPEG.
            using (var image = System.Drawing.Image.FromFile(Path.Combine(site.Root, "HallPlans", "RK7", "ImageHall_102.jpg")))
                Assert.Equal(320, image.Width);
            Assert.Contains("<server name=\"Общий\" />", site.Get("RK7/Servers.aspx"));
        }

        [Fact]
        public void OrdersAndOrderDetail_ComeFromTheServer()
        {
            var cookies = LoggedIn();
            Assert.Equal("1", site.Get("Version.aspx", cookies));
            Assert.Contains("<Orders><Order Id=\"1\" VisitId=\"502\" OrderName=\"Стол 2\" /></Orders>", site.Get("RK7/Orders.aspx?waiterId=12", cookies));
            string order = site.Table("RK7/OrderDetail.aspx?orderId=2&visitId=503", cookies);
            Assert.Contains("Салат Цезарь|1|520.00|520.00|", order);
        }

        [Fact]
        public void LayoutReports_AskByLayoutFiltersAndReceiptNumber()
        {
            var cookies = LoggedIn();
            Assert.Contains("Игорь Лебедев|\nНаличные|||\nРубли|6000.00|6000.00|", site.Table("RK7/Money.aspx?type=1", cookies));
            Assert.Contains("Доставка|\nНаличные|||\nРубли|2000.00|2000.00|", site.Table("RK7/Money.aspx?type=3", cookies));
            // A check opens from the list that Checks.aspx loaded.
            Assert.Contains("<Amount>1250.00</Amount>", site.Get("RK7/Checks.aspx", cookies));
            Assert.Contains("Борщ|2|700.00|", site.Table("RK7/CheckDetail.aspx?checkNum=101", cookies));
            Assert.Contains("Начало смены|11.12.2026 09:00|", site.Table("RK7/CashDate.aspx", cookies));
        }

        [Fact]
        public void TotalPages_AddUpBothServers()
        {
            // Total pages need no login and add up both servers. With Veranda's edit, Петр Смирнов
            // is 1+2 orders, 4+8 and 2630.00+5260.00 = 7890.00, and Итого is 3+4, 7+11 and
            // 4200.00+6830.00 = 11030.00. The unchanged rows, such as Анна Иванова, are twice one
            // server's figures.
            string orders = site.Table("RK7/SumOrdersTotal.aspx", null);
            Assert.Contains("Анна Иванова|4|6|3140.00|0.00|", orders);
            Assert.Contains("Петр Смирнов|3|12|7890.00|1000.00|", orders);
            Assert.Contains("Итого|7|18|11030.00|1000.00|", orders);
            Assert.Contains("Итого|42|28|73501.00|", site.Table("RK7/BalanceSystemTotal.aspx", null));
            Assert.Contains("Всего||73501.00|", site.Table("RK7/MoneyTotal.aspx?type=0", null));
        }

        [Fact]
        public void SendMessage_ReachesTheServer()
        {
            Assert.Contains("<RK7QueryResult Status=\"Ok\" CMD=\"WaiterMessage\" />",
                site.Get("RK7/SendMessage.aspx?personId=11&personCode=11&message=" + Uri.EscapeDataString("Гости ждут"), LoggedIn()));
            Assert.Contains(" 11 11 Гости ждут", RK7Servers.Messages(RK7LibrarySite.CentralPort));
        }
    }

    /// <summary>
    /// A server that nothing listens for, and one asked under another crypt key.
    /// </summary>
    public class RK7BrokenServersSite : Site
    {
        public static readonly RK7Servers Servers = new RK7Servers();

        /// <summary>
        /// Закрытый gets a free port that nothing listens on; Чужой's server runs under RightKey
        /// while the site sends WrongKey.
        /// </summary>
        public RK7BrokenServersSite() : base("RK7", false, root => File.WriteAllText(Path.Combine(root, "Data", "servers.xml"), string.Format(
            "<servers><server name=\"Закрытый\" address=\"127.0.0.1:{0}\" cryptKey=\"K\" /><server name=\"Чужой\" address=\"127.0.0.1:{1}\" cryptKey=\"WrongKey\" /></servers>",
            ServiceRunner.FreePort(), Servers.Start(root, "RightKey"))))
        { }

        public override void Dispose()
        {
            base.Dispose();
            Servers.Dispose();
        }
    }

    public class RK7BrokenServersTests : IClassFixture<RK7BrokenServersSite>
    {
        private readonly Site site;

        public RK7BrokenServersTests(RK7BrokenServersSite _site)
        {
            site = _site;
        }

        [Fact]
        public void Login_ToAStoppedServer_HasNoConnection()
        {
            Assert.Equal("<Response Result=\"Failed\" Detail=\"Нет связи с выбранным RK-сервером\" />",
                site.Get("RK7/Login.aspx?serverName=" + Uri.EscapeDataString("Закрытый") + "&login=manager&password=1234"));
        }

        [Fact]
        public void Login_UnderAnotherCryptKey_GetsTheServersErrorAndNoPlans()
        {
            Assert.Contains("<Plans />", site.Get("RK7/Login.aspx?serverName=" + Uri.EscapeDataString("Чужой") + "&login=manager&password=1234"));
            // The server's Access denied answer reaches the site's XmlInterface.log as its Status
            // and ErrorText.
            Assert.Contains("Status:Access denied;ErrorText:Неверный ключ шифрования;", File.ReadAllText(Path.Combine(site.Root, "Logs", "XmlInterface.log")));
        }
    }
}
