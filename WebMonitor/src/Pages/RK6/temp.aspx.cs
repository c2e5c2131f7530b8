/*
 * Returns raw XML for one hall plan. After refreshing the requested plan and the waiter list, it
 * writes a Response element holding the waiters, followed by the plan when one is found.
 */
using System;

namespace WebMonitor.Pages.RK6
{
    public partial class TablesOrders : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            int? planIdx = Common.Tools.ParseHelper.GetInt(Request.Params["planIdx"]);
            // Without a parsable planIdx nothing is written, so the response body stays empty.
            if (!planIdx.HasValue)
                return;

            Source.HallPlans().Refresh(planIdx);
            Source.Waiters().Refresh();
            
            Models.HallPlan plan = Source.HallPlans().Plan(planIdx.Value);
            System.Xml.XmlDocument xDoc = new System.Xml.XmlDocument();
            System.Xml.XmlElement root = xDoc.CreateElement("Response");
            root.AppendChild(xDoc.ImportNode(Source.Waiters().TransformToXML(), true));
            if (plan != null)
            {
                root.AppendChild(xDoc.ImportNode(plan.TransformToXML(), true));
            }

            Response.CacheControl = "no-cache";
            Response.ContentType = "text/xml";
            // This is written directly rather than through ResponseWrapper, so this Response
            // element has no Result or Detail attributes.
            Response.Write(root.OuterXml); 
        }
    }
}
