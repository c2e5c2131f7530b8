/*
 * Builds the period-of-day report, which takes no parameters apart from the two widths, and places
 * its table in the placeholder.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Common.Tools;
using WebMonitor.Reports;

namespace WebMonitor.Pages.RK6
{
	public class PeriodOfDay : Page
	{
		protected System.Web.UI.HtmlControls.HtmlHead Head1;
		protected System.Web.UI.HtmlControls.HtmlForm PeriodOfDayForm;
		protected Label TitleLabel;
		protected PlaceHolder PlaceHolder;

		protected void Page_Load(object sender, EventArgs e)
		{
			var report = BaseReport.Create<PeriodOfDayReport>();
			if (report == null)
				return;
			int? screenWidth = ParseHelper.GetInt(Request.Params["screenWidth"]);
			int? realWidth = ParseHelper.GetInt(Request.Params["realWidth"]);
			var table = report.BuildTable(realWidth > screenWidth ? realWidth : screenWidth);
			// A null report or a null table leaves the page without the table and without the
			// no-cache header.
			if (table == null)
				return;
			PlaceHolder.Controls.Clear();
			PlaceHolder.Controls.Add(table);
			Response.CacheControl = "no-cache";
		}
	}
}
