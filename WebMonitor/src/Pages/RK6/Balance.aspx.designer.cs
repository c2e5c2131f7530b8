namespace WebMonitor.Pages.RK6
{
	public partial class Balance
	{
		protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

		protected global::System.Web.UI.HtmlControls.HtmlForm BalanceForm;

		protected global::System.Web.UI.WebControls.Label TitleLabel;

		protected global::System.Web.UI.WebControls.PlaceHolder PlaceHolder;
	}
}
