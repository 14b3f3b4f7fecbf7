/*
 * Empty OpenAuth registration hook; calling it registers no external sign-in providers.
 */
namespace JobSeekerMatching
{
    public class AuthConfig
    {
        // ログインは Login.aspx の会社ID・パスワードだけで行い、外部サービスでのサインインは使わないため、登録するものはない
        public static void RegisterOpenAuth()
        {
        }
    }
}
