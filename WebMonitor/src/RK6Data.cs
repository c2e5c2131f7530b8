/*
 * Wraps the native monitor library behind IRK6Data. Init sets the DLL search folder, calls
 * InitMonitor and records success in _isInit, and Dispose closes the monitor and clears that flag
 * so Init can run again. Each report method follows the same steps: check IsInit, hand a fresh 10
 * MB buffer to the DLL, treat a negative result as failure, decode the filled bytes as UTF-8 and
 * wrap them in a <report> root. Every path returns false or -1 instead of throwing, except
 * Dispose. Instance() chooses between this class and RK6DataDebug, so callers should go through it
 * and not keep a reference across a TestingMode change.
 */
namespace WebMonitor
{
    using System;
    using System.Text;
    using System.Xml;
    using System.IO;
    using Common.Tools;
    using Common;
    using log4net;

    /// <summary>
    /// Wraps the native monitor DLL behind IRK6Data. Every call that touches the DLL's buffers runs
    /// under one lock, so only one native call is in flight at a time for this instance.
    /// </summary>
    public class RK6Data : IRK6Data
    {
        /// <summary>
        /// Static, so it is shared by every RK6Data instance; the error text of each method names
        /// the method it comes from.
        /// </summary>
        private static readonly ILog _log = LogManager.GetLogger(typeof(RK6Data));

        /// <summary>
        /// 10 Mb
        /// </summary>
        private const int bufSize = 1024 * 1024 * 10;

        /// <summary>
        /// Set only by Init on a zero InitMonitor result and cleared only by Dispose; every report
        /// method except SendMessage returns false while it is false.
        /// </summary>
        private bool _isInit = false;
        /// <summary>
        /// Private to this instance and separate from the locker used by the data sources, so it
        /// orders native calls only, not the refresh of a source's lists.
        /// </summary>
        private object locker = new object();

        /// <summary>
        /// Static, so it applies to every caller of Instance(); set it before the first Instance()
        /// call so the right implementation is picked.
        /// </summary>
        private static bool _testingMode = false;

        #region object's methods

        /// <summary>
        /// Constructor
        /// </summary>
        private RK6Data()
        {
        }

        /// <summary>
        /// Path to the clients XML file inside the shared data folder; it is read on every
        /// GetMonitorClients call.
        /// </summary>
        private string MonitorClientsFile
        {
            get
            {
                // Uses the same DataFolder that Init passes to SetDllDirectory, so the clients
                // file and the library's dependencies are looked up in one folder.
                return Path.Combine(WebMonitor.Source.DataFolder, "monclnts.xml");
            }
        }

        #endregion

        /// <summary>
        /// The setter writes the static field without a lock; it takes effect on the next
        /// Instance() call, not on objects already handed out.
        /// </summary>
        public static bool TestingMode
        {
            get { return _testingMode; }
            set { _testingMode = value; }
        }

        /// <summary>
        /// Инициализация DLLки
        /// </summary>
        /// <returns></returns>
        public bool Init()
        {
            try
            {
                // The check of _isInit and its assignment happen under the lock, so two threads
                // calling Init at once make only one InitMonitor call.
                lock (locker)
                {
                    if (_isInit)
                    {
                        // уже инициализировались
                        return true;
                    }
                    // The DLL search directory is set before InitMonitor, so the native library's
                    // own dependencies resolve from the data folder.
                    DataDLL.SetDllDirectory(WebMonitor.Source.DataFolder);
                    // Inside Init, this is the first MonDLL call after the search folder is set.
                    int result = DataDLL.InitMonitor();

                    // InitMonitor returns zero on success; any other value counts as failure.
                    _isInit = (result == 0);
                    // _isInit stays false here, so the next Init call tries InitMonitor again.
                    if (!_isInit)
                    {
                        _log.Error("Monitor init error");
                    }
                    return _isInit;
                }
            }
            catch (Exception e)
            {
                // A load failure of MonDLL.dll or a missing entry point ends up here; _isInit
                // keeps whatever value it had before the call.
                _log.Error("Exception in Init():", e);
                return false;
            }
        }

