/*
 * Refreshes the dish report of each session in Global.rk7Sessions and keeps those that produced a
 * report. DishesTableBuilder renders them as one table in the placeholder, and caching is disabled
 * for the response.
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
	public class DishesTotal : Page
	{
		protected HtmlHead Head1;
		protected HtmlForm DishesTotalForm;
		protected Label TitleLabel;
		protected System.Web.UI.WebControls.PlaceHolder PlaceHolder;

		protected void Page_Load( object sender, EventArgs e )
		{
			var screenWidth = ParseHelper.GetInt( Request.Params[ "screenWidth" ] );
			var realWidth = ParseHelper.GetInt( Request.Params[ "realWidth" ] );
			
			var models = new List<DishesReport>();

			foreach( var session in Global.rk7Sessions )
			{
				var dishesSource = session.DishReportSrc();
				dishesSource.Refresh();
				if( dishesSource.DishesReport == null ) continue;
				models.Add( dishesSource.DishesReport );
			}

			// The width passed on is realWidth when it is set and larger than a set screenWidth;
			// otherwise it is screenWidth, which may be null.
			var builder = new DishesTableBuilder( models, ( realWidth > screenWidth ? realWidth : screenWidth ) );
			var resultTable = builder.BuildTable();

			PlaceHolder.Controls.Clear();
			PlaceHolder.Controls.Add( resultTable );

			Response.CacheControl = "no-cache";
		}
	}
}
