/*
 * Builds a waiter and the tables they serve from one report row, and writes them back out as XML.
 * Create stores every table name as a key with a null Order.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace WebMonitor.Models
{
	public class Waiter : IXMLTransformable
	{
		private string _name;

		private IDictionary<string, Order> _orders = new Dictionary<string, Order>();

		public string Name
		{
			get { return _name; }
		}

		public IDictionary<string, Order> Orders
		{
			get { return _orders; }
		}

		private Waiter()
		{

		}

		public static Waiter Create(Row row)
		{
			if (row.Cols.Count < 2)
				return null;
			if (row.Cols[1].Cols.Count == 0)
				return null;
			// Tables are the nested columns of the first column nested in cell 1, and cell 0 holds
			// the waiter name.
			var tables = row.Cols[1].Cols[0].Cols;
			var waiter = new Waiter();
			waiter._name = row.Cols[0].Content;
			foreach (var table in tables)
			{
				// Names are trimmed, and empty or repeated names are skipped, so " 5 ", "5" and ""
				// give the single key 5.
				var tableName = table.Attribute("nm").Trim();
				if (string.IsNullOrEmpty(tableName)) continue;
				if (waiter._orders.ContainsKey(tableName)) continue;
				waiter._orders[tableName] = null;
			}
			return waiter;
		}

		#region Implementation of IXMLTransformable

		public XmlElement TransformToXML()
		{
			var doc = new XmlDocument();
			var wElement = doc.CreateElement("Waiter");
			var name = doc.CreateAttribute("name");
			name.Value = Name;
			wElement.SetAttributeNode(name);
			var ordElement = doc.CreateElement("Orders");
			// Writes only the table names, not the Order values.
			foreach (var order in _orders)
			{
				var element = doc.CreateElement("Order");
				var nm = doc.CreateAttribute("nm");
				nm.Value = order.Key;
				element.SetAttributeNode(nm);
				ordElement.AppendChild(element);
			}
			wElement.AppendChild(ordElement);
			return wElement;
		}

		#endregion
	}
}
