/*
 * Builds the RK6 waiters summary table. The summary source is refreshed, and its report goes to a
 * table builder sized by the request widths. The finished table then replaces the placeholder's
 * contents.
 */
using System;

namespace WebMonitor.Pages.RK6
{
    public partial class WtSum : System.Web.UI.Page
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            
            int? screenWidth = Common.Tools.ParseHelper.GetInt(Request.Params["screenWidth"]);
            int? realWidth = Common.Tools.ParseHelper.GetInt(Request.Params["realWidth"]);

            Sources.SumWaitersReportSource sumWaitersSrc = Source.SumWaitersReportSrc();
            sumWaitersSrc.Refresh();
            XMLInterface.Models.SumWaitersReport sumWaiters = sumWaitersSrc.SumWaitersReport;
            // realWidth wins only when both values are present and it is larger; otherwise
            // screenWidth is passed, which may be null.
            TableBuilder.RK6.SumWaitersTableBuilder builder = new TableBuilder.RK6.SumWaitersTableBuilder(sumWaiters, realWidth > screenWidth && realWidth.HasValue && screenWidth.HasValue ? realWidth : screenWidth);
            var table = builder.BuildTable();
            PlaceHolder.Controls.Clear();
            PlaceHolder.Controls.Add(table);
            Response.CacheControl = "no-cache";
        }
    }
}