        public bool IsInit
        {
            get
            {
                // Read without the lock, so a caller can see the value from just before a
                // concurrent Init or Dispose finishes.
                return _isInit;
            }
        }

        /// <summary>
        /// Picks the debug or real singleton by TestingMode at call time; if TestingMode changes
        /// later, callers may get the other object.
        /// </summary>
        public static IRK6Data Instance()
        {
            // TestingMode is read on every call; nothing is cached here.
            if (TestingMode)
            {
                return Common.Tools.Singleton<RK6DataDebug>.Instance;
            }
            else
            {
                // The constructor is private, so outside code reaches the real wrapper only
                // through this call.
                return Common.Tools.Singleton<RK6Data>.Instance;
            }
        }

        /// <summary>
        /// деинициализация DLLки
        /// </summary>
        public void Dispose()
        {
            // Takes the same lock as the report calls, so the monitor is not closed while a native
            // call on this instance is still running.
            lock (locker)
            {
                // Called whether or not Init succeeded, and its return code is ignored; an
                // exception from it reaches the caller with _isInit unchanged.
                DataDLL.CloseMonitor();
                // Clearing the flag makes later report calls return false and lets a later Init
                // call InitMonitor again.
                _isInit = false;
            }
        }

        #region interface IRK6Data Members

        /// <summary>
        /// Pattern for the report methods below: on success buf holds a complete XML document, and
        /// on any failure it is the empty string and the result is false.
        /// </summary>
        public bool GetPrintServ(out string buf)
        {
            // The out parameter is set before the try, so buf is an empty string on every early
            // return and after a caught exception.
            buf = string.Empty;
            try
            {
                lock (locker)
                {
                    // An uninitialized wrapper returns false without logging, so these calls leave
                    // nothing in the log before Init.
                    if (!IsInit)
                        return false;

                    // A new zero-filled array is allocated on each call, so bytes from an earlier
                    // report can never appear in this one.
                    byte[] dataBuf = new byte[bufSize];
                    int result = DataDLL.GetPrintServ(dataBuf);

                    // Unlike the other reports, a zero result here is treated as failure too; only
                    // a positive count counts as success.
                    if (result <= 0)
                    {
                        _log.Error(string.Format("GetPrintServ result: {0}", result));
                        return false;
                    }

                    // Only the filled part of the buffer is decoded, so the zero tail of the 10 MB
                    // array is not turned into text. The DLL output is then wrapped in a single
                    // <report> root so it parses as one XML document.
                    buf = Encoding.UTF8.GetString(dataBuf, 0, XMLInterface.StreamHelper.GetEffectiveSize(dataBuf));
                    // For example, if the DLL writes <row id="1"/>, buf becomes the XML
                    // declaration, a newline, then <report><row id="1"/></report>.
                    buf = string.Format("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<report>{0}</report>", buf);

                    return true;
                }
            }
            catch (Exception e)
            {
                // The exception is logged with its stack, and the caller sees only false.
                _log.Error("Exception in GetPrintServ():", e);
                return false;
            }
        }

        /// <summary>
        /// The same steps as GetPrintServ, apart from how a zero result is treated.
        /// </summary>
        public bool GetBalance(out string buf)
        {
            buf = string.Empty;
            try
            {
                lock (locker)
                {
                    if (!IsInit)
                        return false;

                    byte[] dataBuf = new byte[bufSize];
                    int result = DataDLL.GetBalance(dataBuf);

                    // Negative results are errors; zero is accepted and yields an empty <report/>
                    // body.
                    if (result < 0)
                    {
                        _log.Error(string.Format("GetBalance result: {0}", result));
                        return false;
                    }

                    buf = Encoding.UTF8.GetString(dataBuf, 0, XMLInterface.StreamHelper.GetEffectiveSize(dataBuf));
                    buf = string.Format("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<report>{0}</report>", buf);
                    return true;
                }
            }
            catch (Exception e)
            {
                _log.Error("Exception in GetBalance():", e);
                return false;
            }
        }

