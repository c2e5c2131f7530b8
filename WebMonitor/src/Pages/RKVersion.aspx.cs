/*
 * Reports the configured platform name as a Version element inside a ResponseWrapper envelope,
 * then logs that element.
 */
using System;
using System.Xml;
using WebMonitor.Properties;

namespace WebMonitor.Pages
{
    public class RKVersion : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            log4net.ILog log = log4net.LogManager.GetLogger(typeof(RKVersion));
            using (ResponseWrapper wrapper = new ResponseWrapper(Response))
            {
                string platform = Settings.Default.Platform;
                // Any other setting value adds no element and sets no result, so the flushed
                // envelope keeps an empty Result attribute.
                if (platform == "RK6" || platform == "RK7")
                {
                    XmlDocument doc = new XmlDocument();
                    XmlElement versionElement = doc.CreateElement("Version");
                    versionElement.InnerText = platform;
                    wrapper.BuildResponse(new XmlElement[] { versionElement });
                    log.Debug(versionElement.OuterXml);
                }
            }
        }
    }
}
