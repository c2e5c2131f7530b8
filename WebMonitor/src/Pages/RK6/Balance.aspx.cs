/*
 * Renders the balance report as a table into the page placeholder, sized by the browser widths
 * posted with the request.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using Common.Tools;
using log4net;
using WebMonitor.Reports;

namespace WebMonitor.Pages.RK6
{
	public partial class Balance
		: System.Web.UI.Page
	{
	    private static readonly ILog _log = LogManager.GetLogger(typeof (Balance));

		protected void Page_Load(object sender, EventArgs e)
		{
		    _log.Debug("Balance report request");

			var reports = BaseReport.Create<BalanceReport>();
			// When no report can be created, the page returns without touching the placeholder.
			if (reports == null) return;
			var screenWidth = ParseHelper.GetInt(Request.Params["screenWidth"]);
			var realWidth = ParseHelper.GetInt(Request.Params["realWidth"]);
			// The wider of the two widths is used: for example, screenWidth 1024 and realWidth
			// 1280 build a table 1280 wide.
			var table = reports.BuildTable((realWidth > screenWidth) ? realWidth : screenWidth);

			PlaceHolder.Controls.Clear();
			PlaceHolder.Controls.Add(table);
			Response.CacheControl = "no-cache";
		}

        
	}
}
