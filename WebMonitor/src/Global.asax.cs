/*
 * Sets up the reporting back end once at application start, according to the Platform setting, and
 * logs details of unhandled request errors. For RK6 it initialises the shared RK6Data instance.
 * For RK7 it fills the static rk7Sessions list, either with a single "Test" session over local
 * test files or with one session per server entry in servers.xml. Pages then fetch sessions by
 * name through RK7Session, so Application_Start must have filled the list before any lookup can
 * succeed.
 */
namespace WebMonitor
{
    using System;
    using System.Web;
    using log4net;
    using System.IO;
    using System.Xml;
    using Common;
    using System.Text;

    public class Global : System.Web.HttpApplication
    {
        private static readonly ILog _log = LogManager.GetLogger(typeof(Global));
        /// <summary>
        /// Passed to XMLInterface.Logger in the RK7 branch of Application_Start, so interface
        /// messages go to a separate "XmlInterface" log.
        /// </summary>
        private static ILog _interfaceLog = LogManager.GetLogger("XmlInterface");
        /// <summary>
        /// Shared by every request and filled only in Application_Start; it stays empty if
        /// servers.xml cannot be loaded.
        /// </summary>
        public static System.Collections.Generic.List<XMLInterface.RK7Session> rk7Sessions = new System.Collections.Generic.List<XMLInterface.RK7Session>();
        /// <summary>
        /// Returns the first session whose Name matches, or null if none does, for example when the
        /// list is empty.
        /// </summary>
        public static XMLInterface.RK7Session RK7Session(string name)
        {
            // In WithoutDllMode the requested name is ignored and the single "Test" session added
            // at start is always returned.
            if (Properties.Settings.Default.WithoutDllMode)
            {
                return rk7Sessions.Find(s =>
                        {
                            return s.Name == "Test";
                        });
            }
            else
            {
                return rk7Sessions.Find(s =>
                        {
                            return s.Name == name;
                        });
            }
        }

        protected void Application_Start(Object sender, EventArgs e)
        {
            log4net.Config.XmlConfigurator.Configure();

            if (Properties.Settings.Default.Platform == "RK6")
            {
                RK6Data.TestingMode = Properties.Settings.Default.WithoutDllMode;

                IRK6Data rk6Data = RK6Data.Instance();

                // Init is called on whichever concrete type Instance returned; any other type logs
                // an error and returns before the "Application start" debug line.
                if (rk6Data is RK6Data)
                    ((RK6Data)rk6Data).Init();
                else if (rk6Data is RK6DataDebug)
                {

                    ((RK6DataDebug)rk6Data).Init();
                }
                else
                {
                    _log.Error("Ошибка при инициализации приложения");
                    return;
                }
            }
            else if (Properties.Settings.Default.Platform == "RK7")
            {
                XMLInterface.Logger.Configure(_interfaceLog);

                // Test mode reads XML and images from TestData/RK7 under the application base
                // directory instead of contacting a server.
                if (Properties.Settings.Default.WithoutDllMode)
                {
                    XMLInterface.IRK7Data rk7Data = new XMLInterface.RK7DataDebug(
                        Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData", "RK7", "xml")
                        , Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData", "RK7", "img"));

                    rk7Sessions.Add(new XMLInterface.RK7Session(rk7Data, "Test"));
                }
                else
                {
                    XmlDocument doc = new XmlDocument();
                    // A missing or malformed servers.xml is logged and ends start-up, leaving
                    // rk7Sessions empty.
                    try
                    {
                        doc.Load(Path.Combine(Source.DataFolder, "servers.xml"));
                    }
                    catch (Exception ex)
                    {
                        _log.Error(ex);
                        return;
                    }

                    XmlNodeList sessions = doc.SelectNodes("//servers/server");
                    // Each server element becomes one session; with duplicate names, RK7Session
                    // only ever finds the first one.
                    foreach (XmlNode session in sessions)
                    {
                        string name = XMLInterface.XmlHelper.XmlAttribute(session, "name");
                        string server = XMLInterface.XmlHelper.XmlAttribute(session, "address");
                        string cryptKey = XMLInterface.XmlHelper.XmlAttribute(session, "cryptKey");

                        XMLInterface.RK7Data rk7Data = new XMLInterface.RK7Data(cryptKey, server, "", WebMonitor.Source.DataFolder);
                        XMLInterface.RK7Session rk7Session = new XMLInterface.RK7Session(rk7Data, name);
                        rk7Sessions.Add(rk7Session);
                    }
                }
            }
            else
            {
                // Any Platform value other than "RK6" or "RK7" leaves no back end initialised.
                _log.Error("Не задана версия RK-сервера");
                return;
            }

            _log.Debug("Application start");
        }

        protected void Session_Start(Object sender, EventArgs e)
        {

        }

        protected void Application_BeginRequest(Object sender, EventArgs e)
        {

        }

        protected void Application_AuthenticateRequest(Object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Collects referrer, URL, query string, the whole exception chain and session contents
        /// into one text block, written as a single error entry.
        /// </summary>
        protected void Application_Error(Object sender, EventArgs e)
        {
            Exception exc = Server.GetLastError();
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("----UrlReferer-------");
            sb.AppendLine(Request.UrlReferrer != null ? Request.UrlReferrer.ToString() : string.Empty);

            sb.AppendLine("----Url-------");
            sb.AppendLine(Request.Url.ToString());

            sb.AppendLine("--------------");

            sb.AppendLine("----Params----");
            foreach (string key in Request.QueryString)
            {
                sb.AppendLine(string.Format("{0}: {1}", key, Request.QueryString[key]));
            }
            sb.AppendLine("--------------");

            sb.AppendLine("----Error-----");
            // Walks InnerException links so that each nested exception's message and stack trace
            // is logged, outermost first.
            do
            {
                sb.AppendLine("Message:");
                sb.AppendLine(exc.Message);

                sb.AppendLine("Stack Trace:");
                sb.AppendLine(exc.StackTrace);

                sb.AppendLine("--------------");
                exc = exc.InnerException;
            }
            while (exc != null);

            sb.AppendLine("--------------");
            sb.AppendLine("----Session---");
            // Errors raised while reading session state, for example when no session is available
            // for the request, are swallowed so the rest of the report is still logged.
            try
            {
                foreach (string key in Session.Keys)
                {
                    if (Session[key] == null)
                    {
                        sb.AppendLine(string.Format("{0} - null", key));
                    }
                    else
                    {
                        sb.AppendLine(string.Format("{0} - {1}", key, Session[key]));
                    }
                }
            }
            catch (Exception)
            {
            }
            sb.AppendLine("--------------");

            _log.Error(sb.ToString());
        }

        protected void Session_End(Object sender, EventArgs e)
        {

        }

        protected void Application_End(Object sender, EventArgs e)
        {
            // Releases the RK6Data instance when the application shuts down.
            RK6Data.Instance().Dispose();
            _log.Debug("Application end.");
        }
    }
}
