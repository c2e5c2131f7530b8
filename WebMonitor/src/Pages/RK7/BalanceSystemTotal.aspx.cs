/*
 * Builds one balance table from every session in Global.rk7Sessions. Each session's balance source
 * is refreshed, and sessions without a report are skipped. The table replaces the placeholder's
 * contents on each load, and caching is disabled for the response.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Common.Tools;
using WebMonitor.TableBuilder;
using WebMonitor.TableBuilder.RK7;
using XMLInterface;
using XMLInterface.Models;

namespace WebMonitor.Pages.RK7
{
	public class BalanceSystemTotal : Page
	{
		protected HtmlHead Head1;
		protected HtmlForm BalanceSystemTotalForm;
		protected Label TitleLabel;
		protected System.Web.UI.WebControls.PlaceHolder PlaceHolder;

		protected void Page_Load( object sender, EventArgs e )
		{
			var screenWidth = ParseHelper.GetInt( Request.Params[ "screenWidth" ] );
			var realWidth = ParseHelper.GetInt( Request.Params[ "realWidth" ] );

			var models = new List<BalanceReport>();

			foreach( var session in Global.rk7Sessions )
			{
				var balanceSource = session.BalanceReportSrc();
				balanceSource.Refresh();
				if( balanceSource.BalanceReport == null ) continue;
				models.Add( balanceSource.BalanceReport );
			}

			// The width is the larger of realWidth and screenWidth. Both are nullable, so if
			// either is missing, the lifted comparison is false and screenWidth is used. For
			// example, 1280 and 1024 give 1280, while null and 1024 give 1024.
			var builder = new SystemBalanceTableBuilder( models, ( realWidth > screenWidth ? realWidth : screenWidth ) );
			var resultTable = builder.BuildTable();

			PlaceHolder.Controls.Clear();
			PlaceHolder.Controls.Add( resultTable );

			Response.CacheControl = "no-cache";
		}
	}
}
