/*
 * Refreshes the RK7 session's system information source and renders it with CashDateTableBuilder
 * into the placeholder. When no RK7 session is stored, the page stays empty.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Common.Tools;
using WebMonitor.TableBuilder.RK7;
using XMLInterface;

namespace WebMonitor.Pages.RK7
{
	public class CashDate : Page
	{
		protected System.Web.UI.HtmlControls.HtmlHead Head1;
		protected System.Web.UI.HtmlControls.HtmlForm CashDateForm;
		protected Label TitleLabel;
		protected PlaceHolder PlaceHolder;

		protected void Page_Load(object sender, EventArgs e)
		{
			RK7Session rk7Session = (RK7Session)Session["rk7Session"];
			if (rk7Session == null) return;
			int? screenWidth = ParseHelper.GetInt(Request.Params["screenWidth"]);
			int? realWidth = ParseHelper.GetInt(Request.Params["realWidth"]);
			var src = rk7Session.SystemInfoSrc();
			src.Refresh();
			// RK7 login refreshes this same source as a connection check; here it is refreshed
			// again so the table shows current values.
			var bReport = src.SystemInfo;
			Table table = (new CashDateTableBuilder(bReport, 
				realWidth > screenWidth ? realWidth : screenWidth)).BuildTable();
			PlaceHolder.Controls.Clear();
			PlaceHolder.Controls.Add(table);
			Response.CacheControl = "no-cache";
		}
	}
}
