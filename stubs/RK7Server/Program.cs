// Stand-in for an RK7 cash server, which is a host program that can't be had here. It listens on a
// loopback port and answers the XML interface's requests from a folder of saved answers, named the way
// RK7DataDebug names them: libRK7XML.so (stubs/native/rk7xml.c) sends the crypt key, the request's
// length and the request; the server sends the answer's length and the answer.
//   RK7Server --port N [--data <folder with xml/ and img/>] [--key <crypt key>]
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;

namespace RK7Server
{
    static class Program
    {
        static string dataDir = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
            "..", "..", "..", "..", "..", "WebMonitor", "src", "TestData", "RK7"));
        static string cryptKey = "";
        static string messagesFile;

        static int Main(string[] args)
        {
            int port = 0;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") int.TryParse(args[i + 1], out port);
                else if (args[i] == "--data") dataDir = Path.GetFullPath(args[i + 1]);
                else if (args[i] == "--key") cryptKey = args[i + 1];
            }
            if (port <= 0)
            {
                Console.Error.WriteLine("RK7Server --port N [--data <folder>] [--key <crypt key>]");
                return 1;
            }
            messagesFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "messages_" + port + ".log");
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("RK7 server stand-in on 127.0.0.1:{0}, data {1}", port, dataDir);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        static string ReadLine(Stream stream)
        {
            var line = new MemoryStream();
            int b;
            while ((b = stream.ReadByte()) >= 0 && b != '\n')
                line.WriteByte((byte)b);
            return Encoding.UTF8.GetString(line.ToArray());
        }

        static void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                string key = ReadLine(stream);
                int length;
                int.TryParse(ReadLine(stream), out length);
                var request = new byte[Math.Max(length, 0)];
                for (int read = 0, n; read < request.Length && (n = stream.Read(request, read, request.Length - read)) > 0; read += n) { }

                string answer;
                try
                {
                    answer = key == cryptKey ? Answer(Encoding.UTF8.GetString(request)) : Error("Access denied", "Неверный ключ шифрования");
                }
                catch (Exception ex)
                {
                    answer = Error("Query Executing Error", ex.Message);
                }
                byte[] bytes = Encoding.UTF8.GetBytes(answer);
                byte[] header = Encoding.ASCII.GetBytes(bytes.Length + "\n");
                try
                {
                    stream.Write(header, 0, header.Length);
                    stream.Write(bytes, 0, bytes.Length);
                }
                catch (IOException)
                {
                    // The client hung up before its answer.
                }
            }
        }

        static string Error(string status, string text)
        {
            var doc = new XmlDocument();
            XmlElement root = doc.CreateElement("RK7QueryResult");
            root.SetAttribute("Status", status);
            root.SetAttribute("ErrorText", text);
            doc.AppendChild(root);
            return doc.OuterXml;
        }

        static string Saved(string name)
        {
            string file = Path.Combine(dataDir, "xml", name);
            return File.Exists(file) ? File.ReadAllText(file) : Error("Query Executing Error", "Нет данных " + name);
        }

        /// <summary>
        /// Answers by the request's CMD, from the file RK7DataDebug reads for the same query.
        /// </summary>
        static string Answer(string requestXml)
        {
            var doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(requestXml);
            var cmd = (XmlElement)doc.SelectSingleNode("/RK7Query/RK7CMD");
            switch (cmd.GetAttribute("CMD"))
            {
                case "GetRefData":
                    switch (cmd.GetAttribute("RefName"))
                    {
                        case "HallPlans":
                            return Saved(cmd.GetAttribute("WithChildItems") == "0" ? "HallPlansOnTheMap.xml" : "HallPlansWithBindedTables.xml");
                        case "Tables": return Saved("AllTables.xml");
                        case "Employees": return Saved("Personal.xml");
                        case "MenuItems": return Saved("AllMenuItems.xml");
                        case "ModiGroups": return Saved("Modifiers.xml");
                    }
                    break;
                case "GetOrderList":
                    return Saved("OrdersList.xml");
                case "GetOrder":
                    var order = (XmlElement)cmd.SelectSingleNode("Order");
                    return Saved(String.Format("Order_{0}_{1}.xml", order.GetAttribute("visit"), order.GetAttribute("orderIdent")));
                case "GetSystemInfo":
                    return Saved("SystemInfo.xml");
                case "GetDocByLayout":
                    return Layout(cmd);
                case "GetItemBlob":
                    return HallImage(cmd.GetAttribute("RefItemIdent"));
                case "WaiterMessage":
                    var waiter = (XmlElement)cmd.SelectSingleNode("Waiter");
                    File.AppendAllText(messagesFile, String.Format("{0:yyyy-MM-dd HH:mm:ss} {1} {2} {3}{4}", DateTime.Now,
                        waiter.GetAttribute("id"), waiter.GetAttribute("code"), cmd.GetAttribute("MessageText"), Environment.NewLine));
                    return "<RK7QueryResult Status=\"Ok\" CMD=\"WaiterMessage\"/>";
            }
            return Error("Query Executing Error", "Неизвестный запрос " + cmd.GetAttribute("CMD"));
        }

        static string Layout(XmlElement cmd)
        {
            switch (cmd.GetAttribute("LayoutCode"))
            {
                case "11969": return Saved("BalanceReport.xml");
                case "1009539": return Saved("BalanceExtInfoReport.xml");
                case "11964": return Saved("SumOrdersReport.xml");
                case "11966": return Saved("SumWaitersReport.xml");
                case "11965": return Saved("DishConsumptionReport.xml");
                case "11967": return Saved("ReceiptsList.xml");
                case "10963": return Saved(String.Format("Receipt_{0}.xml", cmd.GetAttribute("ReceiptNum")));
                case "11968":
                    string[] money = { "MoneyByCurrencyTypeReport.xml", "MoneyByCashierReport.xml", "MoneyByAuthorReport.xml",
                                       "MoneyByStationReport.xml", "MoneyByOrderCategoryReport.xml" };
                    int type;
                    if (int.TryParse(cmd.GetAttribute("LayoutFilters").Replace("iType=", "").TrimEnd(';'), out type) && type >= 0 && type < money.Length)
                        return Saved(money[type]);
                    break;
            }
            return Error("Query Executing Error", "Неизвестный макет " + cmd.GetAttribute("LayoutCode"));
        }

        /// <summary>
        /// The hall's image, deflated and in base64, as the text of the answer.
        /// </summary>
        static string HallImage(string hallId)
        {
            string file = Path.Combine(dataDir, "img", String.Format("ImageHall_{0}.jpg", hallId));
            if (!File.Exists(file))
                return Error("Query Executing Error", "Нет схемы зала " + hallId);
            var packed = new MemoryStream();
            using (var deflate = new DeflateStream(packed, CompressionMode.Compress, true))
            {
                byte[] image = File.ReadAllBytes(file);
                deflate.Write(image, 0, image.Length);
            }
            return "<RK7QueryResult Status=\"Ok\" CMD=\"GetItemBlob\">" + Convert.ToBase64String(packed.ToArray()) + "</RK7QueryResult>";
        }
    }
}
