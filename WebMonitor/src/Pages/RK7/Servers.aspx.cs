/*
 * Returns the server list from servers.xml in Source.DataFolder as XML text through
 * ResponseWrapper. When the root has more than one child node, an extra server element named Общий
 * is appended. Any failure is logged and answered with an error message instead.
 */
using System;
using System.IO;
using System.Xml;
using log4net;
using XMLInterface;

namespace WebMonitor.Pages.RK7
{
	public class Servers : System.Web.UI.Page
	{
		private static readonly ILog _log = LogManager.GetLogger( typeof( Servers ) );
		protected void Page_Load( object sender, EventArgs e )
		{
			using ( var responseWrapper = new ResponseWrapper( Response ) )
			{
				try
				{
					var doc = new XmlDocument();
					doc.Load( Path.Combine( Source.DataFolder, "servers.xml" ) );

					var root = doc.DocumentElement;
					if( root.ChildNodes.Count > 1 )
					{
						var elem = doc.CreateElement( "server" );
						var attr = doc.CreateAttribute( "name" );
						attr.Value = "Общий";
						elem.SetAttributeNode( attr );

						root.AppendChild( elem );
					}
					
					responseWrapper.Response = doc.InnerXml;
				}
				catch ( Exception ex )
				{
					_log.Error( ex );
					responseWrapper.Error( "Ошибка при загрузке списка серверов" );
				}
			}
		}
	}
}
