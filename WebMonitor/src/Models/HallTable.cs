/*
 * Holds one table's name and its left, top and width values, parsed from text as unsigned
 * integers, and writes them as attributes of a HallTable element.
 */
using System.Xml;
using Common.Tools;

namespace WebMonitor.Models
{
	public class HallTable: IXMLTransformable
	{
		private string _name = string.Empty;
		private uint _left;
		private uint _top;
		private uint _width;

		private HallTable()
		{
		}

		public static HallTable Create( string name, string left, string top, string width )
		{
			var iLeft = ParseHelper.GetUInt( left );
			var iTop = ParseHelper.GetUInt( top );
			var iWidth = ParseHelper.GetUInt( width );

			// Left and top are required: if ParseHelper.GetUInt gives no value for either, no
			// table is made. A width with no value falls back to 50, so a table is still created
			// when only the width text cannot be read.
			if( !iLeft.HasValue || !iTop.HasValue ) return null;
			
			if( !iWidth.HasValue ) iWidth = 50;

			var result = new HallTable()
			{
				_name = name,
				_top = iTop.Value,
				_left = iLeft.Value,
				_width = iWidth.Value
			};

			return result;
		}

		public string Name { get { return _name; } }
		public uint Left { get { return _left; } }
		public uint Top { get { return _top; } }
		public uint Width { get { return _width; } }

		public XmlElement TransformToXML()
		{
			var doc = new XmlDocument();
			var root = doc.CreateElement( "HallTable" );

			var attrName = doc.CreateAttribute( "name" );
			attrName.Value = Name;

			var attrLeft = doc.CreateAttribute( "left" );
			attrLeft.Value = Left.ToString();

			var attrTop = doc.CreateAttribute( "top" );
			attrTop.Value = Top.ToString();

			var attrWidth = doc.CreateAttribute( "width" );
			attrWidth.Value = Width.ToString();

			root.SetAttributeNode( attrName );
			root.SetAttributeNode( attrLeft );
			root.SetAttributeNode( attrTop );
			root.SetAttributeNode( attrWidth );

			return root;
		}
	}
}
