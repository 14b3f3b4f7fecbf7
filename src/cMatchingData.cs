/*
 * Loads the master data that cMatching reads during a match: types with their two nature numbers,
 * nature names, nature point rows and display comments. The constructor creates the four
 * containers and runs initialize, which calls four stored-procedure loaders in fixed order and
 * stops at the first failure. Each loader opens its own connection, appends every row to
 * index-aligned lists on its container and reports problems through ErrorMessage instead of
 * throwing. Dispose releases the four containers once.
 */
using System;
using System.Data.SqlClient;
using System.Web;

namespace JobSeekerMatching
{
    /// <summary>
    /// CLS名称:
    ///   cMatchingData
    /// 
    /// 概要:
    ///   マッチング時に利用する
    ///   ●種目データ
    ///   ●自然条件データ
    ///   ●自然条件得点データ
    ///   ●コメントデータ
    /// 
    /// 制限事項:
    ///   なし
    /// 
    /// 特記事項:
    ///   なし
    ///
    /// </summary>
    public class cMatchingData : IDisposable
    {
        #region 変数宣言

        //Disposeメソッドが呼び出し済みであるか状態を保持する変数
        private bool _disposed = false;

        #endregion

        #region 属性宣言

        /// <summary>
        /// The constructor discards initialize's result, so this is the failure signal callers can
        /// read after construction; loaders other than select_M_TYPE return false on an empty
        /// connection string without writing it.
        /// </summary>
        public string ErrorMessage { get; set; }
        /// <summary>
        /// Parallel lists TypeNo, NatureNoPr1, NatureNoPr2, TypeName and Priority, one entry per
        /// Type_SelectType row; cMatching finds a type's natures through the shared index.
        /// </summary>
        public cDM_M_TYPE lstType { get; set; }                //種目
        public cDM_M_NATURE lstNature { get; set; }            //自然条件
        public cDM_M_NATURE_POINT lstNatureP { get; set; }     //自然条件得点
        /// <summary>
        /// Parallel Rank, TypeNo and Comment lists; cMatching.SetComment picks entries whose Rank
        /// equals an evaluation letter.
        /// </summary>
        public cDM_M_COMMENT lstComment { get; set; }          //コメント
        #endregion

        #region メソッド
        /// <summary>
        /// 概要: コンストラクター
        /// </summary>
        public cMatchingData()
        {
            // All containers exist before initialize runs, so a failed load leaves the later ones
            // empty rather than null.
            try
            {
                ErrorMessage = "";
                lstType = new cDM_M_TYPE();
                lstNature = new cDM_M_NATURE();
                lstNatureP = new cDM_M_NATURE_POINT();
                lstComment = new cDM_M_COMMENT();

                // The boolean returned here is ignored; success shows only as an empty
                // ErrorMessage and filled lists.
                initialize();
            }
            catch (Exception e)
            {
                // initialize catches its own exceptions, so only failures while creating the
                // containers reach this handler.
                ErrorMessage = "cMatchingData New " + Environment.NewLine;
                ErrorMessage = ErrorMessage + "Exception ERROR" + Environment.NewLine;
                ErrorMessage = ErrorMessage + "Exception ErrorMessage>>>" + Environment.NewLine + e.ToString();
            }
        }


