/*
 * Holds one hall plan: its name, its id, an image path and the tables placed on it. Create builds
 * the plan from a plan column and a list of table columns, and LoadTables can later replace the
 * tables alone. TransformToXML writes the plan with one child element per table.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System;
using System.IO;
using Common.Tools;
using log4net;
using WebMonitor.Tools;

namespace WebMonitor.Models
{
	public class HallPlan: IXMLTransformable
	{
		private string _name = string.Empty;
		private string _id = string.Empty;
		private string _imageFile = string.Empty;
		private string _imageFilePhys = string.Empty;
		private string _imageBase64 = string.Empty;
		private List<HallTable> _hallTables = new List<HallTable>();

		private HallPlan()
		{
		}

		public static HallPlan Create( Col plan, List<Col> tables, string imageFolder )
		{
			// An empty image folder or a null table list yields no plan at all, not a plan without
			// tables.
			if( String.IsNullOrEmpty( imageFolder ) ) return null;
			if( tables == null ) return null;

			var result = new HallPlan()
			{
				_name = plan.Content,
				_id = plan.Attribute( "shifr" ),
				_imageFile = Utils.ResolveVirtual( Path.Combine( imageFolder, string.Format( "{0}.jpg", plan.Attribute( "shifr" ) ) ), AppDomain.CurrentDomain.BaseDirectory ),
				_imageFilePhys = Path.Combine( imageFolder, string.Format( "{0}.jpg", plan.Attribute( "shifr" ) ) )
			};
			
			result.LoadTables( tables );

			return result;
		}

		public void LoadTables( List<Col> tables )
		{
			// A null list leaves the current tables untouched; any other list replaces them.
			if( tables == null ) return;
			
			_hallTables.Clear();
			foreach( var table in tables )
			{
				var propArray = table.Attribute( "stl" ).Split( ';' );
				var width = string.Empty;

				foreach( var prop in propArray )
				{
					// Width comes from the first semicolon-separated entry of stl that contains
					// WIDTH. For example, "LEFT:5px;WIDTH: 80px" gives "80" once WIDTH: and px are
					// removed and the text is trimmed. The match is case-sensitive, and no match
					// leaves width empty.
					if( prop.Contains( "WIDTH" ) )
					{
						width = prop.Replace( "WIDTH:", "" ).Replace( "px", "" ).Trim();
						break;
					}
				}

				var hallTable = HallTable.Create( table.Attribute( "Name" ), table.Attribute( "Left" ), table.Attribute( "Top" ), width );
				if( hallTable != null ) _hallTables.Add( hallTable );
			}
		}

		public string Name { get { return _name; } }
		public string Id { get { return _id; } }
		public List<HallTable> HallTables { get { return _hallTables; } }

		public XmlElement TransformToXML()
		{
			var doc = new XmlDocument();
			var root = doc.CreateElement( "HallPlan" );

			var attrName = doc.CreateAttribute( "name" );
			attrName.Value = this.Name;

			var attrId = doc.CreateAttribute( "id" );
			attrId.Value = this.Id;

			var attrImage = doc.CreateAttribute( "image" );
			attrImage.Value = this._imageFile;

			root.SetAttributeNode( attrName );
			root.SetAttributeNode( attrId );
			root.SetAttributeNode( attrImage );

			foreach( var table in _hallTables )
			{
				// Each table builds its element in a separate XmlDocument, so it is deep-imported
				// here; appending it directly would be refused.
				var tableXML = doc.ImportNode( table.TransformToXML(), true );
				root.AppendChild( tableXML );
			}

			return root;
		}
	}
}
