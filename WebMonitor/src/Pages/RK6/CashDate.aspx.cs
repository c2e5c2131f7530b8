/*
 * Renders the cash date report into the placeholder, with a width taken from the larger of
 * realWidth and screenWidth, and marks the response no-cache.
 */
namespace WebMonitor.Pages.RK6
{
    using System;
    using Common.Tools;
    using log4net;
    using System.Web.UI.WebControls;
    using Reports;

    public partial class CashDate : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            CashDateReport report = BaseReport.Create<CashDateReport>();
            if (report == null)
            {
                return;
            }
            int? screenWidth = ParseHelper.GetInt(Request.Params["screenWidth"]);
            int? realWidth = ParseHelper.GetInt(Request.Params["realWidth"]);
            // With realWidth 900 and no screenWidth the comparison is false, so a null width is
            // passed on.
            Table table = report.BuildTable(realWidth > screenWidth ? realWidth : screenWidth);
            // If no table is built, the placeholder keeps its markup and the no-cache header is
            // not set.
            if (table == null)
            {
                return;
            }
            PlaceHolder.Controls.Clear();
            PlaceHolder.Controls.Add(table);

            Response.CacheControl = "no-cache";

        }
    }
}
