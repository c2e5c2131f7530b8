/*
 * Returns the RK7 session's refreshed check list as XML under a "Checks" root. A missing session,
 * an empty list or any exception each get a wrapped error answer instead.
 */
using System;
using System.Web.UI;
using log4net;
using XMLInterface;

namespace WebMonitor.Pages.RK7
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
					RK7Session rk7Session = (RK7Session)Session["rk7Session"];
					if (rk7Session == null)
					{
						_log.Error("Не найдена RK-сессия");
						rw.Error("Не найдена RK-сессия");
						return;
					}
					var src = rk7Session.ChecksSrc();
					src.Refresh();
					var checks = src.Checks;
					// An empty list is reported as an error rather than serialized, so this page
					// never sends an empty Checks element.
					if (checks.Count == 0)
					{
						rw.Error("Список чеков пуст");
						return;
					}
					rw.Response = SerializeHelper.SerializeToXmlString(checks, "Checks");
				}
				catch (Exception ex)
				{
					_log.Error(ex);
					rw.Error("Ошибка при чтении чеков");
				}
			}
		}
	}
}
