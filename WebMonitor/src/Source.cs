/*
 * Gives the site one accessor per data source, each returning Singleton<T>.Instance for its type,
 * so that callers reach the source's report through it instead of constructing the source. The two
 * report sources shown have private constructors, so their accessors here are the way in. It also
 * gives the path of the Data folder under the application base directory.
 */
using System;
using System.IO;
using Common.Tools;

namespace WebMonitor
{
    /// <summary>
    /// Единственные экземпляры источников данных RK6 и папка данных сайта.
    /// </summary>
    public static class Source
    {
        /// <summary>
        /// The site's Data folder: monclnts.xml, servers.xml.
        /// </summary>
        public static string DataFolder
        {
            // The path is computed on every read and depends only on the base directory.
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data"); }
        }

        public static ChecksSource Checks()
        {
            return Singleton<ChecksSource>.Instance;
        }

        public static HallPlansSource HallPlans()
        {
            return Singleton<HallPlansSource>.Instance;
        }

        public static MonitorClientsSource MonitorClients()
        {
            return Singleton<MonitorClientsSource>.Instance;
        }

        public static PersonalSource Personal()
        {
            return Singleton<PersonalSource>.Instance;
        }

        public static WaitersSource Waiters()
        {
            return Singleton<WaitersSource>.Instance;
        }

        public static Sources.SumOrdersReportSource SumOrdersReportSrc()
        {
            return Singleton<Sources.SumOrdersReportSource>.Instance;
        }

        public static Sources.SumWaitersReportSource SumWaitersReportSrc()
        {
            return Singleton<Sources.SumWaitersReportSource>.Instance;
        }
    }
}
