/*
 * Renders the RK6 service print report as a table in the placeholder. The page returns early when
 * Create yields null, which happens when loading or parsing the report fails.
 */
using System;

namespace WebMonitor.Pages.RK6
{
    public partial class ServicePrint : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Reports.ServicePrintReport report =  Reports.BaseReport.Create<Reports.ServicePrintReport>();
            if (report == null)
                return;
            int? screenWidth = Common.Tools.ParseHelper.GetInt(Request.Params["screenWidth"]);
            int? realWidth = Common.Tools.ParseHelper.GetInt(Request.Params["realWidth"]);

            // realWidth is used only when both widths parse and it is larger: realWidth 1200 with
            // screenWidth 800 gives 1200, while realWidth 600 gives 800.
            var table = report.BuildTable(realWidth > screenWidth && realWidth.HasValue && screenWidth.HasValue ? realWidth : screenWidth);
            PlaceHolder.Controls.Clear();
            PlaceHolder.Controls.Add(table);
            Response.CacheControl = "no-cache";
        }
    }
}
