/*
 * Looks up a job seeker's type numbers for a company through the JobSeeker_SelectType stored
 * procedure. TesterID and CompanyId must be set first. getJobSeekerType clears lstType, fills it
 * with one TYPE_NO per result row, and returns a count or a negative code, with details left in
 * ErrorMessage. The reader, command and connection are released in the finally block whatever the
 * outcome.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace JobSeekerMatching
{
    /// <summary>
    /// 求職者IDと会社IDから、その求職者のタイプ番号を JobSeeker_SelectType で取得する。
    /// </summary>
    public class cJobSeekerType
    {
        private bool _disposed = false;

        /// <summary>
        /// Empty after a successful call or a -1 result; set only when the call returns -2.
        /// </summary>
        private string _ErrorMessage;
        private string _TesterID;
        private string _CompanyId;
        private List<int> _lstType;

        public string ErrorMessage
        {
            get { return _ErrorMessage; }
            set { _ErrorMessage = value; }
        }

        public string TesterID /* 求職者ID */
        {
            get { return _TesterID; }
            set { _TesterID = value; }
        }

        public string CompanyId /* 会社ID */
        {
            get { return _CompanyId; }
            set { _CompanyId = value; }
        }

        public List<int> lstType /* 求職者タイプ */
        {
            get { return _lstType; }
            set { _lstType = value; }
        }

        public int Count
        {
            // Reads lstType, so it is valid only before Dispose, which sets that list to null.
            get { return this.lstType.Count; }
        }

        public cJobSeekerType()
        {
            this.ErrorMessage = "";
            this.TesterID = "";
            this.CompanyId = "";
            this.lstType = new List<int>();
        }

        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this._disposed)
            {
                if (disposing)
                {
                    if (lstType != null)
                    {
                        lstType.Clear();
                        lstType = null;
                    }
                }
            }
            _disposed = true;
        }

        /// <summary>
        /// 求職者タイプ取得
        /// </summary>
        /// <returns>-2:エラー -1:この会社に登録されていないID 0以上:タイプの件数</returns>
        public int getJobSeekerType()
        {
            SqlConnection sqlConnectionSt = null;
            SqlCommand sqlCmndSt = null;
            SqlDataReader sReader = null;
            Common bCommon = null;

            int iret = 0;
            string sMsg = "";

            try
            {
                this.ErrorMessage = "";
                // Cleared first so that a repeated call on the same instance returns only this
                // lookup's types, not an accumulation.
                this.lstType.Clear();

                bCommon = new Common();
                string ConnectionStringSt = bCommon.getSqlConnectingString();
                // An empty connection string is treated as failure, and Common's own ErrorMessage
                // is passed on so the caller sees the cause.
                if (ConnectionStringSt.Equals(""))
                {
                    this.ErrorMessage = bCommon.ErrorMessage;
                    return -2;
                }

                sqlConnectionSt = new SqlConnection(ConnectionStringSt);
                sqlConnectionSt.Open();

                sqlCmndSt = new SqlCommand();
                sqlCmndSt.Connection = sqlConnectionSt;
                sqlCmndSt.CommandType = CommandType.StoredProcedure;
                sqlCmndSt.CommandText = "JobSeeker_SelectType";

                sqlCmndSt.Parameters.Clear();
                sqlCmndSt.Parameters.Add("@pTesterID", SqlDbType.VarChar).Value = TesterID;     /* 求職者ID */
                sqlCmndSt.Parameters.Add("@pCompanyID", SqlDbType.VarChar).Value = CompanyId;   /* 会社ID */
                // The output parameters are read only when no rows come back; they tell an error
                // apart from an unregistered ID.
                sqlCmndSt.Parameters.Add(new SqlParameter("@ret_ReturnCode", SqlDbType.Int)); /* リターンコード */
                sqlCmndSt.Parameters["@ret_ReturnCode"].Direction = System.Data.ParameterDirection.Output;
                sqlCmndSt.Parameters.Add(new SqlParameter("@ret_ErrorMsg", SqlDbType.VarChar, 4000)); /* エラーメッセージ */
                sqlCmndSt.Parameters["@ret_ErrorMsg"].Direction = System.Data.ParameterDirection.Output;

                sReader = sqlCmndSt.ExecuteReader();

                while (sReader.Read())
                {
                    // Each row's TYPE_NO is parsed from its string form; a null or non-numeric
                    // value throws, and the call ends with -2 through the catch.
                    this.lstType.Add(int.Parse(sReader["TYPE_NO"].ToString()));            /* タイプ番号 */
                }

                // 出力パラメータはReaderを閉じた後に読める
                sReader.Close();

                // Rows take precedence: when any are returned, the return code is not checked, so
                // two rows give a result of 2.
                if (this.lstType.Count > 0)
                {
                    return this.lstType.Count;
                }

                // Only -1 is treated as an error here; any other code with no rows means the ID is
                // not registered for this company.
                iret = (int)sqlCmndSt.Parameters["@ret_ReturnCode"].Value;
                if (iret == -1)
                {
                    // The procedure's message is wrapped with the method and procedure names so
                    // that its origin is visible in ErrorMessage.
                    sMsg = sqlCmndSt.Parameters["@ret_ErrorMsg"].Value.ToString();

                    ErrorMessage = "getJobSeekerType " + Environment.NewLine;
                    ErrorMessage = ErrorMessage + "JobSeeker_SelectType ERROR" + Environment.NewLine;
                    ErrorMessage = ErrorMessage + "ErrorMessage>>>" + Environment.NewLine + sMsg;
                    return -2;
                }

                // この会社に登録されていない求職者ID
                return -1;
            }
            catch (System.Exception Ex)
            {
                // Any exception, including connection failures and parse errors, becomes -2 with
                // the full exception text in ErrorMessage.
                ErrorMessage = "getJobSeekerType " + Environment.NewLine;
                ErrorMessage = ErrorMessage + "Exception ERROR" + Environment.NewLine;
                ErrorMessage = ErrorMessage + "Exception ErrorMessage>>>" + Environment.NewLine + Ex.ToString();
                return -2;
            }
            finally
            {
                // The reader, command and connection are released in that order, each only if it
                // was created before the point of failure.
                if (sReader != null) sReader.Dispose();
                if (sqlCmndSt != null) sqlCmndSt.Dispose();
                if (sqlConnectionSt != null)
                {
                    sqlConnectionSt.Close();
                    sqlConnectionSt.Dispose();
                }
                if (bCommon != null) bCommon = null;
            }
        }
    }
}
