namespace WebMonitor.Pages.RK6
{
    public partial class CashDate
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm CashDateForm;

        protected global::System.Web.UI.WebControls.Label TitleLabel;

        protected global::System.Web.UI.WebControls.PlaceHolder PlaceHolder;
    }
}