        /// <summary>
        /// Open sums report; the same buffer, decoding and &lt;report&gt; wrap as GetBalance.
        /// </summary>
        public bool GetOpenSum(out string buf)
        {
            buf = string.Empty;
            try
            {
                lock (locker)
                {
                    if (!IsInit)
                        return false;

                    byte[] dataBuf = new byte[bufSize];
                    int result = DataDLL.GetOpenSum(dataBuf);

                    // Zero passes this check, as in GetBalance, and gives an empty
                    // <report></report> if the DLL wrote nothing.
                    if (result < 0)
                    {
                        _log.Error(string.Format("GetOpenSum result: {0}", result));
                        return false;
                    }

                    buf = Encoding.UTF8.GetString(dataBuf, 0, XMLInterface.StreamHelper.GetEffectiveSize(dataBuf));
                    buf = string.Format("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<report>{0}</report>", buf);
                    return true;
                }
            }
            catch (Exception e)
            {
                _log.Error("Exception in GetOpenSum():", e);
                return false;
            }
        }

        /// <summary>
        /// Report on staff with open work time; same steps and result rules as GetOpenSum.
        /// </summary>
        public bool GetWtSum(out string buf)
        {
            buf = string.Empty;
            try
            {
                lock (locker)
                {
                    if (!IsInit)
                        return false;

                    byte[] dataBuf = new byte[bufSize];
                    int result = DataDLL.GetWtSum(dataBuf);

                    if (result < 0)
                    {
                        _log.Error(string.Format("GetWtSum result: {0}", result));
                        return false;
                    }

                    buf = Encoding.UTF8.GetString(dataBuf, 0, XMLInterface.StreamHelper.GetEffectiveSize(dataBuf));
                    buf = string.Format("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<report>{0}</report>", buf);
                    return true;
                }
            }
            catch (Exception e)
            {
                _log.Error("Exception in GetWtSum():", e);
                return false;
            }
        }

        /// <summary>
        /// The declaration in DataDLL lists the types as 0 payments, 1 prepayments, 2 discounts and
        /// 3 deletions.
        /// </summary>
        public bool GetMoney(int type, out string buf)
        {
            buf = string.Empty;
            try
            {
                lock (locker)
                {
                    if (!IsInit)
                        return false;

                    byte[] dataBuf = new byte[bufSize];
                    // type is passed to the DLL unchanged; no range check is made here.
                    int result = DataDLL.GetMoney(type, dataBuf);

                    if (result < 0)
                    {
                        // The logged code is the raw DLL result; the type that was asked for is
                        // not included in the log text.
                        _log.Error(string.Format("GetMoney result: {0}", result));
                        return false;
                    }

                    buf = Encoding.UTF8.GetString(dataBuf, 0, XMLInterface.StreamHelper.GetEffectiveSize(dataBuf));
                    buf = string.Format("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<report>{0}</report>", buf);
                    return true;
                }
            }
            catch (Exception e)
            {
                _log.Error("Exception in GetMoney():", e);
                return false;
            }
        }

        /// <summary>
        /// Sales report; same steps and result rules as GetOpenSum.
        /// </summary>
        public bool GetDishes(out string buf)
        {
            buf = string.Empty;
            try
            {
                lock (locker)
                {
                    if (!IsInit)
                        return false;

                    byte[] dataBuf = new byte[bufSize];
                    int result = DataDLL.GetDishes(dataBuf);

                    if (result < 0)
                    {
                        _log.Error(string.Format("GetDishes result: {0}", result));
                        return false;
                    }

                    buf = Encoding.UTF8.GetString(dataBuf, 0, XMLInterface.StreamHelper.GetEffectiveSize(dataBuf));
                    buf = string.Format("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<report>{0}</report>", buf);
                    return true;
                }
            }
            catch (Exception e)
            {
                _log.Error("Exception in GetDishes():", e);
                return false;
            }
        }

