/*
 * Builds one money report from the query chosen by the MoneyReportType passed as Update's first
 * argument. The reply is a nested Balance table: each top-level row is a group, each row inside it
 * is a payment block with a header title, item rows and a footer total, and the outermost footer
 * holds the grand total. For ByCurrencyTypes the result is a flat report of all blocks, and for
 * the other types it is grouped. The last report built is kept in _report, and MoneyReport returns
 * its clone taken under locker.
 */
#region Using directives

using System.Collections.Generic;
using System.Xml;
using Common.Tools;

using XMLInterface.Models;

#endregion

namespace XMLInterface.Sources
{
    public class MoneyReportSource : RK7DataSource
	{
        private BaseMoneyReport _report;
		
		public MoneyReportSource(IRK7Data data)
			: base(data)
		{
		}
		
        private PayInfo CreatePayInfo(string payType)
        {
            return new PayInfo { PayType = payType };
        }

        private PayItem CreatePayItem(string payName, decimal? sum, decimal? sumBase)
        {
            // An item whose base sum is missing or unparseable is rejected while Sum may stay
            // null, so a block's Total is null when its footer has no base sum.
            if (!sumBase.HasValue) return null;
            return new PayItem { PayName = payName, Sum = sum, SumBase = sumBase.Value };
        }

        private BaseMoneyReport CreateReport(MoneyReportType type, List<MoneyGroup> groups, List<PayInfo> infos, PayItem total)
        {
            // Both report kinds share the same PayInfo objects, because each block is added both
            // to infos and to its group's items.
            if (type == MoneyReportType.ByCurrencyTypes) return new MoneyDetailReport { Items = infos, Total = total };
            return new MoneyDetailReportByGroup { Total = total, Groups = groups };
        }

		#region RK7DataSource
		protected override void Update(params object[] list)
		{
            // With no argument, or with a type that maps to no query, the method returns and the
            // previous report stays.
            if (list.Length == 0) return;

            MoneyReportType type = (MoneyReportType)list[0];

            QryResult qr = null;
            if (type == MoneyReportType.ByCurrencyTypes) qr = _data.MoneyByCurrencyType();
            else if (type == MoneyReportType.ByCashiers) qr = _data.MoneyByCashier();
            else if (type == MoneyReportType.ByStations) qr = _data.MoneyByStation();
            else if (type == MoneyReportType.ByOrdersCategories) qr = _data.MoneyByOrderCategory();

            if (qr == null) return;

            XmlDocument doc = qr.XmlDoc;

            
            XmlNodeList nodes = doc.SelectNodes("//RK7QueryResult/LayoutResult/Balance/rbrow");
            List<MoneyGroup> groups = new List<MoneyGroup>();
            List<PayInfo> infos = new List<PayInfo>();
            string groupName = "";
            if (nodes != null && nodes.Count > 0)
            {
                foreach (XmlNode nodeGroup in nodes)
                {
                    List<PayInfo> items = new List<PayInfo>();
                    // The group name is taken from the first rbcol of the top-level row.
                    groupName = XmlHelper.XmlTextElement(nodeGroup.SelectNodes("./rbcol"), 0);
                    XmlNodeList nodeInfos = nodeGroup.SelectNodes("./Balance/rbrow");
                    foreach (XmlNode nodeInfo in nodeInfos)
                    {
                        PayInfo payInfo = CreatePayInfo(XmlHelper.XmlTextElement(nodeInfo.SelectNodes("./Balance/rhrow/rhcol"), 0));
                        XmlNodeList nodeItems = nodeInfo.SelectNodes("./Balance/rbrow");
                        foreach (XmlNode nodeItem in nodeItems)
                        {
                            XmlNodeList itemCols = nodeItem.SelectNodes("./rbcol");
                            // Item columns are read by position: name at index 0, sum at 1 and
                            // base sum at 2.
                            PayItem payItem = CreatePayItem(XmlHelper.XmlTextElement(itemCols, 0),
                                ParseHelper.GetDecimal(XmlHelper.XmlTextElement(itemCols, 1)),
                                ParseHelper.GetDecimal(XmlHelper.XmlTextElement(itemCols, 2)));
                            if (payItem != null) payInfo.Items.Add(payItem);
                        }
                        XmlNodeList totalCols = nodeInfo.SelectNodes("./Balance/rfrow/rfcol");
                        payInfo.Total = CreatePayItem(XmlHelper.XmlTextElement(totalCols, 0),
                            ParseHelper.GetDecimal(XmlHelper.XmlTextElement(totalCols, 1)),
                            ParseHelper.GetDecimal(XmlHelper.XmlTextElement(totalCols, 2)));
                        items.Add(payInfo);
                        infos.Add(payInfo);
                    }
                    groups.Add(new MoneyGroup { GroupName = groupName, Items = items });
                }
            }

            // The grand total takes its name from footer column 0 and its base sum from column 2;
            // its Sum is always null.
            nodes = doc.SelectNodes("//RK7QueryResult/LayoutResult/Balance/rfrow/rfcol");
            PayItem total = CreatePayItem(XmlHelper.XmlTextElement(nodes, 0), null,
                ParseHelper.GetDecimal(XmlHelper.XmlTextElement(nodes, 2)));

            _report = CreateReport(type, groups, infos, total);

		}
		#endregion

        public BaseMoneyReport MoneyReport
        {
            get
            {
                lock (locker)
                {
                    return ObjectCopier.Clone<BaseMoneyReport>(_report);
                }
            }
        }
	}
}
