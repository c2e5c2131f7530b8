namespace WebMonitor.Pages.RK6
{
    public partial class ServicePrint
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm ServicePrintForm;

        protected global::System.Web.UI.WebControls.Label TitleLabel;

        protected global::System.Web.UI.WebControls.PlaceHolder PlaceHolder;
    }
}