        /// <summary>
        /// Staff list report; same steps and result rules as GetOpenSum.
        /// </summary>
        public bool GetPersonal(out string buf)
        {
            buf = string.Empty;
            try
            {
                lock (locker)
                {
                    if (!IsInit)
                        return false;

                    byte[] dataBuf = new byte[bufSize];
                    int result = DataDLL.GetPersonal(dataBuf);

                    if (result < 0)
                    {
                        _log.Error(string.Format("GetPersonal result: {0}", result));
                        return false;
                    }

                    buf = Encoding.UTF8.GetString(dataBuf, 0, XMLInterface.StreamHelper.GetEffectiveSize(dataBuf));
                    buf = string.Format("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<report>{0}</report>", buf);

                    return true;
                }
            }
            catch (Exception e)
            {
                _log.Error("Exception in GetPersonal():", e);
                return false;
            }
        }

        /// <summary>
        /// Report on waiters registered on the clients; same steps and result rules as GetOpenSum.
        /// </summary>
        public bool GetRegPersonal(out string buf)
        {
            buf = string.Empty;
            try
            {
                lock (locker)
                {
                    if (!IsInit)
                        return false;

                    byte[] dataBuf = new byte[bufSize];
                    int result = DataDLL.GetRegPersonal(dataBuf);

                    if (result < 0)
                    {
                        _log.Error(string.Format("GetRegPersonal result: {0}", result));
                        return false;
                    }

                    buf = Encoding.UTF8.GetString(dataBuf, 0, XMLInterface.StreamHelper.GetEffectiveSize(dataBuf));
                    buf = string.Format("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<report>{0}</report>", buf);
                    return true;
                }
            }
            catch (Exception e)
            {
                _log.Error("Exception in GetRegPersonal():", e);
                return false;
            }
        }

        /// <summary>
        /// Does not need the DLL, so it works before Init. It returns null if the file is missing
        /// or is not valid XML.
        /// </summary>
        public XmlDocument GetMonitorClients()
        {
            try
            {
                lock (locker)
                {
                    // A new document is loaded on each call, so changes to the file show up on the
                    // next call without a restart.
                    XmlDocument doc = new XmlDocument();
                    doc.Load(MonitorClientsFile);
                    return doc;
                }
            }
            catch (Exception e)
            {
                _log.Error("Exception in GetMonitorClients():", e);
                return null;
            }
        }

