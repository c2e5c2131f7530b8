/*
 * Finds one placed table across all hall plans of the RK7 session by "tableId". It binds the
 * freshly refreshed orders to that table and returns it as XML.
 */
using System;
using System.Web.UI;
using Common.Tools;
using log4net;
using WebMonitor.Properties;
using XMLInterface;

namespace WebMonitor.Pages.RK7
{
	public class LoadTable : Page
	{
		private static readonly ILog _log = LogManager.GetLogger(typeof(LoadTable));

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
				int? tableId = ParseHelper.GetInt(Request.Params["tableId"]);
				if (!tableId.HasValue)
				{
					rw.Error("Ошибка в запросе");
					return;
				}
				try
				{
					var plans = rk7Session.HallPlansSrc().Plans;
					var src = rk7Session.OrdersSrc(ParseHelper.GetUInt(Settings.Default.PriceScale));
					src.Refresh();
					XMLInterface.Models.HallTable table = null;
					// The inner break leaves only the current plan's loop, so the outer check is
					// what stops the scan of further plans. If several plans hold the same id, the
					// first plan in list order wins.
					foreach (var plan in plans)
					{
						foreach (var t in plan.PlacedTables)
						{
							if (t.Id != tableId.Value)
								continue;
							table = t;
							break;
						}
						if (table != null)
							break;
					}
					if (table == null)
					{
						rw.Error("Стол не найден");
						return;
					}
					
					table.Bind(src.Orders);
					rw.Response = SerializeHelper.SerializeToXmlString(table);
				}
				catch (Exception ex)
				{
					_log.Error(ex);
					rw.Error("Ошибка при чтении информации стола");
				}
			}
		}
	}
}
