/*
 * Models order lines and their modifiers, parsed from report rows by column position.
 * OrderItem.Create reads a line from six or more columns. Modifier.Create reads a modifier from a
 * row of the same width and attaches it to its parent line, so the parent must be created first.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Tools;
using log4net;

namespace WebMonitor.Models
{
	public class OrderItem
	{
		private uint? _num = null;
		private string _code = string.Empty;
		private string _name = string.Empty;
		private decimal? _quantity = null;
		private decimal? _price = null;
		private decimal? _amount = null;
		private IList<Modifier> _modifiers = new List<Modifier>();

		private OrderItem()
		{
		}

		public uint? Num { get { return _num; } }
		public string Code { get { return _code; } }
		public string Name { get { return _name; } }
		public decimal? Quantity { get { return _quantity; } }
		public decimal? Price { get { return _price; } }
		public decimal? Amount { get { return _amount; } }
		public IList<Modifier> Modifiers { get { return _modifiers; } }

		public static OrderItem Create( Row row )
		{
			// Same column order as a check line: number, code, name, quantity, price, amount.
			if( row.Cols.Count < 6 ) return null;
			var result = new OrderItem()
			{
				_num = ParseHelper.GetUInt( row.Cols[ 0 ].Content ),
				_code = row.Cols[ 1 ].Content,
				_name = row.Cols[ 2 ].Content,
				_quantity = ParseHelper.GetDecimal( row.Cols[ 3 ].Content ),
				_price = ParseHelper.GetDecimal( row.Cols[ 4 ].Content ),
				_amount = ParseHelper.GetDecimal( row.Cols[ 5 ].Content ),
			};

			return result;
		}

		public void AddModifier( Modifier modifier )
		{
			_modifiers.Add( modifier );
		}
	}

	public class Modifier
	{
		private uint? _num = null;
		private string _name = string.Empty;

		private Modifier()
		{
		}
		
		public uint? Num { get { return _num; } }
		public string Name { get { return _name; } }

		public static Modifier Create( Row row, OrderItem parent )
		{
			// A null parent or a short row gives null, and nothing is attached. Otherwise only the
			// number and name columns are read. AddModifier runs before the return, so the
			// modifier stays on the parent even if the result is discarded.
			if( row.Cols.Count < 6 || parent == null ) return null;
			var result = new Modifier();
			result._num = ParseHelper.GetUInt( row.Cols[ 0 ].Content );
			result._name = row.Cols[ 2 ].Content;
			parent.AddModifier( result );

			return result;
		}
	}
}
