/*
 * Serves the RK6 data interface from files. Each report call loads a fixed XML file under
 * TestData/RK6/Xml in the application directory and returns it as text, and hall plans copy images
 * from TestData/RK6/HallPlans. Init and Dispose only toggle a flag. Every call except
 * GetMonitorClients checks that flag first and throws when Init has not run. GetRegPersonal and
 * GetHallTblPosArray return true with an empty buffer and do nothing else.
 */
using System;
using System.Xml;
using WebMonitor.Models;
using System.IO;

namespace WebMonitor
{
	public class RK6DataDebug : IRK6Data
	{
		private bool _isInit = false;

		private readonly string pathXml = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData", "RK6", "Xml");

		private readonly string pathImages = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData", "RK6", "HallPlans");

		/// <summary>
		/// Monitor logins come from the shared data folder rather than from the test data tree.
		/// </summary>
		private string MonitorClientsFile
		{
			get { return Path.Combine(Source.DataFolder, "monclnts.xml"); }
		}

		#region Private

		private RK6DataDebug()
		{

		}

		/// <summary>
		/// Guards the data calls. After Dispose, Init must run again before any of them succeeds.
		/// </summary>
		private void InitCheck()
		{
			if (!IsInit)
				throw new Exception("RK6DataDebug not initialized");
		}

		#endregion
		#region Implementation of IRK6Data

		public void Dispose()
		{
			_isInit = false;
		}

		public bool IsInit
		{
			get { return _isInit; }
		}

		public bool Init()
		{
			_isInit = true;
			return true;
		}

		public bool GetPrintServ(out string buf)
		{
			InitCheck();
			var file = Path.Combine(pathXml, "ServicePrintReport.xml");
			var doc = new XmlDocument();
			// Because the file is loaded through XmlDocument, a missing or malformed file throws
			// instead of returning false. OuterXml then returns the text.
			doc.Load(file);
			buf = doc.OuterXml;
			return true;
		}

		public bool GetBalance(out string buf)
		{
			InitCheck();
			var file = Path.Combine(pathXml, "BalanceReport.xml");
			var doc = new XmlDocument();
			doc.Load(file);
			buf = doc.OuterXml;
			return true;
		}

		public bool GetOpenSum(out string buf)
		{
			InitCheck();
			var file = Path.Combine(pathXml, "OpenSumReport.xml");
			var doc = new XmlDocument();
			doc.Load(file);
			buf = doc.OuterXml;
			return true;
		}

		public bool GetWtSum(out string buf)
		{
			InitCheck();
			var file = Path.Combine(pathXml, "WtSumReport.xml");
			var doc = new XmlDocument();
			doc.Load(file);
			buf = doc.OuterXml;
			return true;
		}

		public bool GetMoney(int type, out string buf)
		{
			InitCheck();
			var file = string.Empty;
			// Types 0 to 4 map to files. For any other value the path stays empty and Load throws.
			switch (type)
			{
			case 0:
				file = Path.Combine(pathXml, "MoneyTotal.xml");
				break;
			case 1:
				file = Path.Combine(pathXml, "MoneyByCache.xml");
				break;
			case 2:
				file = Path.Combine(pathXml, "MoneyByWaiters.xml");
				break;
			case 3:
				file = Path.Combine(pathXml, "MoneyByStations.xml");
				break;
			case 4:
				file = Path.Combine(pathXml, "MoneyByStationGroups.xml");
				break;
			}
			var doc = new XmlDocument();
			doc.Load(file);
			buf = doc.OuterXml;
			return true;
		}

		public bool GetDishes(out string buf)
		{
			InitCheck();
			var file = Path.Combine(pathXml, "DishesReport.xml");
			var doc = new XmlDocument();
			doc.Load(file);
			buf = doc.OuterXml;
			return true;
		}

		public bool GetPersonal(out string buf)
		{
			InitCheck();
			var file = Path.Combine(pathXml, "Personal.xml");
			var doc = new XmlDocument();
			doc.Load(file);
			buf = doc.OuterXml;
			return true;
		}

		public bool GetRegPersonal(out string buf)
		{
			InitCheck();
			buf = string.Empty;
			return true;
		}

		/// <summary>
		/// Has no InitCheck, so logins can be read before Init.
		/// </summary>
		public XmlDocument GetMonitorClients()
		{
			var doc = new XmlDocument();
			doc.Load(MonitorClientsFile);
			return doc;
		}

