/*
 * Models a check read from report rows. Check.Create builds the header from one row of nine or
 * more columns. Load fills the dish, discount and payment lists from a detailed report, and each
 * item type parses one row by column position. Item rows with too few columns give null and are
 * skipped by Load. TransformToXML writes only the check number, as a num attribute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Common.Tools;
using log4net;

namespace WebMonitor.Models
{
	public class CheckItem
	{
		private uint? _num = null;
		private string _code = string.Empty;
		private string _name = string.Empty;
		private decimal? _quantity = null;
		private decimal? _price = null;
		private decimal? _amount = null;

		private CheckItem()
		{
		}
		
		public uint? Num { get { return _num; } }
		public string Code { get { return _code; } }
		public string Name { get { return _name; } }
		public decimal? Quantity { get { return _quantity; } }
		public decimal? Price { get { return _price; } }
		public decimal? Amount { get { return _amount; } }

		/// <summary>
		/// Expects columns in the order number, code, name, quantity, price, amount; extra columns
		/// are ignored. The numeric fields take ParseHelper's nullable result instead of the row
		/// being dropped.
		/// </summary>
		public static CheckItem Create( Row row )
		{
			if( row.Cols.Count < 6 ) return null;
			return new CheckItem()
			{
				_num = ParseHelper.GetUInt( row.Cols[ 0 ].Content ),
				_code = row.Cols[ 1 ].Content,
				_name = row.Cols[ 2 ].Content,
				_quantity = ParseHelper.GetDecimal( row.Cols[ 3 ].Content ),
				_price = ParseHelper.GetDecimal( row.Cols[ 4 ].Content ),
				_amount = ParseHelper.GetDecimal( row.Cols[ 5 ].Content ),
			};
		}
	}
	
	public class DiscountItem
	{
		private string _discName = string.Empty;
		private decimal? _discAmount = null;
		private string _discCard = string.Empty;

		public string DiscName { get { return _discName; } }
		public decimal? DiscAmount { get { return _discAmount; } }
		public string DiscCard { get { return _discCard; } }

		private DiscountItem()
		{
		}

		/// <summary>
		/// Column order is name, amount, card; fewer than three columns gives null.
		/// </summary>
		public static DiscountItem Create( Row row )
		{
			if( row.Cols.Count < 3 ) return null;
			return new DiscountItem()
			{
				_discName = row.Cols[ 0 ].Content,
				_discAmount = ParseHelper.GetDecimal( row.Cols[ 1 ].Content ),
				_discCard = row.Cols[ 2 ].Content
			};
		}
	}

	public class PayItem
	{
		private string _payCurrency = string.Empty;
		private decimal? _payAmount = null;
		private decimal? _payDiscount = null;
		private decimal? _payAmountBase = null;
		private string _payComment = string.Empty;

		public string PayCurrency { get { return _payCurrency; } }
		public decimal? PayAmount { get { return _payAmount; } }
		public decimal? PayDiscount { get { return _payDiscount; } }
		public decimal? PayAmountBase { get { return _payAmountBase; } }
		public string PayComment { get { return _payComment; } }

		private PayItem()
		{

		}

		/// <summary>
		/// Column order is currency, amount, discount, base amount, comment; fewer than five
		/// columns gives null.
		/// </summary>
		public static PayItem Create( Row row )
		{
			if( row.Cols.Count < 5 ) return null;
			return new PayItem()
			{
				_payCurrency = row.Cols[ 0 ].Content,
				_payAmount = ParseHelper.GetDecimal( row.Cols[ 1 ].Content ),
				_payDiscount = ParseHelper.GetDecimal( row.Cols[ 2 ].Content ),
				_payAmountBase = ParseHelper.GetDecimal( row.Cols[ 3 ].Content ),
				_payComment = row.Cols[ 4 ].Content,
			};
		}
	}

	public class Check: IXMLTransformable
	{
		private string _num = string.Empty;
		private DateTime? _closeTime = null;
		private decimal? _amount = null;
		private string _station = string.Empty;
		private string _cashier = string.Empty;
		private string _waiter = string.Empty;
		private string	_deletedBy = string.Empty;
		private string	_reason = string.Empty;
		private string _orderNum = string.Empty;

		private IList<CheckItem> _items = new List<CheckItem>();
		private IList<DiscountItem> _discItems = new List<DiscountItem>();
		private IList<PayItem> _payItems = new List<PayItem>();
		
		private Check()
		{
		}

		/// <summary>
		/// The lists are handed out directly, so a caller's changes alter this check, and Load
		/// clears them.
		/// </summary>
		public IList<CheckItem> Items { get { return _items; } }
		public IList<DiscountItem> DiscItems { get { return _discItems; } }
		public IList<PayItem> PayItems { get { return _payItems; } }
		
		public string Num { get { return _num; } } // Номер чека
		public DateTime? CloseTime { get { return _closeTime; } } // Время закрытия
		public decimal? Amount { get { return _amount; } } // Сумма
		public string Station { get { return _station; } } // Станция
		public string Cashier { get { return _cashier; } } // Кассир
		public string Waiter { get { return _waiter; } } // Официант
		public string DeletedBy { get { return _deletedBy; } } // Кем удалён
		public string Reason { get { return _reason; } } // Причина
		public string OrderNum { get { return _orderNum; } } // Номер заказа

		/// <summary>
		/// Создание чека по строке отчета
		/// </summary>
		/// <param name="checkInfo"></param>
		public static Check Create( Row checkInfo )
		{
			// Fewer than nine columns gives no check. Column order is number, close time, amount,
			// station, cashier, waiter, deleted by, reason, order number.
			if( checkInfo.Cols.Count < 9 ) return null;

			var result = new Check();
			// The number is trimmed, so a number made only of spaces counts as empty and the row
			// is rejected below.
			result._num = checkInfo.Cols[ 0 ].Content.Trim();
			
			// Чек не может существовать без номера
			if( string.IsNullOrEmpty( result.Num ) ) return null;
			
			DateTime closeTime;
			// DateTime.TryParse uses the current culture. Text it cannot read leaves CloseTime
			// null instead of rejecting the check.
			if( DateTime.TryParse( checkInfo.Cols[1].Content, out closeTime ) )
			{
				result._closeTime = closeTime;
			}

			result._amount = ParseHelper.GetDecimal( checkInfo.Cols[ 2 ].Content );
			result._station = checkInfo.Cols[ 3 ].Content;
			result._cashier = checkInfo.Cols[ 4 ].Content;
			result._waiter = checkInfo.Cols[ 5 ].Content;
			result._deletedBy = checkInfo.Cols[ 6 ].Content;
			result._reason = checkInfo.Cols[ 7 ].Content;
			result._orderNum = checkInfo.Cols[ 8 ].Content;
			
			return result;
		}

		/// <summary>
		/// Загрузка подробной информации по чеку
		/// </summary>
		/// <param name="data">Отчет с детальной информацией по чеку</param>
		public void Load( ReportData data )
		{
			// Clearing first makes Load repeatable: calling it twice with the same report gives
			// the same lists, not doubled ones.
			_items.Clear();
			_discItems.Clear();
			_payItems.Clear();

			// Only the first child report with each tag is read; later ones with the same tag are
			// ignored. A missing tag leaves that list empty.
			var dishes = data.GetChildsByTagName<ReportData>( "dishes" );
			if( dishes.Count > 0 )
			{
				foreach( var row in dishes[ 0 ].Body.Rows )
				{
					if( row.Cols.Count < 6 ) continue;
					var item = CheckItem.Create( row );
					if( item == null ) continue;

					_items.Add( item );
				}
			}

			var discs = data.GetChildsByTagName<ReportData>( "discs" );
			if( discs.Count > 0 )
			{
				foreach( var row in discs[ 0 ].Body.Rows )
				{
					var item = DiscountItem.Create( row );
					if( item == null ) continue;

					_discItems.Add( item );
				}
			}

			var pays = data.GetChildsByTagName<ReportData>( "pays" );
			if ( pays.Count > 0 )
			{
				foreach( var row in pays[ 0 ].Body.Rows )
				{
					var item = PayItem.Create( row );
					if( item == null ) continue;

					_payItems.Add( item );
				}
			}
		}

		/// <summary>
		/// The element is built in its own XmlDocument, so a caller must import it, as ChecksSource
		/// does, before adding it to another document.
		/// </summary>
		public XmlElement TransformToXML()
		{
			var doc = new XmlDocument();
			var root = doc.CreateElement( "Check" );

			var attrNum = doc.CreateAttribute( "num" );
			attrNum.Value = this.Num;
			root.SetAttributeNode( attrNum );
			
			return root;
		}
	}
}
