/*
 * Handles application-level events. Startup registers bundles and OpenAuth, and Session_Start
 * sends a new session that opens on any page other than Login.aspx to the login page with
 * mode=timeout.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;

namespace JobSeekerMatching
{
    public class Global : System.Web.HttpApplication
    {
        void Application_Start(object sender, EventArgs e)
        {
            // アプリケーションのスタートアップで実行するコードです
            BundleConfig.RegisterBundles(System.Web.Optimization.BundleTable.Bundles);
            AuthConfig.RegisterOpenAuth();
        }

        void Application_End(object sender, EventArgs e)
        {
            //  アプリケーションのシャットダウンで実行するコードです
        }

        void Application_Error(object sender, EventArgs e)
        {
            // ハンドルされていないエラーが発生したときに実行するコードです

        }

        void Session_Start(object sender, EventArgs e)
        {
            // The match is case-sensitive. Exempting the login page keeps the redirect from
            // looping.
            if (Request.RawUrl.IndexOf("Login.aspx") < 0)
            {
                if (Session["CompanyID"] == null)
                {
                    Response.Redirect("Login.aspx?mode=timeout");
                }
            }

        }
    }
}
