namespace WebMonitor.Pages.RK6
{
    public partial class BalanceSystem
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm BalanceSystemForm;

        protected global::System.Web.UI.WebControls.Label TitleLabel;

        protected global::System.Web.UI.WebControls.PlaceHolder PlaceHolder;
    }
}
