/*
 * Answers a plain-text status number that depends on the configured platform. For RK6 it is the
 * value returned by GetServerVersion97. For RK7 it is 1 after the session's system info source
 * refreshes, -1 when no session is stored, and 0 if that work throws. Any other platform setting
 * leaves 0.
 */
using System;
using WebMonitor.Properties;
using XMLInterface.Sources;


namespace WebMonitor.Pages
{
    public partial class Version : System.Web.UI.Page
    {
        static log4net.ILog _log = log4net.LogManager.GetLogger(typeof(Version));


        protected void Page_Load(object sender, EventArgs e)
        {
            _log.Debug(Request.RawUrl);
            int result = 0;
            if (Settings.Default.Platform == "RK6")
            {
                result = RK6Data.Instance().GetServerVersion97();
                _log.Debug(string.Format("GetServerVersion97 result: {0}", result));
                
            }
            else if (WebMonitor.Properties.Settings.Default.Platform == "RK7")
            {
                try
                {
                    var rk7Session = (XMLInterface.RK7Session)Session["rk7Session"];
                    if (rk7Session == null)
                    {
                        _log.Error("Не найдена RK-сессия");
                        result = -1;
                    }
                    else
                    {
                        var sysInfoSrc = rk7Session.SystemInfoSrc();
                        sysInfoSrc.Refresh();
                        result = 1;
                    }
                }
                catch (Exception error)
                {
                    _log.Error(error);
                }

            }    
            Response.CacheControl = "no-cache";
            Response.ContentType = "text";
            // Writes the number's text form, for example "-1", with the content type set to text.
            Response.Write(result);

        }
    }
}
