using System.Xml;

using XMLInterface.Models;
using Common.Tools;

namespace XMLInterface.Sources
{
    /// <summary>
    /// Reads the shift date and cash date from the server's system info answer.
    /// </summary>
    public class SystemInfoSource : RK7DataSource
    {
        SystemInfo _info;

        public SystemInfoSource(IRK7Data data)
            : base(data)
        {
        }

        /// <summary>
        /// A date that is missing or fails to parse keeps its default value.
        /// </summary>
        protected override void Update(params object[] list)
        {
            XmlDocument doc = _data.SystemInfo().XmlDoc;

            _info = new SystemInfo();
            XmlNode node = doc.SelectSingleNode("//RK7QueryResult/SystemInfo");

            var shiftDate = ParseHelper.GetDateTime(XmlHelper.XmlAttribute(node, "ShiftDate"));
            if (shiftDate.HasValue)
                _info.ShiftDate = shiftDate.Value;

            var cashDate = ParseHelper.GetDateTime(XmlHelper.XmlAttribute(node, "CashDate"));
            if (cashDate.HasValue)
                _info.CashDate = cashDate.Value;
        }

        /// <summary>
        /// Системная информация: дата смены и кассовая дата.
        /// </summary>
        public SystemInfo SystemInfo
        {
            get
            {
                lock (locker)
                {
                    return ObjectCopier.Clone(_info);
                }
            }
        }
    }
}
