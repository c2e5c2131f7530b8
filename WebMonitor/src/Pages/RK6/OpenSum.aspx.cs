/*
 * Refreshes the shared sum-orders report source and renders its report through
 * SumOrdersTableBuilder into the placeholder, with client caching disabled.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Common.Tools;
using WebMonitor.Sources;
using WebMonitor.TableBuilder.RK6;
using XMLInterface.Models;

namespace WebMonitor.Pages.RK6
{
	public class OpenSum : Page
	{
		protected System.Web.UI.HtmlControls.HtmlHead Head1;
		protected System.Web.UI.HtmlControls.HtmlForm OpenSumForm;
		protected Label TitleLabel;
		protected PlaceHolder PlaceHolder;

		protected void Page_Load(object sender, EventArgs e)
		{
			int? screenWidth = ParseHelper.GetInt(Request.Params["screenWidth"]);
			int? realWidth = ParseHelper.GetInt(Request.Params["realWidth"]);
			var src = Source.SumOrdersReportSrc();
			// Refresh runs before SumOrdersReport is read, so the builder gets current data. The
			// width passed is realWidth only when both widths are present and realWidth is the
			// larger.
			src.Refresh();
			SumOrdersReport report = src.SumOrdersReport;
 
			var table = (new SumOrdersTableBuilder(report, realWidth > screenWidth ? realWidth : screenWidth)).BuildTable();
			PlaceHolder.Controls.Clear();
			PlaceHolder.Controls.Add(table);
			Response.CacheControl = "no-cache";
		}
	}
}
