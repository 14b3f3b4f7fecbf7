using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace JobSeekerMatching
{
    public partial class dialog_calender : System.Web.UI.Page
    {
        /// <summary>
        /// The text box is reset on every request, including postbacks, before the script that
        /// reads it is attached.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            this.txtSelectDate.Text = "";
            //戻り値を受け取るコントロールにクライアントスクリプトを追加
            CloseAndSetResultOpner();

        }

        //Select
        protected void Calendar1_SelectionChanged(object sender, EventArgs e)
        {
            string sdate;

            // SelectedDate is a DateTime, so its string is never empty and this branch does not
            // run.
            if (this.Calendar1.SelectedDate.ToString() == "")
            {
                sdate = "";
            }
            else
            {
                sdate = this.Calendar1.SelectedDate.ToString();
                // Keeps the first ten characters, which is the date part only for formats like
                // 2024/01/05 followed by a time; other culture formats would cut differently.
                sdate = sdate.Substring(0, 10);
            }

            this.txtSelectDate.Text = sdate;

        }

        //子画面から親画面へ値を返して閉じる
        protected void CloseAndSetResultOpner()
        {
            System.Text.StringBuilder sbScript = new System.Text.StringBuilder();
            sbScript.Clear();
            sbScript = null;
            sbScript = new System.Text.StringBuilder();

            // 戻り値を受け取るコントロールのIDを設定
            sbScript.Append("window.returnValue = " + this.txtSelectDate.ClientID + ".value;");
            sbScript.Append("window.close();");

            // Webカレンダー コントロールにスクリプトを登録
            Calendar1.Attributes["onclick"] = sbScript.ToString();
        }
    }
}
