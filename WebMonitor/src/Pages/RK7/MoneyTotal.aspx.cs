/*
 * Renders a revenue table for the report type given by the type parameter. Each session's money
 * source is refreshed with that type, sessions without a report are left out, and the title label
 * is set from the type.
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
	public class MoneyTotal : Page
	{
		protected HtmlHead Head1;
		protected HtmlForm MoneyTotalForm;
		protected Label TitleLabel;
		protected System.Web.UI.WebControls.PlaceHolder PlaceHolder;

		protected void Page_Load( object sender, EventArgs e )
		{
			var totalType = ParseHelper.GetInt( Request.Params[ "type" ] );
			var screenWidth = ParseHelper.GetInt( Request.Params[ "screenWidth" ] );
			var realWidth = ParseHelper.GetInt( Request.Params[ "realWidth" ] );

			// Without a readable type, the page returns before touching any session, leaving the
			// placeholder unchanged.
			if( !totalType.HasValue ) return;

			var models = new List<BaseMoneyReport>();

			foreach( var session in Global.rk7Sessions )
			{
				var moneySource = session.MoneyReportSrc();
				moneySource.Refresh( totalType.Value );
				if( moneySource.MoneyReport != null ) models.Add( moneySource.MoneyReport );
			}
			
			var builder = new MoneyTableBuilder( models, ( realWidth > screenWidth ? realWidth : screenWidth ) );
			var resultTable = builder.BuildTable();

			// Only types 0 to 3 have titles. Any other type still builds and shows the table but
			// keeps the label's existing text.
			switch( totalType.Value )
			{
				case 0:
					{
						TitleLabel.Text = "Выручка";
						break;
					}
				case 1:
					{
						TitleLabel.Text = "Выручка по кассирам";
						break;
					}
				case 2:
					{
						TitleLabel.Text = "Выручка по станциям";
						break;
					}
				case 3:
					{
						TitleLabel.Text = "Выручка по категориям заказов";
						break;
					}
			}
			
			PlaceHolder.Controls.Clear();
			PlaceHolder.Controls.Add( resultTable );

			Response.CacheControl = "no-cache";
		}
	}
}
