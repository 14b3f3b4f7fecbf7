/*
 * Empty bundle registration hook; the collection passed in is left unchanged by the call.
 */
using System.Web.Optimization;

namespace JobSeekerMatching
{
    public class BundleConfig
    {
        // どのページもスクリプト・スタイルのバンドルを使わないため、登録するものはない
        public static void RegisterBundles(BundleCollection bundles)
        {
        }
    }
}
