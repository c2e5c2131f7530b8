/*
 * Loads hall plans through RK6Data. With no arguments, Update rebuilds every plan, its table
 * layout and its image file; with an index, it reloads only that plan's tables. A folder under the
 * application base directory holds the images and is emptied before each full rebuild. Plans, Plan
 * and TransformToXML read the list under the base class's locker.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Xml;
using log4net;
using WebMonitor.Models;
using XMLInterface;
using Common.Tools;

namespace WebMonitor
{
	public class HallPlansSource: BaseDataSource, IXMLTransformable
	{
		private ILog _log = LogManager.GetLogger(typeof(HallPlansSource));
		private IList<HallPlan> _plans = new List<HallPlan>();

		private HallPlansSource()
			: base()
		{
		}

		/// <summary>
		/// Путь к папке с изображениями
		/// </summary>
		private static string HallPlansFolder
		{
			// Creates the folder on any access where it is absent, so callers can write into the
			// returned path without checking.
			get
			{
				string result = Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "HallPlans/" );
				if ( !Directory.Exists( result ) )
				{
					Directory.CreateDirectory( result );
				}

				return result;
			}
		}

		/// <summary>
		/// Очистка папки с схемами зала
		/// </summary>
		private void clearPlanImages()
		{
			var files = Directory.GetFiles( HallPlansFolder );
			foreach( var file in files )
			{
				if( File.Exists( file ) )
				{
					File.Delete( file );
				}
			}
		}

		protected override void Update( params object[] list )
		{
			ReportData data;
			var rowsString = string.Empty;
			var idx = 0;

			// Full rebuild: plans and images are cleared before the fetch. A failed fetch or an
			// unparsable answer therefore leaves the source with no plans rather than the old
			// ones.
			if( list.Length == 0 )
			{
				_plans.Clear();
				clearPlanImages();

				var res = RK6Data.Instance().GetHallPlans( string.Empty, out rowsString );
				if( !res ) return;

				var plans = ReportData.Create( rowsString );
				if( plans == null ) return;

				idx = 0;
				foreach( var plan in plans.Cols )
				{
					RK6Data.Instance().GetHallTables( idx, out rowsString );
					data = ReportData.Create( rowsString );

					var imageFile = string.Empty;
					RK6Data.Instance().GetHallPlan( idx, HallPlansFolder, out imageFile );

					// Unparsable tables give no table list, and so no plan.
					var hallPlan = HallPlan.Create( plan, data == null ? null : data.Cols, HallPlansFolder );

					if( hallPlan != null )
					{
						_plans.Add( hallPlan );
					}
					// The index sent to the till is the plan's position in the column list.
					idx ++;
				}
			}
			else
			{
				try
				{
					// Index refresh: the call ends with nothing changed if Convert.ToInt32 cannot
					// turn the first argument into an int, or if the result lies outside
					// 0..Count-1. For example, with 3 plans, 3 is rejected and 2 reloads the last
					// plan.
					idx = Convert.ToInt32( list[ 0 ] );
				}
				catch ( System.Exception )
				{
					return;
				}

				if ( ( idx < 0 ) || ( idx >= _plans.Count ) ) return;

				var plan = _plans[ idx ];
				rowsString = string.Empty;
				RK6Data.Instance().GetHallTables( idx, out rowsString );
				data = ReportData.Create( rowsString );
				if( data == null ) return;

				plan.LoadTables( data.Cols );
			}
		}

		public IList<HallPlan> Plans
		{
			get
			{
				lock( locker )
				{
					return new List<HallPlan>( _plans );
				}
			}
		}

		public HallPlan Plan( int idx )
		{
			if( idx < 0 ) return null;

			lock( locker )
			{
				// The upper bound is checked inside the lock, and the shared plan instance is
				// returned, not a copy.
				if( idx >= _plans.Count ) return null;
				return _plans[ idx ];
			}
		}

		public XmlElement TransformToXML()
		{
			var doc = new XmlDocument();
			var root = doc.CreateElement( "HallPlans" );
			lock( locker )
			{
				foreach( var plan in _plans )
				{
					var planXML = doc.ImportNode( plan.TransformToXML(), true );
					root.AppendChild( planXML );
				}
			}
			return root;
		}
	}
}
