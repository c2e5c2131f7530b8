/*
 * Returns one hall plan from the RK7 session, chosen by the "planId" parameter, with current
 * orders bound to it and serialized as XML.
 */
using System;
using System.Web.UI;
using Common.Tools;
using log4net;
using WebMonitor.Properties;
using XMLInterface;
using XMLInterface.Models;

namespace WebMonitor.Pages.RK7
{
	public class HallPlanTables : Page
	{
		private static readonly ILog _log = LogManager.GetLogger(typeof(HallPlanTables));

		protected void Page_Load(object sender, EventArgs e)
		{
			using (ResponseWrapper rw = new ResponseWrapper(Response))
			{
				RK7Session rk7Session = (RK7Session)Session["rk7Session"];
				if (rk7Session == null)
				{
					_log.Error("Не найдена RK-сессия");
					rw.Error("Не найдена RK-сессия");
					return;
				}
				int? planId = ParseHelper.GetInt(Request.Params["planId"]);
				// The session and parameter checks sit outside the try block, so they answer with
				// their own messages rather than the table-loading error.
				if (!planId.HasValue)
				{
					rw.Error("Ошибка в запросе");
					return;
				}
				try
				{
					// The plans are used as already loaded, with no Refresh call, while the orders
					// source is refreshed on every request with the configured price scale before
					// binding.
					var plans = rk7Session.HallPlansSrc().Plans;
					var src = rk7Session.OrdersSrc(ParseHelper.GetUInt(Settings.Default.PriceScale));
					src.Refresh();
					var plan = plans.Find(p => p.Id == planId);
					if (plan != null)
					{
						plan.Bind(src.Orders);
						rw.Response = SerializeHelper.SerializeToXmlString(plan);
					}
					else
						rw.Error("План зала не найден");	
				}
				catch (Exception ex)
				{
					_log.Error(ex);
					rw.Error("Ошибка при загрузке столов");
				}
			}
		}
	}
}
