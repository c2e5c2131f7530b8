/*
 * Authenticates a monitor client by login and password. On success it returns the client, the
 * personnel and the hall plans as XML in one wrapped response.
 */
using System;
using System.Web.UI;
using log4net;
using WebMonitor.Models;

namespace WebMonitor.Pages.RK6
{
	public class Login : Page
	{
		private static readonly ILog _log = LogManager.GetLogger(typeof(Login));

		protected void Page_Load(object sender, EventArgs e)
		{
			using (ResponseWrapper rw = new ResponseWrapper(Response))
			{
				string login = Request.Params["login"];
				string password = Request.Params["password"];
				try
				{
					// All three sources are refreshed before the credentials are checked, so even
					// a failed login reloads them. An exception in any refresh produces the
					// data-loading error text.
					Source.MonitorClients().Refresh();
					Source.Personal().Refresh();
					Source.HallPlans().Refresh();
					MonitorClient client = Source.MonitorClients().FindClient(login, password);
					if (client == null)
						rw.Error("Ошибка авторизации. Убедитесь в правильности логина и пароля");
					else
						rw.BuildResponse(client.TransformToXML(), Source.Personal().TransformToXML(), 
							Source.HallPlans().TransformToXML());
				}
				catch (Exception ex)
				{
					_log.Error(ex);
					rw.Error("Ошибка при загрузке данных");
				}
			}
		}
	}
}
