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
        /// The text box is reset on every request, including postbacks; the script that reads it
        /// is registered only once a day has been chosen.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            this.txtSelectDate.Text = "";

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
                sdate = this.Calendar1.SelectedDate.ToString("yyyy/MM/dd", System.Globalization.CultureInfo.InvariantCulture);
                // The fixed yyyy/MM/dd format is ten characters whatever the server's culture.
                sdate = sdate.Substring(0, 10);
            }

            this.txtSelectDate.Text = sdate;
            //戻り値を受け取るコントロールにクライアントスクリプトを追加
            CloseAndSetResultOpner();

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

            // 選択した日付が入ったページの読み込み時に動くようにスクリプトを登録
            ClientScript.RegisterStartupScript(this.GetType(), "CloseAndSetResultOpner", sbScript.ToString(), true);
        }
    }
}
