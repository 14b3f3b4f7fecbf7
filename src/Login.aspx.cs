/*
 * Code-behind for the login page. A first load abandons the session, shows the timeout notice when
 * the query has mode=timeout, and sets the shared log's file path. The button handler checks the
 * two text boxes and asks cLogin to verify the credentials. On success it stores CompanyID and
 * CompanyName in the session and moves to MatchingList.aspx; every failure shows an alert through
 * MsgBox and goes to the log through ErrorProc.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Configuration;

namespace JobSeekerMatching
{
    public partial class Login : System.Web.UI.Page
    {
        private string ErrorMessage;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // ログインページの初回表示時の処理
                Session.Abandon();

                if (Request.QueryString["mode"] == "timeout")
                {
                    lblTimeOut.Visible = true;
                    lblTimeOut.Text = "一定時間が経過したためログアウトされました。再度ログインし直してください。";
                }
                else
                {
                    lblTimeOut.Visible = false;
                }
                //セッション除去後に再取得
                Session["CompanyID"] = "";

                ErrorMessage = "";

                //Log書く先指定
                CommonLogFile.FilePath = ConfigurationManager.AppSettings["LogFilePath"];

            }

        }

        protected void btnLogin_Click(object sender, EventArgs e)
        {
            string sCompanyName = "";
            string sCompanyID = "";

            // ログインボタン押下時の処理
            if (this.txtLoginID.Text.Equals("") && this.txtPassword.Text.Equals(""))
            {
                // Both fields being empty is tested first, so the user gets one combined message
                // instead of only the ID warning.
                MsgBox("ログインIDとパスワードが未入力です。");
                return;
            }
            else if (this.txtLoginID.Text.Equals(""))
            {
                MsgBox("ログインIDが未入力です。");
                return;
            }
            else if (this.txtPassword.Text.Equals(""))
            {
                MsgBox("パスワードが未入力です。");
                return;
            }
            else
            {
                // On failure checkLogin has already shown and logged the reason, so the handler
                // just stops here.
                if (!checkLogin(this.txtLoginID.Text, this.txtPassword.Text, ref sCompanyID, ref sCompanyName))
                {
                    return;
                }
            }

            //セッション領域に社ごとのクライアントID,会社番号を保持する。
            Session["CompanyID"] = sCompanyID;
            Session["CompanyName"] = sCompanyName;

            // 画面遷移
            Response.Redirect("MatchingList.aspx");
        }

        /// <summary>
        /// Returns true only when cLogin.Login() gives a code other than -1, 1 or 2. Only then are
        /// the ref outputs filled; on false the caller's empty strings stay unchanged.
        /// </summary>
        private bool checkLogin( string sLoginID,
            string sPassword,
            ref string sCompanyID,
            ref string sCompanyName)
        {
            cLogin clsLogin = null;

            try
            {
                clsLogin = new cLogin();

                clsLogin.Password = sPassword;
                clsLogin.UserID = sLoginID;

                int rtn;

                rtn = clsLogin.Login();

                // -1 is shown as a processing error, 1 as a wrong ID and 2 as a wrong password; in
                // each case the log gets cLogin's own ErrorMessage.
                if (rtn == -1)
                {
                    ErrorProc("ログイン中にエラーが発生しました。(301)", clsLogin.ErrorMessage,true);
                    return false;
                }
                else if (rtn == 1)
                {
                    ErrorProc("IDが間違っています。", clsLogin.ErrorMessage, true);
                    return false;
                }
                else if (rtn == 2)
                {
                    ErrorProc("パスワードが違います。", clsLogin.ErrorMessage, true);
                    return false;
                }

                sCompanyName = clsLogin.CompanyName;
                sCompanyID = clsLogin.CompanyID;


                return true;
                
            }
            catch (System.Exception ex)
            {
            
                ErrorMessage = "checkLogin()" + Environment.NewLine;
                ErrorMessage = ErrorMessage + "Exception ERROR" + Environment.NewLine;
                ErrorMessage = ErrorMessage + "Exception ErrorMessage>>>" + Environment.NewLine + ex.ToString();
                ErrorProc("ログイン中にエラーが発生しました。(302)", ErrorMessage, true);
                return false;
            }
            finally
            {
                // Dispose runs whether Login() succeeded, failed or threw.
                if (clsLogin != null)
                {
                    clsLogin.Dispose();
                    clsLogin = null;
                }
            }
        }

        /// <summary>
        /// The log is written even when bDisp is false; only the alert depends on that flag.
        /// </summary>
        private void ErrorProc(string DispMessage, string LogMessage,bool bDisp)
        {
            if (bDisp)
                MsgBox(DispMessage);
            //LogWriteするのはMessage
            CommonLogFile.WriteLog(LogMessage);
        }

        /// <summary>
        /// The script is registered under the fixed key "error". ASP.NET keeps only the first block
        /// registered for a given type and key, so at most one alert appears per request.
        /// </summary>
        private void MsgBox(string msg)
        {

            #region メッセージボックスの表示を実行
            // スクリプト文の生成
            string script = "<script language=javascript>";
            script = script + "alert('" + msg + "');";
            script = script + "</script>";

            // ページへの埋め込み
            this.ClientScript.RegisterClientScriptBlock(this.GetType(), "error", script);

            #endregion
        }
    }
}
