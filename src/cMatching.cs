/*
 * Runs one compatibility evaluation between company-side and job-seeker-side type numbers and
 * turns the result into display comments. Matching runs four steps in fixed order: build two
 * one-column DataTables, copy listTypeCompany and listTypeJobSeeker into them, send both as
 * table-valued parameters to the Judge_Evaluation stored procedure, then pick comment texts from
 * the master data for each returned row. Results land in lstMatchType as index-aligned lists and
 * the chosen texts in lstComment. clsMatchingData must be assigned before Matching, and each step
 * reports failure by returning false with ErrorMessage filled.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Web;

namespace JobSeekerMatching
{
    /// <summary>
    /// CLS名称:
    ///   cMatching
    /// 
    /// 概要:
    ///   マッチングする為の処理を記載する
    /// 
    /// 制限事項:
    ///   なし
    /// 
    /// 特記事項:
    ///   なし
    ///
    /// </summary> 
    public class cMatching
    {
        #region 変数定義
        //Disposeメソッドが呼び出し済みであるか状態を保持する変数
        private bool _disposed = false;
        private DataTable tblToStoredTypeC;
        private DataTable tblToStoredTypeP;
        #endregion

        #region 属性定義
        /// <summary>
        /// Input job-seeker type numbers; each becomes one TypeP row. Must be non-null when
        /// Matching runs, so Matching cannot follow Dispose, which sets it to null.
        /// </summary>
        public List<int> listTypeJobSeeker { get; set; }
        /// <summary>
        /// Input company type numbers; each becomes one TypeC row, under the same non-null rule.
        /// </summary>
        public List<int> listTypeCompany { get; set; }
        public List<int> listTypePriority { get; set; }
        /// <summary>
        /// Filled by SelectEvaluation: JudgeMatching, CJudgeType, PJudgeType and the Pr1 (NatureT)
        /// and Pr2 (NatureY) lookups are appended together, so index i in each list describes the
        /// same returned row.
        /// </summary>
        public cMATCHING_TYPE lstMatchType { get; set; }
        /// <summary>
        /// Master data supplying lstType for nature lookups and lstComment for comment text. It is
        /// not created here, so the caller must assign it before Matching; otherwise the first
        /// lookup throws and SelectEvaluation returns false.
        /// </summary>
        public cMatchingData clsMatchingData { get; set; }
        /// <summary>
        /// Output texts, with "&lt;BR&gt;" entries between rank A comments. Matching does not empty
        /// it, so Clear is needed between runs, because SetComment's B, C and D branches add only
        /// while it is empty.
        /// </summary>
        public List<string> lstComment { get; set; }
        /// <summary>
        /// Empty after construction and Clear; set by whichever step fails, with exception text or
        /// the stored procedure's return values.
        /// </summary>
        public string ErrorMessage { get; set; }
        #endregion

        /// <summary>
        /// 概要: コンストラクター
        /// </summary>
        public cMatching()
        {
            // An exception while creating the lists is recorded in ErrorMessage instead of thrown,
            // so callers check ErrorMessage after construction.
            try
            {
                ErrorMessage = "";
                listTypeCompany = new List<int>();
                listTypeJobSeeker = new List<int>();
                lstMatchType = new cMATCHING_TYPE();
                lstComment = new List<string>();
                listTypePriority = new List<int>();
            }
            catch (Exception e)
            {
                ErrorMessage = "cMatching New " + Environment.NewLine;
                ErrorMessage = ErrorMessage + "Exception ERROR" + Environment.NewLine;
                ErrorMessage = ErrorMessage + "Exception ErrorMessage>>>" + Environment.NewLine + e.ToString();
            }
        }

        /// <summary>
        /// 概要:オブジェクトの開放（利用したリソースの開放）。
        /// </summary>
        public void Dispose()
        {
            // Releases the lists first, then tells the GC no finalization is needed for this
            // instance.
            Dispose(true);
            GC.SuppressFinalize(this);//明示的に呼び出しされている
        }

        /// <summary>
        /// 概要:内部利用されるオブジェクトを開放。
        /// </summary>
        /// <param name="disposing">
        /// trueの場合、明示的に呼び出されている
        /// falseの場合、ファイナライザによって暗黙に呼び出されている
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            //2重にDisposeメソッドを呼び出さないようにする
            if (_disposed == false)
            {
                //明示的に呼び出された場合のみ実行する
                if (disposing == true)
                {
                    // Each list is emptied and then dropped. Afterwards Clear skips the null
                    // lists, while Matching fails in SetToStoredTypeDataTable and returns false
                    // with ErrorMessage set.
                    if (listTypeCompany != null)
                    {
                        listTypeCompany.Clear();
                        listTypeCompany = null;
                    }
                    if (listTypeJobSeeker != null)
                    {
                        listTypeJobSeeker.Clear();
                        listTypeJobSeeker = null;
                    }
                    if (lstMatchType != null)
                    {
                        // lstMatchType is the only member released through its own Dispose;
                        // clsMatchingData and the two DataTables are not touched here.
                        lstMatchType.Dispose();
                        lstMatchType = null;
                    }
                    if (lstComment != null)
                    {
                        lstComment.Clear();
                        lstComment = null;
                    }
                    if (listTypePriority != null)
                    {
                        listTypePriority.Clear();
                        listTypePriority = null;
                    }
                }
            }
            // Set outside the check, so a second call, or a call with disposing false, only marks
            // the object disposed.
            _disposed = true;
        }

        /// <summary>
        /// 概要:リストをクリアする。
        /// </summary>
        public void Clear()
        {
            // Resets inputs and outputs so the same instance can run Matching again;
            // clsMatchingData and the DataTables stay, the tables being rebuilt by the next
            // Matching anyway.
            ErrorMessage = "";
            if (listTypeCompany != null)
                listTypeCompany.Clear();

            if (listTypeJobSeeker != null)
                listTypeJobSeeker.Clear();

            if (lstComment != null)
                lstComment.Clear();

            if (lstMatchType != null)
                lstMatchType.Clear();

            if (listTypePriority != null) 
                listTypePriority.Clear();
        }

        /// <summary>
        /// 概要:マッチング構成に特化したメソッド
        /// </summary>
        /// <returns></returns>
        public Boolean Matching()
        {
            // The steps run in this order because each reads what the previous one produced; the
            // first false stops the run and keeps that step's ErrorMessage. Example: an empty
            // result from Judge_Evaluation returns false before SetComment, so lstComment keeps
            // its earlier content.
            try
            {
                ////////////////////////////////
                //データテーブルを作成する
                if (!MakeToStoredTypeDataTable())
                {
                    return false;
                }

                ////////////////////////////////
                //tblToStoredTypeにデータをセットする
                //  TypeCの中にはListTypeComapnyの値をセットする
                //  TypePの中にはListTypeJobSeekerの値をセットする
                if (!SetToStoredTypeDataTable())
                {
                    return false;
                }

                ////////////////////////////////
                //AJudge_Evaluation
                if (!SelectEvaluation())
                {
                    return false;
                }


                ////////////////////////////////
                //SetComment
                //  マッチングタイプ判断に寄ってコメントをセットする
                if (!SetComment())
                {
                    return false;
                }

                return true;
            }
            catch (Exception e)
            {
                // The method name prefixes the text so a failure here can be told apart from the
                // per-step messages.
                ErrorMessage = "Matching " + Environment.NewLine;
                ErrorMessage = ErrorMessage + "Exception ERROR" + Environment.NewLine;
                ErrorMessage = ErrorMessage + "Exception ErrorMessage>>>" + Environment.NewLine + e.ToString();
                return false;
            }
        }

        /// <summary>
        /// 概要:マッチング構成に特化したメソッド
        /// </summary>
        /// <returns></returns>
        private Boolean MakeToStoredTypeDataTable()
        {
            DataColumn column = null;
            Boolean ret = false;

            try
            {
                //PlistTypeCompanyだけ採番
                tblToStoredTypeC = new DataTable();
                // The column is typed Int64 although the lists hold int; assigning an int into the
                // row in SetToStoredTypeDataTable widens each value.
                column = new DataColumn();
                column.DataType = System.Type.GetType("System.Int64");
                column.ColumnName = "TypeC";
                tblToStoredTypeC.Columns.Add(column);


                //PlistTypeJobSeekerだけ採番
                tblToStoredTypeP = new DataTable();
                column.Dispose();
                column = new DataColumn();
                column.DataType = System.Type.GetType("System.Int64");
                column.ColumnName = "TypeP";
                tblToStoredTypeP.Columns.Add(column);

                ret = true;
            }
            catch (Exception e)
            {
                ErrorMessage = "MakeToStoredTypeDataTable()" + Environment.NewLine;
                ErrorMessage = ErrorMessage + "Exception ERROR" + Environment.NewLine;
                ErrorMessage = ErrorMessage + "Exception ErrorMessage>>>" + Environment.NewLine + e.ToString();
                ret = false;
            }
            finally
            {
                if (column != null)
                {
                    column.Dispose();
                }
            }
            return ret;
        }

        /// <summary>
        /// 概要:マッチング構成に特化したメソッド
        /// </summary>
        /// <returns></returns>
        private Boolean SetToStoredTypeDataTable()
        {

            Boolean ret = false;
            DataRow row = null;


            try
            {
                ////////////////////////////////           
                //PlistTypeCompanyをテーブルの中にセットする
                for (int j = 0; j <= listTypeCompany.Count - 1; j++)
                {
                    // One row per list entry in list order; an empty list yields an empty table,
                    // which is still sent. Example: listTypeCompany {3, 7} gives rows TypeC=3 and
                    // TypeC=7.
                    row = tblToStoredTypeC.NewRow();
                    row["TypeC"] = listTypeCompany[j];
                    tblToStoredTypeC.Rows.Add(row);
                }


                ////////////////////////////////           
                //PlistTypeJobSeekerをテーブルの中にセットする
                for (int k = 0; k <= listTypeJobSeeker.Count - 1; k++)
                {
                    // Same for job-seeker types into TypeP; duplicates in the list become
                    // duplicate rows.
                    row = tblToStoredTypeP.NewRow();
                    row["TypeP"] = listTypeJobSeeker[k];
                    tblToStoredTypeP.Rows.Add(row);
                }

                ret = true;
            }
            catch (Exception e)
            {
                ErrorMessage = "SetToStoredTypeDataTable" + Environment.NewLine;
                ErrorMessage = ErrorMessage + "Exception ERROR" + Environment.NewLine;
                ErrorMessage = ErrorMessage + "Exception ErrorMessage>>>" + Environment.NewLine + e.ToString();
                ret = false;
            }
            finally
            {
            }

            return ret;
        }

        /// <summary>
        /// 概要:マッチング処理
        ///  各リストに格納された値をストアドに引き渡し、Judge_EvaluationのSPに引き渡す
        ///   ストアドから返却された値をlstMatchTypeに格納する
        /// </summary>
        /// <returns></returns>
        private Boolean SelectEvaluation()
        {
            // Cleared first so a message left from an earlier run does not survive a successful
            // evaluation.
            ErrorMessage = "";
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader reader = null;
            SqlParameter matchingTypeC = null;
            SqlParameter matchingTypeP = null;
            int intStoredReturnCode;
            string strStoredMessage = "";



            Common clsCommon = null;
            
            try
            {
                ////////////////////////////////
                //変数の設定
                clsCommon = new Common();

                //共通利用クラスよりDB接続文字列を取得する
                String strConnectingString = clsCommon.getSqlConnectingString();
                // An empty connection string returns false with Common's reason in ErrorMessage.
                if (strConnectingString.Equals(""))
                {
                    ErrorMessage = clsCommon.ErrorMessage;
                    return false;
                }


                ////////////////////////////////
                //DB接続
                cn = new SqlConnection(strConnectingString);
                cn.Open();


                ////////////////////////////////
                //ストアド設定の準備
                cmd = new SqlCommand("Judge_Evaluation", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;


                ////////////////////////////////
                //ストアド引数の設定
                matchingTypeC = cmd.Parameters.AddWithValue("@plstJudgeTypeC", tblToStoredTypeC);
                // AddWithValue infers a type from the DataTable; the SqlDbType is switched to
                // Structured further down, before ExecuteReader, so both tables go out as
                // table-valued parameters.
                matchingTypeP = cmd.Parameters.AddWithValue("@plstJudgeTypeP", tblToStoredTypeP);
                // The two output parameters carry the procedure's return code and message; they
                // are read only when no rows come back.
                cmd.Parameters.Add(new SqlParameter("@ret_ReturnCode", SqlDbType.Int));
                cmd.Parameters["@ret_ReturnCode"].Direction = System.Data.ParameterDirection.Output;
                cmd.Parameters.Add(new SqlParameter("@ret_ErrorMsg", SqlDbType.VarChar, 4000));
                cmd.Parameters["@ret_ErrorMsg"].Direction = System.Data.ParameterDirection.Output;
                matchingTypeC.SqlDbType = System.Data.SqlDbType.Structured;
                matchingTypeP.SqlDbType = System.Data.SqlDbType.Structured;


                ////////////////////////////////
                //データ取得
                reader = cmd.ExecuteReader();


                ////////////////////////////////              
                //取得
                lstMatchType.Clear();
                // Counts returned rows; zero rows is treated as a failure below.
                int intCnt = 0;
                while (reader.Read())
                {
                    // One entry per row goes into all seven lists, keeping their indexes aligned
                    // for SetComment. Evaluation is trimmed because SetComment compares it exactly
                    // with "A" to "D" and with comment ranks.
                    lstMatchType.JudgeMatching.Add(reader["Evaluation"].ToString().Trim());

                    //企業タイプNo
                    lstMatchType.CJudgeType.Add(int.Parse(reader["TypeNoC"].ToString()));
                    // Natures come from clsMatchingData.lstType, not from the procedure; a type
                    // number absent from the master yields -1, which matches a comment only if the
                    // master holds TypeNo -1.
                    lstMatchType.CJudgeNatureT.Add(getTypeToPr1No(int.Parse(reader["TypeNoC"].ToString())));
                    lstMatchType.CJudgeNatureY.Add(getTypeToPr2No(int.Parse(reader["TypeNoC"].ToString())));

                    //JS
                    lstMatchType.PJudgeType.Add(int.Parse(reader["TypeNoP"].ToString()));
                    lstMatchType.PJudgeNatureT.Add(getTypeToPr1No(int.Parse(reader["TypeNoP"].ToString())));
                    lstMatchType.PJudgeNatureY.Add(getTypeToPr2No(int.Parse(reader["TypeNoP"].ToString())));
                    intCnt = intCnt + 1;
                }
                // Closed before the output parameters are read, since ADO.NET fills output values
                // only after the reader has been closed.
                reader.Close();

                if (intCnt > 0)
                {
                    return true;
                }
                else
                {
                    // Reached only when the procedure returned no rows; its return code and
                    // message are copied into ErrorMessage.
                    intStoredReturnCode = (int)cmd.Parameters["@ret_ReturnCode"].Value;
                    strStoredMessage = cmd.Parameters["@ret_ErrorMsg"].Value.ToString();

                    ErrorMessage = "Judge_Evaluation " + Environment.NewLine;
                    ErrorMessage = ErrorMessage + "Judge_Evaluation ERROR" + Environment.NewLine;
                    ErrorMessage = ErrorMessage + "ErrorNo>>>" + Environment.NewLine + (intStoredReturnCode).ToString();
                    ErrorMessage = ErrorMessage + "ErrorMessage>>>" + Environment.NewLine + strStoredMessage;
                    return false;
                }
            }
            catch (Exception e)
            {
                ErrorMessage = "SelectEvaluation( )" + Environment.NewLine;
                ErrorMessage = ErrorMessage + "Exception ERROR" + Environment.NewLine;
                ErrorMessage = ErrorMessage + "Exception ErrorMessage>>>" + Environment.NewLine + e.ToString();
                return false;
            }
            finally
            {
                // Runs on every path, including the early returns inside try.
                if (reader != null)
                {
                    reader.Dispose();
                }
                if (cmd != null)
                {
                    cmd.Dispose();
                }
                if (matchingTypeC != null)
                {
                    matchingTypeC = null;
                }
                if (matchingTypeP != null)
                {
                    matchingTypeP = null;
                }
                if (cmd != null)
                {
                    cmd.Dispose();
                }
                if (cn != null)
                {
                    cn.Close();
                    cn.Dispose();
                }
            }
        }

        /// <summary>
        /// 概要:指定した種目が所属しているカテゴリ１を検索する
        /// </summary>
        /// <param name="srhType"></param>
        /// <returns></returns>
        private int getTypeToPr1No(int srhType)
        {
            int i = 0;

            // Linear search over the parallel TypeNo and NatureNoPr1 lists of the type master; the
            // first matching index wins and -1 means not found. Example: TypeNo {4, 5} with
            // NatureNoPr1 {10, 11} gives 11 for srhType 5 and -1 for 9.
            for (i = 0; i <= clsMatchingData.lstType.Count - 1; i++)
            {
                if (clsMatchingData.lstType.TypeNo[i] == srhType)
                {
                    return clsMatchingData.lstType.NatureNoPr1[i];
                }
            }
            return -1;
        }

        /// <summary>
        /// 概要:指定したカテゴリ１に所属している種目を検索する
        /// </summary>
        /// <param name="pr1"></param>
        /// <param name="lstTypeB"></param>
        private void getPr1Types(int pr1
                            , bool bOut
                            , int outType
                            , ref List<int> lstTypeB)
        {
            int i = 0;
            // Replaces lstTypeB's content with each type number whose Pr1 nature equals pr1, in
            // master order; with bOut true, outType is left out. Example: TypeNo {1, 2, 3},
            // NatureNoPr1 {4, 4, 6}, pr1 4, outType 2 gives {1} with bOut true and {1, 2} with
            // bOut false.
            lstTypeB.Clear();

            for (i = 0; i <= clsMatchingData.lstType.Count - 1; i++)
            {
                if (bOut)
                {
                    if (clsMatchingData.lstType.NatureNoPr1[i] == pr1
                    && clsMatchingData.lstType.TypeNo[i] != outType
                )
                    {
                        lstTypeB.Add(clsMatchingData.lstType.TypeNo[i]);
                    }
                }
                else
                {
                    if (clsMatchingData.lstType.NatureNoPr1[i] == pr1)
                    {
                        lstTypeB.Add(clsMatchingData.lstType.TypeNo[i]);
                    }
                }

            }
        }

        /// <summary>
        /// 概要:指定した種目が所属しているカテゴリ２を検索する
        /// </summary>
        /// <param name="srhType"></param>
        /// <returns></returns>
        private int getTypeToPr2No(int srhType)
        {
            int i = 0;

            // Same search as getTypeToPr1No but returns NatureNoPr2, again -1 when no type
            // matches.
            for (i = 0; i <= clsMatchingData.lstType.Count - 1; i++)
            {
                if (clsMatchingData.lstType.TypeNo[i] == srhType)
                {
                    return clsMatchingData.lstType.NatureNoPr2[i];
                }
            }
            return -1;
        }

        /// <summary>
        /// 概要:指定したカテゴリ２に所属している種目を検索する
        /// </summary>
        /// <param name="pr2"></param>
        /// <param name="lstTypeC"></param>
        private void getPr2Types(int pr2
                              , Boolean bOut
                              , int outType
                              , ref List<int> lstTypeC)
        {
            int i = 0;
            // Pr2 counterpart of getPr1Types: clears lstTypeC, then collects types whose
            // NatureNoPr2 equals pr2, skipping outType only when bOut is true.
            lstTypeC.Clear();

            for (i = 0; i <= clsMatchingData.lstType.Count - 1; i++)
            {
                if (bOut)
                {
                    if (clsMatchingData.lstType.NatureNoPr2[i] == pr2
                        && clsMatchingData.lstType.TypeNo[i] != outType)
                    {
                        lstTypeC.Add(clsMatchingData.lstType.TypeNo[i]);
                    }
                }
                else
                {
                    if (clsMatchingData.lstType.NatureNoPr2[i] == pr2)
                    {
                        lstTypeC.Add(clsMatchingData.lstType.TypeNo[i]);
                    }
                }
            }
        }

        /// <summary>
        /// 概要:判断結果に伴って、コメントを取得する
        /// </summary>
        /// <returns></returns>
        private Boolean SetComment()
        {
            List<int> lstCommentType = new List<int>(); //設定するコメントのタイプ
            // Becomes true once any rank A comment is added and from then on blocks every B, C and
            // D branch.
            Boolean bCommentSetA = false;

            // Each returned row is compared with each comment master row; the comment's Rank must
            // equal the row's Evaluation letter, and its TypeNo is compared with a different value
            // per letter.
            for (int i = 0; i <= lstMatchType.Count - 1; i++)
            {
                for (int j = 0; j <= clsMatchingData.lstComment.Count - 1; j++)
                {
                    //A
                    if (lstMatchType.JudgeMatching[i] == "A")
                    {
                        // Rank A matches on the job-seeker type number itself, and every matching
                        // comment is kept, joined by "<BR>" entries. Example: two A rows each
                        // matching one comment give {c1, "<BR>", c2}.
                        if (lstMatchType.PJudgeType[i] == clsMatchingData.lstComment.TypeNo[j]
                            && lstMatchType.JudgeMatching[i] == clsMatchingData.lstComment.Rank[j])
                        {
                            //br
                            if (lstComment.Count > 0)
                                lstComment.Add("<BR>");

                            lstComment.Add(clsMatchingData.lstComment.Comment[j]);
                            bCommentSetA = true;
                        }
                    }
                    //B
                    else if (lstMatchType.JudgeMatching[i] == "B" && bCommentSetA == false
                            && lstComment.Count == 0)
                    {
                        // Rank B matches on the company type's Pr1 nature. B, C and D add only
                        // while lstComment is empty, so at most one such comment is kept; a later
                        // A row can still append after it with a "<BR>".
                        if (lstMatchType.CJudgeNatureT[i] == clsMatchingData.lstComment.TypeNo[j]
                            && lstMatchType.JudgeMatching[i] == clsMatchingData.lstComment.Rank[j])
                        {
                            lstComment.Add(clsMatchingData.lstComment.Comment[j]);
                        }
                    }
                    else if (lstMatchType.JudgeMatching[i] == "C" && bCommentSetA == false
                            && lstComment.Count == 0)
                    {
                        // Rank C uses the shared Pr2 nature when both sides have the same one;
                        // otherwise it uses the job-seeker's Pr1 nature, which the next two
                        // branches match alike whether or not the Pr1 natures are equal.
                        if (lstMatchType.CJudgeNatureY[i] == lstMatchType.PJudgeNatureY[i])
                        {
                            if (lstMatchType.CJudgeNatureY[i] == clsMatchingData.lstComment.TypeNo[j]
                                && lstMatchType.JudgeMatching[i] == clsMatchingData.lstComment.Rank[j])
                            {
                                lstComment.Add(clsMatchingData.lstComment.Comment[j]);
                            }

                        }
                        else if (lstMatchType.CJudgeNatureT[i] == lstMatchType.PJudgeNatureT[i])
                        {
                            if (lstMatchType.PJudgeNatureT[i] == clsMatchingData.lstComment.TypeNo[j]
                                && lstMatchType.JudgeMatching[i] == clsMatchingData.lstComment.Rank[j])
                            {
                                lstComment.Add(clsMatchingData.lstComment.Comment[j]);
                            }
                        }
                        else
                        {
                            if (lstMatchType.PJudgeNatureT[i] == clsMatchingData.lstComment.TypeNo[j]
                                && lstMatchType.JudgeMatching[i] == clsMatchingData.lstComment.Rank[j])
                            {
                                lstComment.Add(clsMatchingData.lstComment.Comment[j]);
                            }
                        }
                    }
                    else if (lstMatchType.JudgeMatching[i] == "D" && bCommentSetA == false
                            && lstComment.Count == 0)
                    {
                        // Rank D matches on the company type's Pr1 nature, as B does; Evaluation
                        // values other than A to D add nothing.
                        if (lstMatchType.CJudgeNatureT[i] == clsMatchingData.lstComment.TypeNo[j]
                            && lstMatchType.JudgeMatching[i] == clsMatchingData.lstComment.Rank[j])
                        {
                            lstComment.Add(clsMatchingData.lstComment.Comment[j]);
                        }
                    }
                }
            }
            // Always true; an empty lstComment is a valid outcome when no master row matched.
            return true;
        }

    }
}
