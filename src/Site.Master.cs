/*
 * Protects every page that uses this master against cross-site request forgery. On each request
 * Page_Init reuses the token from the anti-XSRF cookie, or issues a new one, and binds the page's
 * view state to it. On a first load, the PreLoad handler stores the token and user name in view
 * state. On a postback it checks both values against the current ones and throws if either
 * differs.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace JobSeekerMatching
{
    public partial class SiteMaster : MasterPage
    {
        private const string AntiXsrfTokenKey = "__AntiXsrfToken";
        private const string AntiXsrfUserNameKey = "__AntiXsrfUserName";
        private string _antiXsrfTokenValue;

        protected void Page_Init(object sender, EventArgs e)
        {
            // Anti-XSRF トークンを使用して XSRF の脆弱性から保護します。
            var requestCookie = this.Request.Cookies[AntiXsrfTokenKey];
            Guid requestCookieGuidValue;
            // A cookie is reused only if its value parses as a GUID. Otherwise a new token is
            // issued.
            if (requestCookie != null && Guid.TryParse(requestCookie.Value, out requestCookieGuidValue))
            {
                // Anti-XSRF のトークン クッキーを使用する
                _antiXsrfTokenValue = requestCookie.Value;
                this.Page.ViewStateUserKey = _antiXsrfTokenValue;
            }
            else
            {
                // 新しいトークンを生成し、応答クッキーに保存します
                _antiXsrfTokenValue = Guid.NewGuid().ToString("N");
                this.Page.ViewStateUserKey = _antiXsrfTokenValue;

                var responseCookie = new HttpCookie(AntiXsrfTokenKey)
                {
                    HttpOnly = true,
                    Value = _antiXsrfTokenValue
                };
                // The cookie is marked Secure only when forms authentication requires SSL and the
                // current request is itself secure.
                if (System.Web.Security.FormsAuthentication.RequireSSL && Request.IsSecureConnection)
                {
                    responseCookie.Secure = true;
                }
                this.Response.Cookies.Set(responseCookie);
            }

            // The check is attached to PreLoad, which runs after Page_Init has set
            // _antiXsrfTokenValue.
            this.Page.PreLoad += master_Page_PreLoad;
        }

        protected void master_Page_PreLoad(object sender, EventArgs e)
        {
            if (!this.IsPostBack)
            {
                // GET リクエストの間に新しいセキュリティ トークンをビュー ステートに保存する。
                this.ViewState[AntiXsrfTokenKey] = this.Page.ViewStateUserKey;
                this.ViewState[AntiXsrfUserNameKey] = this.Context.User.Identity.Name ?? String.Empty;
            }
            else
            {
                // POST の間、トークンの信頼性を検証する。
                if ((string)this.ViewState[AntiXsrfTokenKey] != _antiXsrfTokenValue
                 || (string)this.ViewState[AntiXsrfUserNameKey] != (this.Context.User.Identity.Name ?? String.Empty))
                {
                    throw new InvalidOperationException("Validation of Anti-XSRF token failed.");
                }
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {

        }

    }

}
