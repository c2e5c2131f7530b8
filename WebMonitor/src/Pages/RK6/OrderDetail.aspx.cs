/*
 * Renders the detail table for the order identified by the "table" and "waiter" parameters. Both
 * are required, and if either is null or empty the page stays empty.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Common.Tools;
using WebMonitor.Reports;

namespace WebMonitor.Pages.RK6
{
	public class OrderDetail : Page
	{
		protected System.Web.UI.HtmlControls.HtmlHead Head1;
		protected System.Web.UI.HtmlControls.HtmlForm OrderDetailForm;
		protected Label TitleLabel;
		protected PlaceHolder PlaceHolder;

		protected void Page_Load(object sender, EventArgs e)
		{
			var waiter = Request.Params["waiter"];
			var table = Request.Params["table"];
			if (string.IsNullOrEmpty(waiter) || string.IsNullOrEmpty(table))
				return;
			// The report is created with table first and waiter second, the reverse of the order
			// in which they are read above.
			var report = BaseReport.Create<OrderDetailReport>(table, waiter);
			if (report == null)
				return;
			int? screenWidth = ParseHelper.GetInt(Request.Params["screenWidth"]);
			int? realWidth = ParseHelper.GetInt(Request.Params["realWidth"]);
			// With realWidth 900 and screenWidth 1024 the comparison is false, so the table is
			// built for 1024.
			var resultTable = report.BuildTable(realWidth > screenWidth ? realWidth : screenWidth);
			PlaceHolder.Controls.Clear();
			PlaceHolder.Controls.Add(resultTable);
			Response.CacheControl = "no-cache";
		}
	}
}
