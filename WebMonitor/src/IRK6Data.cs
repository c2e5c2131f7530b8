/*
 * Defines the data-access contract for the monitor. Most members share the names of the native
 * MonDLL entry points declared in DataDLL, but they take strings instead of byte buffers and
 * return a bool success flag, with the XML text or file name in an out parameter.
 * GetMonitorClients returns a parsed XmlDocument instead, and GetServerVersion97 returns an int
 * directly.
 */
using System.Xml;
using WebMonitor.Models;

namespace WebMonitor
{
    public interface IRK6Data
    {
        bool IsInit { get; }
        
        bool Init();

        bool GetPrintServ(out string buf);

        bool GetBalance(out string buf);

        bool GetOpenSum(out string buf);

        bool GetWtSum(out string buf);

        bool GetMoney(int type, out string buf);

        bool GetDishes(out string buf);

        bool GetPersonal(out string buf);

        bool GetRegPersonal(out string buf);

        XmlDocument GetMonitorClients();

        bool SendMessage(int personId, string message);

        bool GetHallPlans(string href, out string buf);

        bool GetHallPlan(int index, string dir, out string filename);
        
        bool GetHallTables(int index, out string buf);

        bool GetHallTblPosArray(int index, out string buf);

        bool GetOrders(out string buf);

        /// <summary>
        /// The table number and waiter are strings here, while the native GetOrder takes both as
        /// byte buffers.
        /// </summary>
        bool GetOrder(string tableNo, string waiter, out string buf);
        
        bool GetCheckList(out string buf);

        bool GetCheck(string checkNo, out string buf);

        bool GetCashDate(out string buf);

        bool GetPeriod(out string buf);

        int GetServerVersion97();

        void Dispose();
    }
}
