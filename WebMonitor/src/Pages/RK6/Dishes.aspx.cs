/*
 * Builds the dishes report and puts its table into the placeholder, sized to the wider of the two
 * widths the client reports.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Common.Tools;
using WebMonitor.Reports;

namespace WebMonitor.Pages.RK6
{
	public class Dishes : Page
	{
		protected System.Web.UI.HtmlControls.HtmlHead Head1;
		protected System.Web.UI.HtmlControls.HtmlForm DishesForm;
		protected Label TitleLabel;
		protected PlaceHolder PlaceHolder;

		protected void Page_Load(object sender, EventArgs e)
		{
			DishesReport report = BaseReport.Create<DishesReport>();
			if (report == null)
				return;
			int? screenWidth = ParseHelper.GetInt(Request.Params["screenWidth"]);
			int? realWidth = ParseHelper.GetInt(Request.Params["realWidth"]);
			// If either width is null, the comparison is false and screenWidth is passed as it is,
			// which may itself be null.
			var table = report.BuildTable(realWidth > screenWidth ? realWidth : screenWidth);
			PlaceHolder.Controls.Clear();
			PlaceHolder.Controls.Add(table);
			Response.CacheControl = "no-cache";
		}
	}
}
