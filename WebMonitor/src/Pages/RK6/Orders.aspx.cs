/*
 * Answers with the refreshed shared waiters source as XML. Any exception is logged and answered
 * with an error text about reading orders.
 */
using System;
using System.Web.UI;
using log4net;

namespace WebMonitor.Pages.RK6
{
	public class Orders : Page
	{
		private static readonly ILog _log = LogManager.GetLogger(typeof(Orders));

		protected void Page_Load(object sender, EventArgs e)
		{
			using (ResponseWrapper rw = new ResponseWrapper(Response))
			{
				try
				{
					Source.Waiters().Refresh();
					rw.BuildResponse(Source.Waiters().TransformToXML());
				}
				catch (Exception ex)
				{
					_log.Error(ex);
					rw.Error("Ошибка при чтении заказов");
				}
			}
		}
	}
}
