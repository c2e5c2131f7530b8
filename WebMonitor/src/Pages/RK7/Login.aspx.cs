/*
 * Logs a monitor client in. For a named RK7 server it drops any stored RK7 session, refreshes the
 * server's system info as a connection test, checks the credentials, then stores the session and
 * returns the hall plans and the client as XML. For the literal name "Общий" it only checks the
 * credentials and returns the client.
 */
using System;
using System.IO;
using System.Web.UI;
using log4net;
using XMLInterface;
using WebMonitor.Models;

namespace WebMonitor.Pages.RK7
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
				string serverName = Request.Params["serverName"];
				if (serverName != "Общий")
				{
					RK7Session rk7Session = Global.RK7Session(serverName);
					// The old session is removed before the lookup, so a failed login to another
					// server leaves no earlier RK7 session behind.
					Session.Remove("rk7Session");
					if (rk7Session == null)
					{
						_log.Error("Не найдена RK-сессия");
						rw.Error("Не найдена RK-сессия");
						return;
					}
					// step tells the catch block which stage failed: 0 means the system info
					// refresh threw and is reported as no connection to the server, and 1 means a
					// later loading error.
					int step = 0;
					try
					{
						var info = rk7Session.SystemInfoSrc();
						info.Refresh();
						step = 1;
						Source.MonitorClients().Refresh();
						MonitorClient client = Source.MonitorClients().FindClient(login, password);
						if (client == null)
							rw.Error("Ошибка авторизации. Убедитесь в правильности логина и пароля");
						else
						{
							Session["rk7Session"] = rk7Session;
							var hallPlansSrc =
								rk7Session.HallPlansSrc(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
									"HallPlans/RK7"), "HallPlans/RK7/");
							hallPlansSrc.Refresh();
							rw.BuildResponse(
								XmlHelper.CreateXmlElement(SerializeHelper.SerializeToXmlString(hallPlansSrc.Plans, "Plans")),
								client.TransformToXML());
						}
					}
					catch (Exception ex)
					{
						_log.Error(ex);
						if (step == 0)
							rw.Error("Нет связи с выбранным RK-сервером");
						else
							rw.Error("Ошибка при загрузке данных");
					}
				}
				else
				{
					try
					{
						Source.MonitorClients().Refresh();
						MonitorClient client = Source.MonitorClients().FindClient(login, password);
						if (client == null)
							rw.Error("Ошибка авторизации. Убедитесь в правильности логина и пароля");
						else
						{
							rw.BuildResponse(client.TransformToXML());
						}
					}
					catch (Exception ex)
					{
						_log.Error(ex);
						rw.Error("Ошибка при авторизации");
					}
				}
			}
		}
	}
}
