/*
 * Shows a money report whose kind comes from the integer "type" parameter. It sets the page title
 * from the report and places the report's table in the placeholder.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Common.Tools;
using WebMonitor.Reports;

namespace WebMonitor.Pages.RK6
{
	public class Money : Page
	{
		protected System.Web.UI.HtmlControls.HtmlHead Head1;
		protected System.Web.UI.HtmlControls.HtmlForm MoneyForm;
		protected Label TitleLabel;
		protected PlaceHolder PlaceHolder;

		protected void Page_Load(object sender, EventArgs e)
		{
			int? num = ParseHelper.GetInt(Request.Params["type"]);
			// A null parse result stops the page before any report is created, leaving the title
			// and placeholder untouched and the no-cache header unset.
			if (!num.HasValue)
				return;
			MoneyReport report = BaseReport.Create<MoneyReport>(num.Value);
			if (report == null)
				return;
			TitleLabel.Text = report.Title;
			int? screenWidth = ParseHelper.GetInt(Request.Params["screenWidth"]);
			int? realWidth = ParseHelper.GetInt(Request.Params["realWidth"]);
			var table = report.BuildTable(realWidth > screenWidth ? realWidth : screenWidth);
			PlaceHolder.Controls.Clear();
			PlaceHolder.Controls.Add(table);
			Response.CacheControl = "no-cache";
		}
	}
}