        /// <summary>
        /// 概要:オブジェクトの開放（利用したリソースの開放）。
        /// </summary>
        public void Dispose()
        {
            // Releases the containers, then tells the GC no finalization is needed.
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
                    // Each container is disposed and set to null, so a later lookup through this
                    // object, such as cMatching reading lstType, throws NullReferenceException,
                    // which cMatching turns into a false result.
                    if (lstType != null)
                    {
                        lstType.Dispose();
                        lstType = null;
                    }
                    if (lstNature != null)
                    {
                        lstNature.Dispose();
                        lstNature = null;
                    }
                    if (lstComment != null)
                    {
                        lstComment.Dispose();
                        lstComment = null;
                    }
                    if (lstNatureP != null)
                    {
                        lstNatureP.Dispose();
                        lstNatureP = null;
                    }
                }
            }
            // Set even when disposing is false, so repeated calls do nothing more.
            _disposed = true;
        }
        #endregion

        #region  private


        /// <summary>
        /// 概要:マッチングに必要なデータの初期化に特化したメソッド
        /// </summary>
        /// <returns></returns>
        private Boolean initialize()
        {
            // Order is types, natures, nature points, comments. The first false returns at once,
            // so a failure in select_M_NATURE, for example, leaves lstNatureP and lstComment empty
            // while lstType stays filled.
            try
            {
                ////////////////////////////////
                //M_TYPEから取得する
                if (!select_M_TYPE())
                {
                    return false;
                }


                ////////////////////////////////
                //M_NATUREから取得する
                if (!select_M_NATURE())
                {
                    return false;
                }


                ////////////////////////////////
                //M_NATURE_POINTから取得する
                if (!select_M_NATURE_POINT())
                {
                    return false;
                }


                ////////////////////////////////
                //M_COMMENTから取得する
                if (!select_M_COMMENT())
                {
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                ErrorMessage = "initialize " + Environment.NewLine;
                ErrorMessage = ErrorMessage + "Exception ERROR" + Environment.NewLine;
                ErrorMessage = ErrorMessage + "Exception ErrorMessage>>>" + Environment.NewLine + e.ToString();
                return false;
            }
        }

        /// <summary>
        /// 概要:DB接続に特化したメソッド
        /// </summary>
        /// <returns></returns>
        private Boolean select_M_TYPE()
        {
            // Starts false so any path that never reaches the row check reports failure.
            Boolean bRet = false;
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader reader = null;
            Common clsCommon = null;

            int intStoredReturnCode;
            string strStoredMessage = "";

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
                // Each loader opens and closes its own connection; none is shared between the four
                // loads.
                cn.Open();


                ////////////////////////////////
                //ストアド設定の準備
                cmd = new SqlCommand();
                cmd.Connection = cn;
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                // Type_SelectType takes only the two output parameters set below and returns the
                // type master as a result set.
                cmd.CommandText = "Type_SelectType";


                ////////////////////////////////
                //ストアド引数の設定
                cmd.Parameters.Clear();
                // Output parameters carry the procedure's return code and message, consulted only
                // when no rows are returned.
                cmd.Parameters.Add(new SqlParameter("@ret_ReturnCode", System.Data.SqlDbType.Int));
                cmd.Parameters["@ret_ReturnCode"].Direction = System.Data.ParameterDirection.Output;
                cmd.Parameters.Add(new SqlParameter("@ret_ErrorMsg", System.Data.SqlDbType.VarChar, 4000));
                cmd.Parameters["@ret_ErrorMsg"].Direction = System.Data.ParameterDirection.Output;

                ////////////////////////////////
                //データ取得
                reader = cmd.ExecuteReader();


                ////////////////////////////////
                int intCnt = 0;
                while (reader.Read())
                {
                    // One entry is appended to each of the five lists per row, keeping them
                    // index-aligned. int.Parse on a non-numeric or NULL column, which reads as an
                    // empty string, throws FormatException; the load then ends false and rows
                    // already read stay in the lists.
                    lstType.TypeNo.Add(int.Parse(reader["TYPE_NO"].ToString()));
                    lstType.NatureNoPr1.Add(int.Parse(reader["NATURE_NO_PR1"].ToString()));
                    lstType.NatureNoPr2.Add(int.Parse(reader["NATURE_NO_PR2"].ToString()));
                    lstType.TypeName.Add(reader["TYPE_NAME"].ToString());
                    lstType.Priority.Add(int.Parse(reader["PRIORITY"].ToString()));
                    intCnt = intCnt + 1;
                    bRet = true;
                }
                // Closed before the output parameters are read, because ADO.NET sets their values
                // only after the reader is closed.
                reader.Close();

                // An empty result set is treated as a failure, not as an empty master.
                if (intCnt > 0)
                {
                    bRet = true;
                }
                else
                {
                    // On zero rows the procedure's message is copied into ErrorMessage under this
                    // loader's name.
                    intStoredReturnCode = (int)cmd.Parameters["@ret_ReturnCode"].Value;
                    strStoredMessage = cmd.Parameters["@ret_ErrorMsg"].Value.ToString();

                    ErrorMessage = "select_M_TYPE " + Environment.NewLine;
                    ErrorMessage = ErrorMessage + "Type_SelectType ERROR" + Environment.NewLine;
                    ErrorMessage = ErrorMessage + "ErrorMessage>>>" + Environment.NewLine + strStoredMessage;
                    bRet = false;
                }
            }
            catch (Exception e)
            {
                ErrorMessage = "selectM_TYPE " + Environment.NewLine;
                ErrorMessage = ErrorMessage + "Exception ERROR" + Environment.NewLine;
                ErrorMessage = ErrorMessage + "Exception ErrorMessage>>>" + Environment.NewLine + e.ToString();
                bRet = false;
            }
            finally
            {
                // Runs on every path, including the early return for an empty connection string.
                if (reader != null)
                {
                    reader.Dispose();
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
                if (clsCommon != null)
                {
                    clsCommon = null;
                }
            }
            return bRet;
        }

        /// <summary>
        /// 概要:DB接続に特化したメソッド
        /// </summary>
        /// <returns></returns>
        private Boolean select_M_NATURE()
        {
            Boolean bRet = false;
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader reader = null;
            Common clsCommon = null;

            int intStoredReturnCode;
            string strStoredMessage = "";

            try
            {
                ////////////////////////////////
                //変数の設定
                clsCommon = new Common();

                //共通利用クラスよりDB接続文字列を取得する
                String strConnectingString = clsCommon.getSqlConnectingString();
                // Unlike select_M_TYPE, this early return leaves ErrorMessage as it was.
                if (strConnectingString.Equals(""))
                {
                    return false;
                }


                ////////////////////////////////
                //DB接続
                cn = new SqlConnection(strConnectingString);
                cn.Open();


                ////////////////////////////////
                //ストアド設定の準備
                cmd = new SqlCommand();
                cmd.Connection = cn;
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                // Same pattern as select_M_TYPE, reading the nature master instead.
                cmd.CommandText = "Type_SelectNature";


                ////////////////////////////////
                //ストアド引数の設定
                cmd.Parameters.Clear();
                cmd.Parameters.Add(new SqlParameter("@ret_ReturnCode", System.Data.SqlDbType.Int));
                cmd.Parameters["@ret_ReturnCode"].Direction = System.Data.ParameterDirection.Output;
                cmd.Parameters.Add(new SqlParameter("@ret_ErrorMsg", System.Data.SqlDbType.VarChar, 4000));
                cmd.Parameters["@ret_ErrorMsg"].Direction = System.Data.ParameterDirection.Output;


                ////////////////////////////////
                //データ取得
                reader = cmd.ExecuteReader();


                ////////////////////////////////
                int intCnt = 0;
                while (reader.Read())
                {
                    // NatureNo and NatureName grow together per row; NATURE_NO must parse as int
                    // or the load ends false through the catch below.
                    lstNature.NatureNo.Add(int.Parse(reader["NATURE_NO"].ToString()));
                    lstNature.NatureName.Add(reader["NATURE_NAME_J"].ToString());
                    intCnt = intCnt + 1;
                    bRet = true;
                }
                reader.Close();

                // Zero rows fails with the procedure's message, as in select_M_TYPE.
                if (intCnt > 0)
                {
                    bRet = true;
                }
                else
                {
                    intStoredReturnCode = (int)cmd.Parameters["@ret_ReturnCode"].Value;
                    strStoredMessage = cmd.Parameters["@ret_ErrorMsg"].Value.ToString();

                    ErrorMessage = "select_M_NATURE " + Environment.NewLine;
                    ErrorMessage = ErrorMessage + "Type_SelectNature ERROR" + Environment.NewLine;
                    ErrorMessage = ErrorMessage + "ErrorMessage>>>" + Environment.NewLine + strStoredMessage;
                    bRet = false;
                }
            }
            catch (Exception e)
            {
                ErrorMessage = "select_M_NATURE " + Environment.NewLine;
                ErrorMessage = ErrorMessage + "Exception ERROR" + Environment.NewLine;
                ErrorMessage = ErrorMessage + "Exception ErrorMessage>>>" + Environment.NewLine + e.ToString();
                bRet = false;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Dispose();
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
                if (clsCommon != null)
                {
                    clsCommon = null;
                }
            }
            return bRet;
        }

        /// <summary>
        /// 概要:DB接続に特化したメソッド
        /// </summary>
        /// <returns></returns>
        private Boolean select_M_NATURE_POINT()
        {
            Boolean bRet = false;
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader reader = null;
            Common clsCommon = null;

            int intStoredReturnCode;
            string strStoredMessage = "";

            try
            {
                ////////////////////////////////
                //変数の設定
                clsCommon = new Common();

                //共通利用クラスよりDB接続文字列を取得する
                String strConnectingString = clsCommon.getSqlConnectingString();
                // As in select_M_NATURE, an empty connection string returns false without a
                // message.
                if (strConnectingString.Equals(""))
                {
                    return false;
                }


                ////////////////////////////////
                //DB接続
                cn = new SqlConnection(strConnectingString);
                cn.Open();


                ////////////////////////////////
                //ストアド設定の準備
                cmd = new SqlCommand();
                cmd.Connection = cn;
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                // Same pattern, reading the nature point rows.
                cmd.CommandText = "Type_SelectNaturePoint";
                

                ////////////////////////////////
                //ストアド引数の設定
                cmd.Parameters.Clear();
                cmd.Parameters.Add(new SqlParameter("@ret_ReturnCode", System.Data.SqlDbType.Int));
                cmd.Parameters["@ret_ReturnCode"].Direction = System.Data.ParameterDirection.Output;
                cmd.Parameters.Add(new SqlParameter("@ret_ErrorMsg", System.Data.SqlDbType.VarChar, 4000));
                cmd.Parameters["@ret_ErrorMsg"].Direction = System.Data.ParameterDirection.Output;


                ////////////////////////////////
                //データ取得
                reader = cmd.ExecuteReader();


                ////////////////////////////////
                int intCnt = 0;
                while (reader.Read())
                {
                    // LINE_NO, NATURE_L and NATURE_R are parsed as int, ACTION_L and ACTION_R kept
                    // as text; all five lists grow together per row.
                    lstNatureP.LineNo.Add(int.Parse(reader["LINE_NO"].ToString()));
                    lstNatureP.NatureNameL.Add(int.Parse(reader["NATURE_L"].ToString()));
                    lstNatureP.NatureNameR.Add(int.Parse(reader["NATURE_R"].ToString()));
                    lstNatureP.ActionL.Add(reader["ACTION_L"].ToString());
                    lstNatureP.ActionR.Add(reader["ACTION_R"].ToString());
                    intCnt = intCnt + 1;
                    bRet = true;
                }
                // Closed first so the output parameters are populated before the zero-row branch
                // reads them.
                reader.Close();

                if (intCnt > 0)
                {
                    bRet = true;
                }
                else
                {
                    intStoredReturnCode = (int)cmd.Parameters["@ret_ReturnCode"].Value;
                    strStoredMessage = cmd.Parameters["@ret_ErrorMsg"].Value.ToString();

                    ErrorMessage = "select_M_NATURE_POINT " + Environment.NewLine;
                    ErrorMessage = ErrorMessage + "Type_SelectNaturePoint ERROR" + Environment.NewLine;
                    ErrorMessage = ErrorMessage + "ErrorMessage>>>" + Environment.NewLine + strStoredMessage;
                    bRet = false;
                }
            }
            catch (Exception e)
            {
                ErrorMessage = "select_M_NATURE_POINT " + Environment.NewLine;
                ErrorMessage = ErrorMessage + "Exception ERROR" + Environment.NewLine;
                ErrorMessage = ErrorMessage + "Exception ErrorMessage>>>" + Environment.NewLine + e.ToString();
                bRet = false;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Dispose();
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
                if (clsCommon != null)
                {
                    clsCommon = null;
                }
            }
            return bRet;
        }

        /// <summary>
        /// 概要:DB接続に特化したメソッド
        /// </summary>
        /// <returns></returns>
        private Boolean select_M_COMMENT()
        {
            Boolean bRet = false;
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader reader = null;
            Common clsCommon = null;

            int intStoredReturnCode;
            string strStoredMessage = "";

            try
            {
                ////////////////////////////////
                //変数の設定
                clsCommon = new Common();

                //共通利用クラスよりDB接続文字列を取得する
                String strConnectingString = clsCommon.getSqlConnectingString();
                // As in the other loaders after select_M_TYPE, an empty connection string returns
                // false without a message.
                if (strConnectingString.Equals(""))
                {
                    return false;
                }


                ////////////////////////////////
                //DB接続
                cn = new SqlConnection(strConnectingString);
                cn.Open();


                ////////////////////////////////
                //ストアド設定の準備
                cmd = new SqlCommand();
                cmd.Connection = cn;
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                // Last load of initialize, reading the comment master.
                cmd.CommandText = "Type_SelectComment";


                ////////////////////////////////
                //ストアド引数の設定
                cmd.Parameters.Clear();
                cmd.Parameters.Add(new SqlParameter("@ret_ReturnCode", System.Data.SqlDbType.Int));
                cmd.Parameters["@ret_ReturnCode"].Direction = System.Data.ParameterDirection.Output;
                cmd.Parameters.Add(new SqlParameter("@ret_ErrorMsg", System.Data.SqlDbType.VarChar, 4000));
                cmd.Parameters["@ret_ErrorMsg"].Direction = System.Data.ParameterDirection.Output;


                ////////////////////////////////
                //データ取得
                reader = cmd.ExecuteReader();


                ////////////////////////////////
                int intCnt = 0;
                while (reader.Read())
                {
                    // RANK is stored exactly as returned, untrimmed; cMatching compares it with
                    // the trimmed Evaluation letter, so a padded rank would not match.
                    lstComment.Rank.Add(reader["RANK"].ToString());
                    // cMatching compares this number with a type number for rank A and with a
                    // nature number for ranks B, C and D.
                    lstComment.TypeNo.Add(int.Parse(reader["TYPE_NO"].ToString()));
                    lstComment.Comment.Add(reader["DISP_COMMENT"].ToString());
                    intCnt = intCnt + 1;
                    bRet = true;
                }
                reader.Close();

                // An empty comment master is reported as a failure, like the other three loads.
                if (intCnt > 0)
                {
                    bRet = true;
                }
                else
                {
                    intStoredReturnCode = (int)cmd.Parameters["@ret_ReturnCode"].Value;
                    strStoredMessage = cmd.Parameters["@ret_ErrorMsg"].Value.ToString();

                    ErrorMessage = "select_M_COMMENT " + Environment.NewLine;
                    ErrorMessage = ErrorMessage + "Type_SelectComment ERROR" + Environment.NewLine;
                    ErrorMessage = ErrorMessage + "ErrorMessage>>>" + Environment.NewLine + strStoredMessage;
                    bRet = false;
                }
            }
            catch (Exception e)
            {
                ErrorMessage = "select_M_COMMENT " + Environment.NewLine;
                ErrorMessage = ErrorMessage + "Exception ERROR" + Environment.NewLine;
                ErrorMessage = ErrorMessage + "Exception ErrorMessage>>>" + Environment.NewLine + e.ToString();
                bRet = false;
            }
            finally
            {
                // Cleanup mirrors the other loaders: reader, command, then connection, on every
                // path.
                if (reader != null)
                {
                    reader.Dispose();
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
                if (clsCommon != null)
                {
                    clsCommon = null;
                }
            }
            return bRet;
        }
        #endregion
    }
}