		/// <summary>
		/// Accepts every message and sends nothing.
		/// </summary>
		public bool SendMessage(int personId, string message)
		{
			InitCheck();
			return true;
		}

		public bool GetHallPlans(string href, out string buf)
		{
			InitCheck();
			var file = Path.Combine(pathXml, "HallPlans.xml");
			var doc = new XmlDocument();
			doc.Load(file);
			buf = doc.OuterXml;
			return true;
		}

		public bool GetHallPlan(int index, string dir, out string buf)
		{
			InitCheck();
			buf = string.Empty;
			var file = Path.Combine(pathXml, "HallPlans.xml");
			var doc = new XmlDocument();
			doc.Load(file);
			var xml = doc.OuterXml;
			// Cols holds the direct column children of the report root, and index picks one of
			// them; an index past the end returns false. For example, index 1, where the second
			// column's shifr is 12, copies 12.jpg into dir, overwriting any existing copy, and
			// returns 12.jpg in buf.
			var report = ReportData.Create(xml);
			if (index >= report.Cols.Count) return false;
			var col = report.Cols[index];
			var shifr = col.Attribute("shifr");
			var imageFileName = String.Format("{0}.jpg", shifr);
			var fromFile = Path.Combine(pathImages, imageFileName);
			var toFile = Path.Combine(dir, imageFileName);
			if (!File.Exists(fromFile)) return false;
			File.Copy(fromFile, toFile, true);
			buf = imageFileName;
			return true;
		}

		public bool GetHallTables(int index, out string buf)
		{
			InitCheck();
			buf = string.Empty;
			// Matches TablesOfHall_{index}_ followed by anything. If several files match,
			// whichever GetFiles lists first is used. With no match, the method returns false.
			var files = Directory.GetFiles(pathXml, string.Format("TablesOfHall_{0}_*", index));
			if (files.Length == 0) return false;
			var file = files[0];
			var doc = new XmlDocument();
			doc.Load(file);
			buf = doc.OuterXml;
			return true;
		}

		public bool GetHallTblPosArray(int index, out string buf)
		{
			InitCheck();
			buf = string.Empty;
			return true;
		}

		public bool GetOrders(out string buf)
		{
			InitCheck();
			var file = Path.Combine(pathXml, "Orders.xml");
			var doc = new XmlDocument();
			doc.Load(file);
			buf = doc.OuterXml;
			return true;
		}

		public bool GetOrder(string tableNo, string waiter, out string buf)
		{
			InitCheck();
			buf = string.Empty;
			// The file name is built from both arguments: waiter 3 and table 12 look for
			// Waiter_3_Table_12.xml, and the method returns false when that file is absent.
			var files = Directory.GetFiles(pathXml, string.Format("Waiter_{0}_Table_{1}.xml", waiter, tableNo));
			if (files.Length == 0) return false;
			var file = files[0];
			var doc = new XmlDocument();
			doc.Load(file);
			buf = doc.OuterXml;
			return true;
		}

		public bool GetCheckList(out string buf)
		{
			InitCheck();
			var file = Path.Combine(pathXml, "CheckList.xml");
			var doc = new XmlDocument();
			doc.Load(file);
			buf = doc.OuterXml;
			return true;
		}

		public bool GetCheck(string checkNo, out string buf)
		{
			InitCheck();
			buf = string.Empty;
			// Looks for Check_{checkNo}.xml and returns false when it does not exist.
			var files = Directory.GetFiles(pathXml, string.Format("Check_{0}.xml", checkNo));
			if (files.Length == 0) return false;
			var file = files[0];
			var doc = new XmlDocument();
			doc.Load(file);
			buf = doc.OuterXml;
			return true;
		}

		public bool GetCashDate(out string buf)
		{
			InitCheck();
			var file = Path.Combine(pathXml, "CashDate.xml");
			var doc = new XmlDocument();
			doc.Load(file);
			buf = doc.OuterXml;
			return true;
		}

		public bool GetPeriod(out string buf)
		{
			InitCheck();
			var file = Path.Combine(pathXml, "PeriodOfDay.xml");
			var doc = new XmlDocument();
			doc.Load(file);
			buf = doc.OuterXml;
			return true;
		}

		/// <summary>
		/// Returns the same fixed number every time once initialized.
		/// </summary>
		public int GetServerVersion97()
		{
			InitCheck();
			return 45678595;
		}

		#endregion
	}
}
