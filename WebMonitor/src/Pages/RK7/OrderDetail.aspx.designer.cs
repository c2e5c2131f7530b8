namespace WebMonitor.Pages.RK7
{
    public partial class OrderDetail
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm OrderDetailForm;

        protected global::System.Web.UI.WebControls.Label TitleLabel;

        protected global::System.Web.UI.WebControls.PlaceHolder PlaceHolder;
    }
}
