/*
 * Keeps an in-memory list of monitor logins. Update rebuilds it from the RK6 data source, and
 * lookups read it under the base class's lock.
 */
using System.Collections.Generic;
using System.IO;
using WebMonitor.Models;
using XMLInterface;
using System.Xml;

namespace WebMonitor
{
	public class MonitorClientsSource
		: BaseDataSource
	{
		private static string XmlFile
		{
			get { return Path.Combine(Source.DataFolder, "monclnts.xml"); }
		}

		private IList<MonitorClient> _clientsList = new List<MonitorClient>();

		private MonitorClientsSource()
		{

		}

		protected override void Update(params object[] list)
		{
			// Each Update replaces the whole list, adding one client per USER element at any depth
			// under the root.
			_clientsList.Clear();
			var allUsers = RK6Data.Instance().GetMonitorClients();
			var root = allUsers.DocumentElement;
			var allUsersList = root.GetElementsByTagName("USER");
			foreach (var el in allUsersList)
			{
				var client = MonitorClient.Create((XmlElement)el);
				_clientsList.Add(client);
			}
			isInit = true;
		}

		public IList<MonitorClient> ClientsList
		{
			// Returns a copy, so callers can enumerate it while Update rebuilds the original.
			get { lock (locker) return new List<MonitorClient>(_clientsList); }
		}

		public MonitorClient FindClient(string name, string password)
		{
			lock (locker)
			{
				foreach (var monitorClient in _clientsList)
				{
					// Name and password must both match exactly, using case-sensitive comparison.
					// The first match wins.
					if (monitorClient.Name == name && monitorClient.Password == password)
						return monitorClient;
				}
				return null;
			}
		}
	}
}
