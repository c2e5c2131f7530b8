/*
 * Refreshes the RK7 session's dish report source and renders the dishes report with
 * DishesTableBuilder. The table is sized by the larger client width when both widths are supplied.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Common.Tools;
using WebMonitor.TableBuilder.RK7;
using XMLInterface;

namespace WebMonitor.Pages.RK7
{
	public class Dishes : Page
	{
		protected System.Web.UI.HtmlControls.HtmlHead Head1;
		protected System.Web.UI.HtmlControls.HtmlForm DishesForm;
		protected Label TitleLabel;
		protected PlaceHolder PlaceHolder;

		protected void Page_Load(object sender, EventArgs e)
		{
			RK7Session rk7Session = (RK7Session)Session["rk7Session"];
			// The RK7 login page stores the session under "rk7Session"; without it nothing is
			// built and the no-cache header is not set.
			if (rk7Session == null) return;
			int? screenWidth = ParseHelper.GetInt(Request.Params["screenWidth"]);
			int? realWidth = ParseHelper.GetInt(Request.Params["realWidth"]);
			var src = rk7Session.DishReportSrc();
			src.Refresh();
			var dReport = src.DishesReport;
			Table table = (new DishesTableBuilder(dReport, 
				realWidth > screenWidth ? realWidth : screenWidth)).BuildTable();
			PlaceHolder.Controls.Clear();
			PlaceHolder.Controls.Add(table);
			Response.CacheControl = "no-cache";
		}
	}
}
