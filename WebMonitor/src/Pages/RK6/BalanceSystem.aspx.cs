/*
 * Renders the balance system report into the page's placeholder, sized to the wider of the
 * screenWidth and realWidth request parameters, and disables client caching.
 */
namespace WebMonitor.Pages.RK6
{
    using System;
    using log4net;
    using Common.Tools;
    using System.Web.UI.WebControls;
    using Reports;

    public partial class BalanceSystem : System.Web.UI.Page
    {
        private static readonly ILog _log = LogManager.GetLogger(typeof(BalanceSystem));

        protected void Page_Load(object sender, EventArgs e)
        {
            BalanceSystemReport report = BaseReport.Create<BalanceSystemReport>();
            // A null report leaves the page with its markup only.
            if (report == null)
            {
                return;
            }
            int? screenWidth = ParseHelper.GetInt(Request.Params["screenWidth"]);
            int? realWidth = ParseHelper.GetInt(Request.Params["realWidth"]);
            // Comparisons on nullable ints are false if either side is null, so realWidth 1400 and
            // screenWidth 1280 gives 1400, while a missing realWidth falls back to screenWidth.
            Table table = report.BuildTable(realWidth > screenWidth ? realWidth : screenWidth);
            PlaceHolder.Controls.Clear();
            PlaceHolder.Controls.Add(table);

            Response.CacheControl = "no-cache";
        }
    }
}
