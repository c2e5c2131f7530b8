/*
 * Fetches the check list through RK6Data, parses it with ReportData.Create and keeps one Check for
 * each row that Check.Create accepts. The list is then handed out as copies or as a Checks XML
 * element. ChecksList and TransformToXML read the list under the base class's locker.
 */
using System.Collections.Generic;
using System.Web;
using System.Xml;
using WebMonitor.Models;
using XMLInterface;
using Common.Tools;

namespace WebMonitor
{
	public class ChecksSource: BaseDataSource, IXMLTransformable
	{
		private ReportData _data;
		private IList<Check> _checksList = new List<Check>();

		private ChecksSource()
			: base()
		{

		}

		protected override void Update( params object[] list )
		{
			var rowsString = string.Empty;
			RK6Data.Instance().GetCheckList( out rowsString );

			_data = ReportData.Create( rowsString );
			// A report that cannot be parsed returns before the clear, so the previous checks stay
			// in place. A parsed report with no body empties the list instead.
			if( _data == null ) return;
			
			_checksList.Clear();
			if( _data.Body == null ) return;

			var rows = _data.Body.Rows;
			foreach( var row in rows )
			{
				var check = Check.Create( row );
				if( check == null ) continue;
				
				_checksList.Add( check );
			}
		}

		public IList<Check> ChecksList
		{
			get
			{
				lock( locker )
				{
					// Callers get a new list, so later refreshes do not change what they hold. The
					// Check objects inside it are shared.
					return new List<Check>( _checksList );
				}
			}
		}

		public XmlElement TransformToXML()
		{
			var doc = new XmlDocument();
			var root = doc.CreateElement( "Checks" );
			// The lock keeps Update from refilling the list while it is read.
			lock( locker )
			{
				foreach( var check in _checksList )
				{
					var checkXML = doc.ImportNode( check.TransformToXML(), true );
					root.AppendChild( checkXML );
				}
			}
			return root;
		}
	}
}
