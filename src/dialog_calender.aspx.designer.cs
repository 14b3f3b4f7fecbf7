namespace JobSeekerMatching
{
    public partial class dialog_calender
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Calendar Calendar1;

        protected global::System.Web.UI.WebControls.TextBox txtSelectDate;

        protected global::System.Web.UI.WebControls.Button Button1;
    }
}
