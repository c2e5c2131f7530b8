/*
 * Shows one check from the RK7 session. It refreshes the checks source for the requested number,
 * looks that check up in the loaded list and renders it with CheckDetailTableBuilder.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Common.Tools;
using log4net;
using WebMonitor.TableBuilder.RK7;
using XMLInterface;
using XMLInterface.Models;

namespace WebMonitor.Pages.RK7
{
	public class CheckDetail : Page
	{
		private static readonly ILog _log = LogManager.GetLogger(typeof(CheckDetail));
		protected System.Web.UI.HtmlControls.HtmlHead Head1;
		protected System.Web.UI.HtmlControls.HtmlForm CheckDetailForm;
		protected Label TitleLabel;
		protected PlaceHolder PlaceHolder;

		protected void Page_Load(object sender, EventArgs e)
		{
			RK7Session rk7Session = (RK7Session)Session["rk7Session"];
			if (rk7Session == null) return;
			int? checkNum = ParseHelper.GetInt(Request.Params["checkNum"]);
			// A missing session and a null check number both end the page silently, with an empty
			// placeholder and no no-cache header.
			if (!checkNum.HasValue)
				return;

			int? screenWidth = ParseHelper.GetInt(Request.Params["screenWidth"]);
			int? realWidth = ParseHelper.GetInt(Request.Params["realWidth"]);
			var src = rk7Session.ChecksSrc();
			src.Refresh(checkNum);
			// Find returns the first check with a matching number, or null when the refresh did
			// not load it, in which case nothing is rendered.
			var check = src.Checks.Find(ch => ch.Num == checkNum);
			if (check == null)
				return;
			Table table = (new CheckDetailTableBuilder(check, 
				realWidth > screenWidth ? realWidth : screenWidth)).BuildTable();
			PlaceHolder.Controls.Clear();
			PlaceHolder.Controls.Add(table);
			Response.CacheControl = "no-cache";
		}
	}
}
