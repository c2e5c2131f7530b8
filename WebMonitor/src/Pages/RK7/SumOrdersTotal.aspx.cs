/*
 * Collects the order totals report from each session in Global.rk7Sessions after refreshing it,
 * skipping sessions that produced none. SumOrdersTableBuilder renders them as a single table in
 * the placeholder, and the response is marked no-cache.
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
	public class SumOrdersTotal : Page
	{
		protected HtmlHead Head1;
		protected HtmlForm SumOrdersTotalForm;
		protected Label TitleLabel;
		protected System.Web.UI.WebControls.PlaceHolder PlaceHolder;

		protected void Page_Load( object sender, EventArgs e )
		{
			var screenWidth = ParseHelper.GetInt( Request.Params[ "screenWidth" ] );
			var realWidth = ParseHelper.GetInt( Request.Params[ "realWidth" ] );
			
			var models = new List<SumOrdersReport>();

			foreach( var session in Global.rk7Sessions )
			{
				var ordersSource = session.SumOrdersReportSrc();
				ordersSource.Refresh();
				if( ordersSource.SumOrdersReport == null ) continue;
				models.Add( ordersSource.SumOrdersReport );
			}
			
			// The wider of realWidth and screenWidth is used. If realWidth is null or not larger,
			// screenWidth is passed as it is, even when null; for example, 900 and 1024 give 1024.
			var builder = new SumOrdersTableBuilder( models, ( realWidth > screenWidth ? realWidth : screenWidth ) );
			var resultTable = builder.BuildTable();

			PlaceHolder.Controls.Clear();
			PlaceHolder.Controls.Add( resultTable );

			Response.CacheControl = "no-cache";
		}
	}
}
