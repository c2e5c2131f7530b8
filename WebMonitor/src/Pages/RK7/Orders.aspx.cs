/*
 * Returns, as XML, the orders that belong to one RK7 waiter. The session and waiterId checks run
 * first. Then the orders and personal lists are refreshed, the waiter is looked up by id, and
 * DataSolver selects that person's orders, which are serialized under an Orders element into the
 * envelope. Every failure, including an empty order list, ends as a Failed result with a detail
 * text. The early returns still produce output because the using block disposes the wrapper.
 */
using System;
using System.Collections.Generic;
using XMLInterface;
using XMLInterface.Models;
using XMLInterface.Sources;
using System.Web.UI;
using Common.Tools;
using WebMonitor.Properties;


namespace WebMonitor.Pages.RK7
{
    public partial class Orders : System.Web.UI.Page
    {
        static log4net.ILog _log = log4net.LogManager.GetLogger(typeof(Orders));

        protected void Page_Load(object sender, EventArgs e)
        {
            using (ResponseWrapper wrapper = new ResponseWrapper(Response))
            {

                var rk7Session = (XMLInterface.RK7Session)Session["rk7Session"];
                if (rk7Session == null)
                {
                    _log.Error("Не найдена RK-сессия");
                    wrapper.Error("Не найдена RK-сессия");
                    return;
                }

                int? waiterId = ParseHelper.GetInt(Request.Params["waiterId"]);
                // A missing or unparsable waiterId fails without a log entry.
                if (!waiterId.HasValue)
                {
                    wrapper.Error("Ошибка в запросе");
                    return;
                }
                try
                {
                    var ordersSrc = rk7Session.OrdersSrc(ParseHelper.GetUInt(Settings.Default.PriceScale));
                    var personalSrc = rk7Session.PersonalSrc();
                    ordersSrc.Refresh();
                    personalSrc.Refresh();
                    // Compares each person id with the nullable waiterId, which is known to have a
                    // value at this point.
                    Personal curPerson = personalSrc.Personal.Find(p => p.Id == waiterId);
                    if(curPerson == null)
                    {
                        wrapper.Error("Официант не найден");
                        return;
                    }
                    List<Order> orders = DataSolver.OrdersOfPerson(curPerson, ordersSrc.Orders, false);
                    if(orders.Count == 0)
                    {
                        wrapper.Error("Список заказов пуст");
                        return;
                    }
                    // Assigning Response parses this XML string, appends its root element to the
                    // envelope and sets Result to Success.
                    wrapper.Response =
                        SerializeHelper.SerializeToXmlString(orders, "Orders");


                }
                catch (Exception error)
                {
                    _log.Error(error);
                    wrapper.Error("Ошибка при чтении заказов");
                }
            }
        }
    }
}
