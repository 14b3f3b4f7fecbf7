// Stand-in for the Microsoft.AspNet.Web.Optimization package, which is not served here.
// Only what Global.Application_Start and BundleConfig use: BundleTable.Bundles and BundleCollection.
namespace System.Web.Optimization
{
    /// <summary>
    /// バンドルの登録先 (このサイトではどのページもバンドルを使わないため、空の入れ物)
    /// </summary>
    public class BundleCollection
    {
    }

    /// <summary>
    /// アプリケーション全体のバンドル一覧
    /// </summary>
    public static class BundleTable
    {
        private static readonly BundleCollection _Bundles = new BundleCollection();

        public static BundleCollection Bundles
        {
            get { return _Bundles; }
        }
    }
}
