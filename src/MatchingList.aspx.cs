/*
 * Runs a job-matching diagnosis page. The job seeker is given either as an ID, which is looked up
 * together with the session's company ID, or as one type picked from a drop-down. The company's
 * needs come from eight rows of six radio buttons. ChkInputIdType decides which input path
 * applies. Matching gathers the seeker's types and hands them to MatchingType, which turns the
 * eight answers into company types through cJudgeType, then scores them with cMatching. Each stage
 * reports failure by returning false after it has written its own message to lblError or the log,
 * so callers only stop and leave the result panel hidden.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace JobSeekerMatching
{
    public partial class MatchingList : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the text that the catch blocks build for the log. Each catch overwrites it and
        /// then passes it to ErrorProc as the detailed log entry.
        /// </summary>
        public string ErrorMessage;

        /// <summary>
        /// Return codes of ChkInputIdType. A positive code names the input path that Matching
        /// follows (1 means look up by ID, 2 means use the selected type). A negative code means
        /// the input was rejected and an error is already on screen.
        /// </summary>
        long CHK_ID = 1;
        long CHK_TYPE = 2;
        long ERROR_DUPLICATE = -1;
        long ERROR_NOINP = -2;
        /// <summary>
        /// This is only the starting value of the return code. Each branch of ChkInputIdType
        /// replaces it.
        /// </summary>
        long ERROR_CATCH = -10;

        #region イベント
        /// ----------------------------------------------------------------
        /// <summary>
        ///     Page_Load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks></remarks>
        /// ----------------------------------------------------------------
        protected void Page_Load(object sender, EventArgs e)
        {
            // The type list is filled only on the first request. Postbacks rely on the drop-down
            // keeping its items, and re-filling it would also reset the user's selection.
            if (!IsPostBack)
            {
                // Both panels start hidden, so nothing shows until a diagnosis succeeds or an
                // error is reported.
                divReslut.Visible = false;
                dispError.Visible = false;

                // On failure, ErrorProc has already shown and logged the error. Nothing else runs
                // after this point either way.
                if (ComboListSet() == false) return;
            }
        }

        /// ----------------------------------------------------------------
        /// <summary>
        ///     タイプコンボボックス設定
        /// </summary>
        /// <returns>True:正常 False:異常</returns>
        /// <remarks></remarks>
        /// ----------------------------------------------------------------
        private bool ComboListSet()
        {
            // Fills drpTypeList from cTypeData. A blank item goes first, at index 0, and
            // ChkInputIdType treats index 0 or below as "no type chosen". Each later item shows
            // TypeName[n] and carries TypeNo[n] as its value. Matching parses that value back to
            // an int.
            ListItem itemcol = null;
            cTypeData typeData = null;

            try
            {
                typeData = new cTypeData();
                drpTypeList.Items.Clear();
                // The blank entry must stay at index 0, because the checks in ChkInputIdType
                // compare SelectedIndex against 0 and 1.
                drpTypeList.Items.Add("");
                for (int n = 0; n <= typeData.Count - 1; n++)
                {
                    itemcol = new ListItem();
                    itemcol.Text = typeData.lstType.TypeName[n];
                    itemcol.Value = typeData.lstType.TypeNo[n].ToString();
                    drpTypeList.Items.Add(itemcol);
                }

                return true;
            }
            catch (Exception ex)
            {
                ErrorMessage = "ComboListSet TypeData" + System.Environment.NewLine;
                ErrorMessage = ErrorMessage + "Exception ERROR" + System.Environment.NewLine;
                ErrorMessage = ErrorMessage + "Exception ErrorMessage>>>" + System.Environment.NewLine + ex.ToString();
                ErrorProc("タイプコンボボックス設定時にエラーが発生しました。", ErrorMessage, true);
                return false;
            }
            finally
            {
                if (itemcol != null)
                {
                    itemcol = null;
                }

                // typeData is disposed whether or not the list was filled.
                if (typeData != null)
                {
                    typeData.Dispose();
                    typeData = null;
                }
            }
        }

        /// ----------------------------------------------------------------
        /// <summary>
        ///     診断ボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks></remarks>
        /// ----------------------------------------------------------------
        protected void btnJudge_Click(object sender, EventArgs e)
        {
            long chkinp;

            // Both panels are hidden first, so a result or error from an earlier click does not
            // stay visible if this click fails.
            dispError.Visible = false;
            divReslut.Visible = false;

            chkinp = ChkInputIdType();
            // A negative code means ChkInputIdType has already put its message on screen.
            if (chkinp < 0) return;

            // On failure the callees have already reported the error. The result panel is made
            // visible only on success.
            if (Matching(chkinp) == false)
            {
            }
            else
            {
                divReslut.Visible = true;
            }
        }

        /// ----------------------------------------------------------------
        /// <summary>
        ///     診断チェック
        /// </summary>
        /// <returns>1:IDで判定 2:タイプで判定 負:入力エラー</returns>
        /// <remarks></remarks>
        /// ----------------------------------------------------------------
        private long ChkInputIdType()
        {
            // Exactly one of the two inputs must be given. Examples: ID "123" with index 0 gives
            // 1. An empty ID with index 2 gives 2. ID "123" with index 2 gives -1. An empty ID
            // with index 0 gives -2. Because index 0 is the blank item and -1 means nothing is
            // selected, "<= 0" covers both as "no type".
            long iJudgeType = ERROR_CATCH;

            if (txtJobSeekerID.Text != "" && drpTypeList.SelectedIndex <= 0)
            {
                iJudgeType = CHK_ID;
            }
            else if (txtJobSeekerID.Text == "" && drpTypeList.SelectedIndex >= 1)
            {
                iJudgeType = CHK_TYPE;
            }
            else if (txtJobSeekerID.Text != "" && drpTypeList.SelectedIndex >= 1)
            {
                lblError.Text = "IDとタイプが設定されています。診断する方のみ設定してください。";
                dispError.Visible = true;
                divReslut.Visible = false;
                iJudgeType = ERROR_DUPLICATE;
            }
            else if (txtJobSeekerID.Text == "" && drpTypeList.SelectedIndex <= 0)
            {
                lblError.Text = "IDかタイプを設定してください。";
                dispError.Visible = true;
                divReslut.Visible = false;
                iJudgeType = ERROR_NOINP;
            }

            return iJudgeType;
        }

        #endregion

        #region 診断

        /// ----------------------------------------------------------------
        /// <summary>
        ///     診断処理
        /// </summary>
        /// <returns>True:正常 False:異常</returns>
        /// <remarks></remarks>
        /// ----------------------------------------------------------------
        private bool Matching(long InpChk)
        {
            // Builds the list of seeker types from the chosen input, runs MatchingType, and then
            // writes the rating and comments to the labels. In the ID path,
            // Session["CompanyID"].ToString() throws if the session has no company ID. That
            // exception is caught below.
            List<int> vSeekerType = new List<int>();
            List<string> Comment = null;

            try
            {
                //
                // 求職者タイプ取得
                //
                if (InpChk == CHK_ID)
                {
                    if (getJobSeekerType(txtJobSeekerID.Text, Session["CompanyID"].ToString(), ref vSeekerType) == false)
                    {
                        return false;
                    }
                }
                else
                {
                    // In the type path the list always holds a single entry, the int parsed from
                    // the selected item's value.
                    vSeekerType.Add(int.Parse(drpTypeList.SelectedValue.ToString()));
                }

                //
                // マッチング処理
                //
                string sMatching = "";
                Comment = new List<string>();
                if (MatchingType(vSeekerType, ref sMatching, ref Comment) == false)
                {
                    return false;
                }

                lblHyouka.Text = sMatching;
                lblComment.Text = "";
                // Each comment is preceded by the "</br>" text. For example, the comments "x" and
                // "y" produce "</br>x</br>y".
                for (int i = 0; i <= Comment.Count - 1; i++)
                {
                    lblComment.Text = lblComment.Text + "</br>" + Comment[i];
                }
            }
            catch (Exception ex)
            {
                ErrorMessage = "Matching" + System.Environment.NewLine;
                ErrorMessage = ErrorMessage + "Exception ERROR" + System.Environment.NewLine;
                ErrorMessage = ErrorMessage + "Exception ErrorMessage>>>" + System.Environment.NewLine + ex.ToString();
                // This path passes false, so the error is logged but ErrorProc does not put a
                // message on screen.
                ErrorProc("マッチング処理中にエラーが発生しました。", ErrorMessage,false);
                return false;
            }
            finally
            {
                if (vSeekerType != null)
                {
                    vSeekerType = null;
                }
                if (Comment != null)
                {
                    Comment = null;
                }
            }

            return true;
        }

        /// ----------------------------------------------------------------
        /// <summary>
        ///     求職者タイプ取得
        /// </summary>
        /// <param name="sJobSeekerID">求職者ID</param>
        /// <param name="sCompanyId">会社ID</param>
        /// <param name="lstType">求職者タイプ</param>
        /// <returns>True:正常 False:異常</returns>
        /// <remarks></remarks>
        /// ----------------------------------------------------------------
        private bool getJobSeekerType(string sJobSeekerID, string sCompanyId, ref List<int> lstType)
        {
            // Fills lstType with the types that cJobSeekerType finds for the given seeker ID and
            // company ID. The list is cleared first, so a failed lookup leaves it empty.
            cJobSeekerType seekerType = null;

            try
            {
                lstType.Clear();
                seekerType = new cJobSeekerType();
                seekerType.TesterID = sJobSeekerID;
                seekerType.CompanyId = sCompanyId;
                int iRetc = seekerType.getJobSeekerType();
                // A return of -2 is reported as a lookup error and -1 as an unregistered ID. Both
                // are shown through MsgBox without being logged. Any other value is taken as
                // success, and the first Count entries of seekerType.lstType are copied.
                if (iRetc == -2)
                {
                    MsgBox("求職者ID取得時にエラーが発生しました。(200)");
                    return false;
                }
                else if (iRetc == -1)
                {
                    MsgBox("入力された求職者IDが登録されていません。");
                    return false;
                }
                for (int n = 0; n <= seekerType.Count - 1; n++)
                {
                    lstType.Add(seekerType.lstType[n]);
                }
                return true;
            }
            catch (Exception ex)
            {
                ErrorMessage = "getJobSeekerType()" + System.Environment.NewLine;
                ErrorMessage = ErrorMessage + "Exception ERROR" + System.Environment.NewLine;
                ErrorMessage = ErrorMessage + "Exception ErrorMessage>>>" + System.Environment.NewLine + ex.ToString();
                ErrorProc("診断時にエラーが発生しました。(201)", ErrorMessage, true);
                return false;
            }
            finally
            {
                // The lookup object is disposed on every exit path, including the early returns.
                if (seekerType != null)
                {
                    seekerType.Dispose();
                    seekerType = null;
                }
            }
        }

        /// ----------------------------------------------------------------
        /// <summary>
        ///     マッチング処理(タイプ)
        /// </summary>
        /// <param name="seekerType">求職者タイプ</param>
        /// <param name="sHyouka">評価割合</param>
        /// <returns>True:正常 False:異常</returns>
        /// <remarks></remarks>
        /// ----------------------------------------------------------------
        private bool MatchingType(List<int> seekerType,ref string sHyouka, ref List<string> Comment)
        {
            // Turns the company's eight needs answers into judged company types, then matches them
            // against the seeker's types. The match results fill ListBox1–3 and the output
            // parameters. The codes in the messages tell the stages apart: (100) is type judging,
            // (101) is matching, and (102) is an exception.
            cMatchingData matchingData = null;
            cMatching matching = null;
            cJudgeType judge = null;

            try
            {
                //
                // 診断対象タイプ取得
                //
                matchingData = new cMatchingData();
                matching = new cMatching();
                judge = new cJudgeType();
                int iResult;
                // Rows are read in order 1 to 8, so listNeedsAction holds row n's answer (1–6) at
                // index n-1. One unanswered row aborts the diagnosis before any judging is done.
                for (int i = 1; i <= 8; i++)
                {
                    iResult = CheckInput(i);
                    if (iResult == -1)
                    {
                        lblError.Text = "求人会社のニーズが設定されていない箇所があります。";
                        divReslut.Visible = false;
                        dispError.Visible = true;                       
                        return false;
                    }
                    judge.listNeedsAction.Add(iResult);
                }
                // cJudgeType takes its type and nature lists from the same cMatchingData instance
                // that is later handed to cMatching.
                judge.lstType = matchingData.lstType;
                judge.lstNature = matchingData.lstNature;
                judge.listNatureP = matchingData.lstNatureP;

                if (judge.JudgeType() == false)
                {
                    ErrorProc("診断時にエラーが発生しました。(100)", judge.ErrorMessage,true);
                    return false;
                }

                //
                // マッチング処理
                //
                matching.clsMatchingData = matchingData;
                // The judged company types and priorities from JudgeType become cMatching's
                // company-side input. The seeker types are appended to listTypeJobSeeker.
                matching.listTypeCompany = judge.listJudgeType;
                matching.listTypePriority = judge.listJudgePriority;
                for (int i = 0; i <= seekerType.Count - 1; i++)
                {
                    matching.listTypeJobSeeker.Add(seekerType[i]);
                }


                if (matching.Matching() == false)
                {
                    ErrorProc("診断時にエラーが発生しました。(101)", matching.ErrorMessage,true);
                    return false;
                }

                // The three list boxes are cleared before they are filled, so results from an
                // earlier click do not pile up.
                ListBox1.Items.Clear();
                ListBox2.Items.Clear();
                ListBox3.Items.Clear();


                for (int i = 0; i <= matching.listTypeCompany.Count - 1; i++)
                {
                    ListBox1.Items.Add(matching.listTypeCompany[i].ToString());
                }

                for (int i = 0; i <= matching.lstMatchType.JudgeMatching.Count - 1; i++)
                {
                    ListBox2.Items.Add(matching.lstMatchType.JudgeMatching[i].ToString());
                }
                for (int i = 0; i <= matching.lstComment.Count - 1; i++)
                {
                    ListBox3.Items.Add(matching.lstComment[i].ToString());
                }

                for (int i = 0; i <= matching.lstComment.Count - 1; i++)
                {
                    Comment.Add(matching.lstComment[i].ToString());
                }
                // The rating text is the first JudgeMatching entry in upper case followed by "評価".
                // For example, "a" becomes "A評価". If the list were empty, the indexer would throw
                // and the catch would report (102).
                sHyouka = matching.lstMatchType.JudgeMatching[0].ToString().ToUpper() + "評価";
                return true;
            }
            catch (Exception ex)
            {
                ErrorMessage = "MatchingType()" + System.Environment.NewLine;
                ErrorMessage = ErrorMessage + "Exception ERROR" + System.Environment.NewLine;
                ErrorMessage = ErrorMessage + "Exception ErrorMessage>>>" + System.Environment.NewLine + ex.ToString();
                ErrorProc("診断時にエラーが発生しました。(102)", ErrorMessage,true);
                return false;
            }
            finally
            {
                // All three helpers are disposed on every exit path, including the early return
                // for an unanswered row.
                if (matchingData != null)
                {
                    matchingData.Dispose();
                    matchingData = null;
                }
                if (matching != null)
                {
                    matching.Dispose();
                    matching = null;
                }
                if (judge != null)
                {
                    judge.Dispose();
                    judge = null;
                }
            }
        }

        /// ----------------------------------------------------------------
        /// <summary>
        ///     ニーズチェック
        /// </summary>
        /// <param name="row">行番号</param>
        /// <returns>-1:未入力 0以上:入力値</returns>
        /// <remarks></remarks>
        /// ----------------------------------------------------------------
        private int CheckInput(int row)
        {
            // Sends each row number from 1 to 8 to that row's radio-button check. Any other row
            // number gives -1, which MatchingType treats as an unanswered row.
            switch (row)
            {
                case 1:
                    return CheckInputR1();
                case 2:
                    return CheckInputR2();
                case 3:
                    return CheckInputR3();
                case 4:
                    return CheckInputR4();
                case 5:
                    return CheckInputR5();
                case 6:
                    return CheckInputR6();
                case 7:
                    return CheckInputR7();
                case 8:
                    return CheckInputR8();
            }

            return -1;
        }

        private int CheckInputR1()
        {
            // Columns are tested from 1 to 6, and the first checked button gives the value. If no
            // button is checked the result is -1. Rows 2 to 8 below follow the same scheme with
            // their own buttons.
            if (rbtn_row1_Col1.Checked) return 1;
            if (rbtn_row1_Col2.Checked) return 2;
            if (rbtn_row1_Col3.Checked) return 3;
            if (rbtn_row1_Col4.Checked) return 4;
            if (rbtn_row1_Col5.Checked) return 5;
            if (rbtn_row1_Col6.Checked) return 6;
            return -1;
        }

        private int CheckInputR2()
        {
            if (rbtn_row2_Col1.Checked) return 1;
            if (rbtn_row2_Col2.Checked) return 2;
            if (rbtn_row2_Col3.Checked) return 3;
            if (rbtn_row2_Col4.Checked) return 4;
            if (rbtn_row2_Col5.Checked) return 5;
            if (rbtn_row2_Col6.Checked) return 6;
            return -1;
        }

        private int CheckInputR3()
        {
            if (rbtn_row3_Col1.Checked) return 1;
            if (rbtn_row3_Col2.Checked) return 2;
            if (rbtn_row3_Col3.Checked) return 3;
            if (rbtn_row3_Col4.Checked) return 4;
            if (rbtn_row3_Col5.Checked) return 5;
            if (rbtn_row3_Col6.Checked) return 6;
            return -1;
        }

        private int CheckInputR4()
        {
            if (rbtn_row4_Col1.Checked) return 1;
            if (rbtn_row4_Col2.Checked) return 2;
            if (rbtn_row4_Col3.Checked) return 3;
            if (rbtn_row4_Col4.Checked) return 4;
            if (rbtn_row4_Col5.Checked) return 5;
            if (rbtn_row4_Col6.Checked) return 6;
            return -1;
        }

        private int CheckInputR5()
        {
            if (rbtn_row5_Col1.Checked) return 1;
            if (rbtn_row5_Col2.Checked) return 2;
            if (rbtn_row5_Col3.Checked) return 3;
            if (rbtn_row5_Col4.Checked) return 4;
            if (rbtn_row5_Col5.Checked) return 5;
            if (rbtn_row5_Col6.Checked) return 6;
            return -1;
        }

        private int CheckInputR6()
        {
            if (rbtn_row6_Col1.Checked) return 1;
            if (rbtn_row6_Col2.Checked) return 2;
            if (rbtn_row6_Col3.Checked) return 3;
            if (rbtn_row6_Col4.Checked) return 4;
            if (rbtn_row6_Col5.Checked) return 5;
            if (rbtn_row6_Col6.Checked) return 6;
            return -1;
        }

        private int CheckInputR7()
        {
            if (rbtn_row7_Col1.Checked) return 1;
            if (rbtn_row7_Col2.Checked) return 2;
            if (rbtn_row7_Col3.Checked) return 3;
            if (rbtn_row7_Col4.Checked) return 4;
            if (rbtn_row7_Col5.Checked) return 5;
            if (rbtn_row7_Col6.Checked) return 6;
            return -1;
        }

        private int CheckInputR8()
        {
            if (rbtn_row8_Col1.Checked) return 1;
            if (rbtn_row8_Col2.Checked) return 2;
            if (rbtn_row8_Col3.Checked) return 3;
            if (rbtn_row8_Col4.Checked) return 4;
            if (rbtn_row8_Col5.Checked) return 5;
            if (rbtn_row8_Col6.Checked) return 6;
            return -1;
        }

        #endregion

        #region エラー処理

        /// ----------------------------------------------------------------
        /// <summary>
        ///     エラー処理
        /// </summary>
        /// <param name="DispMessage">表示メッセージ</param>
        /// <param name="LogMessage">ログ出力メッセージ</param>
        /// <param name="bDisp">True:表示する False:表示しない</param>
        /// <remarks></remarks>
        /// ----------------------------------------------------------------
        private void ErrorProc(string DispMessage, string LogMessage, bool bDisp)
        {
            // The on-screen message is optional, but both the display text and the detailed log
            // text are always written to CommonLogFile, in that order.
            if (bDisp) MsgBox(DispMessage);

            CommonLogFile.WriteLog(DispMessage);
            CommonLogFile.WriteLog(LogMessage);
        }

        /// ----------------------------------------------------------------
        /// <summary>
        ///     エラー処理
        /// </summary>
        /// <param name="msg">表示メッセージ</param>
        /// <remarks></remarks>
        /// ----------------------------------------------------------------
        private void MsgBox(string msg)
        {
            // Shows a message to the user without logging it. The result panel is hidden, so the
            // error never appears next to a result.
            lblError.Text = msg;
            dispError.Visible = true;
            divReslut.Visible = false;
        }

        private void WriteLog(string LogMessage)
        {
        }
        #endregion

    }
}
