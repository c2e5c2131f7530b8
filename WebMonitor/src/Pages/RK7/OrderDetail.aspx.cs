/*
 * Renders one RK7 order as a table. It needs the RK7 session from the ASP.NET session plus orderId
 * and visitId. If any of these is missing, or no order matches, the page returns and leaves the
 * placeholder empty. The orders, personal, menu and modifier sources are all refreshed before the
 * order is bound, so the builder works from freshly refreshed lists.
 */
using System;
using System.Web.UI;
using WebMonitor.TableBuilder.RK7;
using XMLInterface.Sources;

namespace WebMonitor.Pages.RK7
{
    public partial class OrderDetail : System.Web.UI.Page
    {

        static log4net.ILog _log = log4net.LogManager.GetLogger(typeof(OrderDetail));

        protected void Page_Load(object sender, EventArgs e)
        {
            XMLInterface.RK7Session rk7Session = (XMLInterface.RK7Session)Session["rk7Session"];
            if (rk7Session == null)
                return;
            int? orderId = Common.Tools.ParseHelper.GetInt(Request.Params["orderId"]);
            if (!orderId.HasValue)
                return;
            int? visitId = Common.Tools.ParseHelper.GetInt(Request.Params["visitId"]);
            if (!visitId.HasValue)
                return;
            int? screenWidth = Common.Tools.ParseHelper.GetInt(Request.Params["screenWidth"]);
            int? realWidth = Common.Tools.ParseHelper.GetInt(Request.Params["realWidth"]);
            // The price scale is read from application settings, parsed as unsigned, and passed
            // when the orders source is obtained.
            XMLInterface.OrdersSource ordersSrc = rk7Session.OrdersSrc(Common.Tools.ParseHelper.GetUInt(Properties.Settings.Default.PriceScale));
            XMLInterface.PersonalSource personalSrc = rk7Session.PersonalSrc();
            MenuSource menuSrc = rk7Session.MenuSrc();
            ModifiersSource modifiersSrc = rk7Session.ModifiersSrc();
            ordersSrc.Refresh();
            personalSrc.Refresh();
            menuSrc.Refresh();
            modifiersSrc.Refresh();
            // An order matches only when both its id and its visit id equal the request values.
            var order = ordersSrc.Orders.Find(o => o.Id == orderId.Value && o.VisitId == visitId.Value);
            if (order == null)
                return;
            order.Bind(null, personalSrc.Personal, menuSrc.MenuItemInfos, modifiersSrc.ModifierInfos);
            // realWidth is used only when both widths parse and it is larger: 1200 against 800
            // gives 1200, 600 against 800 gives 800.
            OrderDetailTableBuilder builder = new OrderDetailTableBuilder(order, realWidth > screenWidth && realWidth.HasValue & screenWidth.HasValue ? realWidth : screenWidth);
            var table = builder.BuildTable();
            PlaceHolder.Controls.Clear();
            PlaceHolder.Controls.Add(table);
            Response.CacheControl = "no-cache";
        }

    }
}
