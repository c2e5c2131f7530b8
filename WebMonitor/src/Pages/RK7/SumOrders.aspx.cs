/*
 * Renders the RK7 orders summary report as a table. The session's summary source is refreshed, and
 * its report is passed to SumOrdersTableBuilder with the chosen width. The table then replaces the
 * placeholder's contents. Without an RK7 session the page returns and leaves the placeholder
 * empty.
 */
using System;
using WebMonitor.TableBuilder.RK7;
using XMLInterface.Sources;
using System.Web.UI;

namespace WebMonitor.Pages.RK7
{
    public partial class SumOrders : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            XMLInterface.RK7Session rk7Session = (XMLInterface.RK7Session)Session["rk7Session"];
            if (rk7Session == null)
                return;
            int? screenWidth = Common.Tools.ParseHelper.GetInt(Request.Params["screenWidth"]);
            int? realWidth = Common.Tools.ParseHelper.GetInt(Request.Params["realWidth"]);
            SumOrdersReportSource sumOrdersSrc = rk7Session.SumOrdersReportSrc();
            sumOrdersSrc.Refresh();
            var sumOrders = sumOrdersSrc.SumOrdersReport;
            // realWidth is used only when both widths parse and it is greater; otherwise
            // screenWidth is passed, possibly null.
            SumOrdersTableBuilder builder = new SumOrdersTableBuilder(sumOrders, realWidth > screenWidth && realWidth.HasValue && screenWidth.HasValue ? realWidth : screenWidth);
            var table = builder.BuildTable();
            PlaceHolder.Controls.Clear();
            PlaceHolder.Controls.Add(table);
            Response.CacheControl = "no-cache";
        }
    }
}
