namespace JobSeekerMatching
{
    public partial class dialog_hyouka
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label lblHyouka;
        protected global::System.Web.UI.WebControls.Label lblComment1;
        protected global::System.Web.UI.WebControls.Label lblComment2;
    }
}