        /// <summary>
        /// Sends a text to the person identified by personId. The length passed to the DLL is a
        /// byte count, not a character count: "Привет" has 6 characters but 12 UTF-8 bytes, so len
        /// is 12.
        /// </summary>
        public bool SendMessage(int personId, string message)
        {
            // Encoding is done before the empty check so a null message does not throw here. Empty
            // or null messages are still rejected below without reaching the DLL.
            byte[] buf = Encoding.UTF8.GetBytes(message ?? string.Empty);
            try
            {
                // No IsInit check here, unlike the report calls; the message is passed to the DLL
                // even before Init.
                lock (locker)
                {
                    // This check runs after encoding, so for a null message buf is an empty array
                    // that is never used.
                    if (string.IsNullOrEmpty(message))
                        return false;

                    // Only the message bytes and their length are passed; no terminating zero is
                    // added.
                    int result = DataDLL.SendMessage(personId, buf.Length, buf);
                    if (result < 0)
                    {
                        _log.Error(string.Format("SendMessage result: {0}", result));
                        return false;
                    }
                    else
                    {
                        // Any non-negative result, zero included, counts as delivered.
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                _log.Error("Exception in SendMessage():", e);
                return false;
            }
        }

        /// <summary>
        /// HallPlansSource passes string.Empty here, which becomes a zero-length byte array for the
        /// DLL.
        /// </summary>
        public bool GetHallPlans(string href, out string buf)
        {
            buf = string.Empty;
            try
            {
                lock (locker)
                {
                    // A null href throws inside GetBytes; the catch below logs it and returns
                    // false.
                    byte[] hrefBytes = Encoding.UTF8.GetBytes(href);

                    if (!IsInit)
                        return false;

                    byte[] dataBuf = new byte[bufSize];
                    int result = DataDLL.GetHallPlans(hrefBytes, dataBuf);

                    if (result < 0)
                    {
                        _log.Error(string.Format("GetHallPlans result: {0}", result));
                        return false;
                    }

                    // The plans report is wrapped in <report> like the other XML results, and
                    // HallPlansSource then reads the plans from the columns of the parsed report.
                    buf = Encoding.UTF8.GetString(dataBuf, 0, XMLInterface.StreamHelper.GetEffectiveSize(dataBuf));
                    buf = string.Format("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<report>{0}</report>", buf);
                    return true;
                }
            }
            catch (Exception e)
            {
                _log.Error("Exception in GetHallPlans():", e);
                return false;
            }
        }

        /// <summary>
        /// Returns a file name rather than XML, so the output is not wrapped in &lt;report&gt;.
        /// </summary>
        public bool GetHallPlan(int index, string dir, out string filename)
        {
            filename = string.Empty;
            try
            {
                lock (locker)
                {
                    // Like href in GetHallPlans, a null dir throws here and the catch below
                    // returns false.
                    byte[] dirBytes = Encoding.UTF8.GetBytes(dir);
                    filename = string.Empty;

                    if (!IsInit)
                        return false;


                    byte[] dataBuf = new byte[bufSize];
                    // 10 is passed to the DLL as a fixed first argument.
                    int result = DataDLL.GetHallPlan(10, index, dirBytes, dataBuf);
                    if (result < 0)
                    {
                        _log.Error(string.Format("GetHallPlan result: {0}", result));
                        return false;
                    }
                    // The filled part of the buffer is decoded as plain text; no XML declaration
                    // or root is added.
                    filename = Encoding.UTF8.GetString(dataBuf, 0, XMLInterface.StreamHelper.GetEffectiveSize(dataBuf));
                    return true;
                }
            }
            catch (Exception e)
            {
                _log.Error("Exception in GetHallPlan():", e);
                return false;
            }
        }

        /// <summary>
        /// index is passed unchanged; HallPlansSource uses a plan's position in the plans report,
        /// counted from zero.
        /// </summary>
        public bool GetHallTables(int index, out string buf)
        {
            buf = string.Empty;
            try
            {
                lock (locker)
                {
                    if (!IsInit)
                        return false;


                    byte[] dataBuf = new byte[bufSize];
                    // Unlike GetHallPlan, this call takes no folder, so the table list comes back
                    // in the buffer itself.
                    int result = DataDLL.GetHallTables(index, dataBuf);
                    if (result < 0)
                    {
                        _log.Error(string.Format("GetHallTables result: {0}", result));
                        return false;
                    }

                    buf = Encoding.UTF8.GetString(dataBuf, 0, XMLInterface.StreamHelper.GetEffectiveSize(dataBuf));
                    buf = string.Format("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<report>{0}</report>", buf);
                    return true;
                }
            }
            catch (Exception e)
            {
                _log.Error("Exception in GetHallTables():", e);
                return false;
            }
        }

        /// <summary>
        /// Returns the table position report for the hall at index; same result rules as
        /// GetHallTables.
        /// </summary>
        public bool GetHallTblPosArray(int index, out string buf)
        {
            buf = string.Empty;
            try
            {
                lock (locker)
                {
                    if (!IsInit)
                        return false;

                    byte[] dataBuf = new byte[bufSize];
                    int result = DataDLL.GetHallTblPosArray(index, dataBuf);
                    if (result < 0)
                    {
                        _log.Error(string.Format("GetHallTblPosArray result: {0}", result));
                        return false;
                    }

                    buf = Encoding.UTF8.GetString(dataBuf, 0, XMLInterface.StreamHelper.GetEffectiveSize(dataBuf));
                    buf = string.Format("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<report>{0}</report>", buf);
                    return true;
                }
            }
            catch (Exception e)
            {
                _log.Error("Exception in GetHallTblPosArray():", e);
                return false;
            }
        }

        /// <summary>
        /// Orders report; same steps and result rules as GetOpenSum.
        /// </summary>
        public bool GetOrders(out string buf)
        {
            buf = string.Empty;
            try
            {
                lock (locker)
                {
                    if (!IsInit)
                        return false;

                    byte[] dataBuf = new byte[bufSize];
                    int result = DataDLL.GetOrders(dataBuf);

                    if (result < 0)
                    {
                        _log.Error(string.Format("GetOrders result: {0}", result));
                        return false;
                    }

                    buf = Encoding.UTF8.GetString(dataBuf, 0, XMLInterface.StreamHelper.GetEffectiveSize(dataBuf));
                    buf = string.Format("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<report>{0}</report>", buf);
                    return true;
                }
            }
            catch (Exception e)
            {
                _log.Error("Exception in GetOrders():", e);
                return false;
            }
        }

        /// <summary>
        /// Both strings are sent to the DLL as UTF-8 bytes; tableNo must be non-empty, while waiter
        /// may be empty but not null.
        /// </summary>
        public bool GetOrder(string tableNo, string waiter, out string buf)
        {
            buf = string.Empty;
            try
            {
                lock (locker)
                {
                    if (!IsInit)
                        return false;

                    // An empty table number is rejected before any buffer is allocated. A null
                    // waiter still throws in GetBytes and is caught below.
                    if (string.IsNullOrEmpty(tableNo))
                    {
                        return false;
                    }

                    // The buffer is allocated before the strings are encoded, so a null waiter
                    // throws after this allocation.
                    byte[] dataBuf = new byte[bufSize];
                    byte[] tableNoBytes = System.Text.Encoding.UTF8.GetBytes(tableNo);
                    byte[] waiterBytes = System.Text.Encoding.UTF8.GetBytes(waiter);
                    int result = DataDLL.GetOrder(tableNoBytes, waiterBytes, dataBuf);

                    if (result < 0)
                    {
                        _log.Error(string.Format("GetOrder result: {0}", result));
                        return false;
                    }

                    buf = Encoding.UTF8.GetString(dataBuf, 0, XMLInterface.StreamHelper.GetEffectiveSize(dataBuf));
                    buf = string.Format("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<report>{0}</report>", buf);
                    return true;
                }
            }
            catch (Exception e)
            {
                _log.Error("Exception in GetOrder():", e);
                return false;
            }
        }

        /// <summary>
        /// Check list used by ChecksSource.Update, which ignores the bool result and relies on
        /// ReportData.Create failing on an empty string.
        /// </summary>
        public bool GetCheckList(out string buf)
        {
            buf = string.Empty;
            try
            {
                lock (locker)
                {
                    if (!IsInit)
                        return false;

                    byte[] dataBuf = new byte[bufSize];
                    int result = DataDLL.GetCheckList(dataBuf);

                    if (result < 0)
                    {
                        _log.Error(string.Format("GetCheckList result: {0}", result));
                        return false;
                    }

                    buf = Encoding.UTF8.GetString(dataBuf, 0, XMLInterface.StreamHelper.GetEffectiveSize(dataBuf));
                    buf = string.Format("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<report>{0}</report>", buf);
                    return true;
                }
            }
            catch (Exception e)
            {
                _log.Error("Exception in GetCheckList():", e);
                return false;
            }
        }

        /// <summary>
        /// An empty or null checkNo returns false without calling the DLL and without logging.
        /// </summary>
        public bool GetCheck(string checkNo, out string buf)
        {
            buf = string.Empty;
            try
            {
                lock (locker)
                {
                    if (!IsInit)
                        return false;

                    if (string.IsNullOrEmpty(checkNo))
                    {
                        return false;
                    }

                    byte[] dataBuf = new byte[bufSize];
                    // The check number is sent as UTF-8 text, not parsed to a number, so the DLL
                    // gets exactly what the caller passed.
                    byte[] checkNoBytes = System.Text.Encoding.UTF8.GetBytes(checkNo);
                    int result = DataDLL.GetCheck(checkNoBytes, dataBuf);

                    if (result < 0)
                    {
                        _log.Error(string.Format("GetCheck result: {0}", result));
                        return false;
                    }

                    buf = Encoding.UTF8.GetString(dataBuf, 0, XMLInterface.StreamHelper.GetEffectiveSize(dataBuf));
                    buf = string.Format("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<report>{0}</report>", buf);
                    return true;
                }
            }
            catch (Exception e)
            {
                _log.Error("Exception in GetCheck():", e);
                return false;
            }
        }

        /// <summary>
        /// Calls the DLL entry named CashDate; only this wrapper carries the Get prefix.
        /// </summary>
        public bool GetCashDate(out string buf)
        {
            buf = string.Empty;
            try
            {
                lock (locker)
                {
                    if (!IsInit)
                        return false;

                    byte[] dataBuf = new byte[bufSize];
                    int result = DataDLL.CashDate(dataBuf);

                    if (result < 0)
                    {
                        _log.Error(string.Format("GetCashDate result: {0}", result));
                        return false;
                    }

                    // Even a short value such as a date comes back inside <report>, so callers
                    // parse it as XML.
                    buf = Encoding.UTF8.GetString(dataBuf, 0, XMLInterface.StreamHelper.GetEffectiveSize(dataBuf));
                    buf = string.Format("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<report>{0}</report>", buf);

                    return true;
                }
            }
            catch (Exception e)
            {
                _log.Error("Exception in GetCashDate():", e);
                return false;
            }
        }

        /// <summary>
        /// Remaining run time of the server, read by the DLL from the service; same steps and
        /// result rules as GetOpenSum.
        /// </summary>
        public bool GetPeriod(out string buf)
        {
            buf = string.Empty;
            try
            {
                lock (locker)
                {
                    if (!IsInit)
                        return false;

                    byte[] dataBuf = new byte[bufSize];
                    int result = DataDLL.GetPeriod(dataBuf);

                    if (result < 0)
                    {
                        _log.Error(string.Format("GetPeriod result: {0}", result));
                        return false;
                    }

                    buf = Encoding.UTF8.GetString(dataBuf, 0, XMLInterface.StreamHelper.GetEffectiveSize(dataBuf));
                    buf = string.Format("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<report>{0}</report>", buf);

                    return true;
                }
            }
            catch (Exception e)
            {
                _log.Error("Exception in GetPeriod():", e);
                return false;
            }
        }

        /// <summary>
        /// Takes no lock, unlike the other DLL calls. -1 means not initialized or a DLL error; any
        /// non-negative value is returned as is.
        /// </summary>
        public int GetServerVersion97()
        {
            try
            {
                // Returns -1 when not initialized, which callers cannot tell apart from a DLL
                // error.
                if (!IsInit)
                    return -1;

                // Called without the lock, so it can run while another thread is inside a report
                // call on this instance.
                int result = DataDLL.GetServerVersion97();

                if (result < 0)
                {
                    _log.Error(string.Format("GetServerVersion97 result: {0}", result));
                    return -1;
                }
                // Zero is passed through as a valid version, because only negative results count
                // as errors.
                return result;
            }
            catch (Exception e)
            {
                _log.Error("Exception in GetServerVersion97():", e);
                // An exception is mapped to the same -1 as the other failures.
                return -1;
            }
        }

        #endregion
    }
}
