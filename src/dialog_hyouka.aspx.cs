/*
 * Fills the rating label and the two comment labels from a fixed rating code held in a local
 * variable. Codes 1 to 3 give an A rating with different second comments. Codes 4 and 5 give a B
 * rating and describe the kind of candidate the company is looking for. With iHyouka set to 1, the
 * page shows the A rating with the comment about creative work.
 */
using System;

using System.Web.UI;
using System.Web.UI.WebControls;


namespace JobSeekerMatching
{
    public partial class dialog_hyouka : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            long iHyouka = 1;

            if (iHyouka == 1)
            {
                lblHyouka.Text = "　Ａ評価";
                lblComment1.Text = "　求人側が求めるタイプと求職者のタイプが多くの面で一致しています。";
                lblComment2.Text = "　この組み合わせの就業は感性を活かして創造する仕事の分野 において、活躍が期待されます。";
            }
            else if (iHyouka == 2)
            {
                lblHyouka.Text = "　Ａ評価";
                lblComment1.Text = "　求人側が求めるタイプと求職者のタイプが多くの面で一致しています。";
                lblComment2.Text = "　この組み合わせの就業は自分の考えを形にしていく仕事の分野 において、活躍が期待されます。";
            }
            else if (iHyouka == 3)
            {
                lblHyouka.Text = "　Ａ評価";
                lblComment1.Text = "　求人側が求めるタイプと求職者のタイプが多くの面で一致しています。";
                lblComment2.Text = "　この組み合わせの就業は組織のマネジネントや、人を活躍させる仕事の分野 において、活躍が期待されます。";
            }
            else if (iHyouka == 4)
            {
                lblHyouka.Text = "　Ｂ評価";
                lblComment1.Text = "　求人側は、積極的で意欲の高いタイプを求めており、複数のポイントで求職者のタイプと一致しています。";
                lblComment2.Text = "　この組み合わせの就業は感性を活かして創造する仕事の分野 において、活躍が期待されます。";
            }
            else if (iHyouka == 5)
            {
                lblHyouka.Text = "　Ｂ評価";
                lblComment1.Text = "　求人側は、社交的で臨機応変なタイプを求めており、複数のポイントで求職者のタイプと一致しています。";
                lblComment2.Text = "　この組み合わせの就業は感性を活かして創造する仕事の分野 において、活躍が期待されます。";
            }
        }
    }
}
