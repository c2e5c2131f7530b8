/*
 * Refreshes the shared checks source and returns it as XML through the response wrapper. Any
 * exception is logged and answered with an error text instead.
 */
using System;
using System.Web.UI;
using log4net;

namespace WebMonitor.Pages.RK6
{
	public class Checks : Page
	{
		private static readonly ILog _log = LogManager.GetLogger(typeof(Checks));

		protected void Page_Load(object sender, EventArgs e)
		{
			using (ResponseWrapper rw = new ResponseWrapper(Response))
			{
				try
				{
					Source.Checks().Refresh();
					rw.BuildResponse(Source.Checks().TransformToXML());
				}
				catch (Exception ex)
				{
					_log.Error(ex);
					rw.Error("Ошибка чтения чеков");
				}
			}
		}
	}
}
