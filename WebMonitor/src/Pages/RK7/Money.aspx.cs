/*
 * Renders a money report from the RK7 session for the report kind given by "type", using
 * MoneyTableBuilder, and sets a page title that matches that kind.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Common.Tools;
using WebMonitor.TableBuilder.RK7;
using XMLInterface;

namespace WebMonitor.Pages.RK7
{
	public class Money : Page
	{
		protected System.Web.UI.HtmlControls.HtmlHead Head1;
		protected System.Web.UI.HtmlControls.HtmlForm MoneyForm;
		protected Label TitleLabel;
		protected PlaceHolder PlaceHolder;

		protected void Page_Load(object sender, EventArgs e)
		{
			RK7Session rk7Session = (RK7Session)Session["rk7Session"];
			if (rk7Session == null) return;
			int? type = ParseHelper.GetInt(Request.Params["type"]);
			int? screenWidth = ParseHelper.GetInt(Request.Params["screenWidth"]);
			int? realWidth = ParseHelper.GetInt(Request.Params["realWidth"]);
			if (!type.HasValue)
				return;
			var src = rk7Session.MoneyReportSrc();
			// The type is passed to the refresh, so the source loads data for that kind before
			// MoneyReport is read.
			src.Refresh(type.Value);
			var mReport = src.MoneyReport;
			Table table = (new MoneyTableBuilder(mReport,
				realWidth > screenWidth ? realWidth : screenWidth)).BuildTable();
			// Only types 0 to 3 have titles; any other value still renders the table but leaves
			// the label text as it was.
			switch (type)
			{
				case 0:
					TitleLabel.Text = "Выручка";
					break;
				case 1:
					TitleLabel.Text = "Выручка по кассирам";
					break;
				case 2:
					TitleLabel.Text = "Выручка по станциям";
					break;
				case 3:
					TitleLabel.Text = "Выручка по категориям заказов";
					break;
			}
			PlaceHolder.Controls.Clear();
			PlaceHolder.Controls.Add(table);
			Response.CacheControl = "no-cache";
		}
	}
}
