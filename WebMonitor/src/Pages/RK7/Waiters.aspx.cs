/*
 * Returns the session's staff, each paired with their current orders, as XML inside a Response
 * element. Both failure paths, a missing RK7 session or any exception, set Result to Failed with a
 * detail message instead.
 */
using System;
using XMLInterface;
using XMLInterface.Models;
using XMLInterface.Sources;
using Common.Tools;
using WebMonitor.Properties;


namespace WebMonitor.Pages.RK7
{
    public partial class Waiters : System.Web.UI.Page
    {
        static log4net.ILog _log = log4net.LogManager.GetLogger(typeof(Waiters));

        protected void Page_Load(object sender, EventArgs e)
        {
            // Disposing the wrapper writes the XML reply, so the early return and the catch still
            // send a response.
            using (ResponseWrapper wrapper = new ResponseWrapper(Response))
            {
                try
                {
                    var rk7Session = (XMLInterface.RK7Session)Session["rk7Session"];
                    if (rk7Session == null)
                    {
                        _log.Error("Не найдена RK-сессия");
                        wrapper.Error("Не найдена RK-сессия");
                        return;
                    }
                    var ordersSrc = rk7Session.OrdersSrc(ParseHelper.GetUInt(Settings.Default.PriceScale));
                    var personalSrc = rk7Session.PersonalSrc();
                    ordersSrc.Refresh();
                    personalSrc.Refresh();
                    // Both sources are refreshed first so that staff are paired with the current
                    // orders.
                    var waitersWithOrder = DataSolver.PersonalWithOrders(personalSrc.Personal, ordersSrc.Orders);
                    // Setting Response imports the serialized root element under Response and sets
                    // Result to Success.
                    wrapper.Response =
                        SerializeHelper.SerializeToXmlString(waitersWithOrder, "Personals");
                }
                catch (Exception error)
                {
                    // The full exception goes only to the log, and the client sees just a fixed
                    // detail message.
                    _log.Error(error);
                    wrapper.Error("Ошибка при загрузке персонала");
                }
            }
        }

    }
}
