/*
 * Loads the type master into a cDM_M_TYPE as soon as an instance is created. The constructor calls
 * initialize, which calls select_M_TYPE. That method gets the connection string from Common, runs
 * the Type_SelectType stored procedure and appends each row's values to lstType's lists. No step
 * throws to the caller; every failure ends with a message in ErrorMessage. Because the constructor
 * ignores initialize's result, a caller has to check ErrorMessage (empty on success) or Count
 * after construction.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using bitCommon;

namespace JobSeekerMatching
{
    public class cTypeData
    {
        private bool _disposed = false;

        private string _ErrorMessage;

        private cDM_M_TYPE _lstType;

        public string ErrorMessage
        {
            get { return _ErrorMessage; }
            set { _ErrorMessage = value; }
        }

        /// <summary>
        /// For each row, one value is appended to each of the five lists TypeNo, NatureNoPr1,
        /// NatureNoPr2, TypeName and Priority, in that order.
        /// </summary>
        public cDM_M_TYPE lstType /* タイプ*/
        {
            get { return _lstType; }
            set { _lstType = value; }
        }

        /// <summary>
        /// Count is taken from lstType, so it throws once Dispose has set lstType to null.
        /// </summary>
        public int Count
        {
            get { return this.lstType.Count; }
        }

        public cTypeData()
        {
            try
            {
                this.ErrorMessage = "";
                lstType = new cDM_M_TYPE();
                // The bool from initialize is not used here, so success or failure shows only in
                // ErrorMessage.
                initialize();
            }
            catch (System.Exception Ex)
            {
                ErrorMessage = "cTypeData New " + Environment.NewLine;
                ErrorMessage = ErrorMessage + "Exception ERROR" + Environment.NewLine;
                ErrorMessage = ErrorMessage + "Exception ErrorMessage>>>" + Environment.NewLine + Ex.ToString();

            }

        }

        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        //The Dispose Method
        protected virtual void Dispose(bool disposing)
        {
            if (!this._disposed)
            {
                if (disposing)
                {
                    if (lstType != null)
                    {
                        lstType.Dispose();
                        lstType = null;
                    }
                }
            }
            // Indicate that the instance has been disposed.
            _disposed = true;
        }

        private bool initialize()
        {
            //初期化処理
            try
            {
                //Type情報
                if (!select_M_TYPE())
                {
                    return false;
                }

                return true;
            }
            catch (System.Exception Ex)
            {
                this.ErrorMessage = "initialize " + Environment.NewLine;
                this.ErrorMessage = this.ErrorMessage + "Exception ERROR" + Environment.NewLine;
                this.ErrorMessage = this.ErrorMessage + "Exception ErrorMessage>>>" + Environment.NewLine + Ex.ToString();
                return false;
            }
        }

        /// <summary>
        /// Returns true only when at least one row was read.
        /// </summary>
        private bool select_M_TYPE()
        {
            bool rtn = false;
            SqlConnection sqlConnectionSt = null;
            SqlCommand sqlCmndSt = null;
            SqlDataReader sReader = null;
            Common bCommon = null;

            int iret = 0;
            string sMsg = "";

            try
            {
                bCommon = new Common();
                string ConnectionStringSt = bCommon.getSqlConnectingString();
                // Common signals a missing or undecryptable connection string with an empty
                // string, and its ErrorMessage is copied up to this object.
                if (ConnectionStringSt.Equals(""))
                {
                    this.ErrorMessage = bCommon.ErrorMessage;
                    return false;
                }

                sqlConnectionSt = new SqlConnection(ConnectionStringSt);
                sqlConnectionSt.Open();

                sqlCmndSt = new SqlCommand();
                sqlCmndSt.Connection = sqlConnectionSt;
                sqlCmndSt.CommandType = CommandType.StoredProcedure;
                sqlCmndSt.CommandText = "Type_SelectType";

                sqlCmndSt.Parameters.Clear();

                // Both parameters are output-only; the procedure reports its return code and
                // message through them.
                sqlCmndSt.Parameters.Add(new SqlParameter("@ret_ReturnCode", SqlDbType.Int)); /* リターンコード */
                sqlCmndSt.Parameters["@ret_ReturnCode"].Direction = System.Data.ParameterDirection.Output;
                sqlCmndSt.Parameters.Add(new SqlParameter("@ret_ErrorMsg", SqlDbType.VarChar, 4000)); /* エラーメッセージ */
                sqlCmndSt.Parameters["@ret_ErrorMsg"].Direction = System.Data.ParameterDirection.Output;


                sReader = sqlCmndSt.ExecuteReader();

                int icnt = 0;
                // Each numeric column goes through ToString and int.Parse, so a NULL or
                // non-numeric value throws. The catch then returns false, and the rows read so far
                // stay in lstType.
                while (sReader.Read())
                {


                    this.lstType.TypeNo.Add(int.Parse(sReader["TYPE_NO"].ToString()));            /* タイプ番号 */
                    this.lstType.NatureNoPr1.Add(int.Parse(sReader["NATURE_NO_PR1"].ToString()));       /* 表現性番号1 */
                    this.lstType.NatureNoPr2.Add(int.Parse(sReader["NATURE_NO_PR2"].ToString()));       /* 表現性番号2 */
                    this.lstType.TypeName.Add(sReader["TYPE_NAME"].ToString());                     /* タイプ名称 */
                    this.lstType.Priority.Add(int.Parse(sReader["PRIORITY"].ToString()));          /* 優先度 */

                    icnt++;
                    //return
                    rtn = true;
                }

                // The reader must be closed before the output parameters are read, because
                // SqlClient fills output values only after the result set has been consumed.
                sReader.Close();

                // Zero rows counts as failure. Only then are the output parameters read, to build
                // ErrorMessage from the procedure's message.
                if (icnt > 0)
                {
                    //return
                    rtn = true;
                }
                else
                {
                    iret = (int)sqlCmndSt.Parameters["@ret_ReturnCode"].Value;
                    sMsg = sqlCmndSt.Parameters["@ret_ErrorMsg"].Value.ToString();

                    ErrorMessage = "select_M_TYPE " + Environment.NewLine;
                    ErrorMessage = ErrorMessage + "Type_SelectType ERROR" + Environment.NewLine;
                    ErrorMessage = ErrorMessage + "ErrorMessage>>>" + Environment.NewLine + sMsg;
                    //return
                    rtn = false;
                }

                return rtn;
            }
            catch (System.Exception Ex)
            {
                ErrorMessage = "selectM_TYPE " + Environment.NewLine;
                ErrorMessage = ErrorMessage + "Exception ERROR" + Environment.NewLine;
                ErrorMessage = ErrorMessage + "Exception ErrorMessage>>>" + Environment.NewLine + Ex.ToString();
                return false;
            }
            finally
            {
                // Cleanup runs on every path, including the early return when there is no
                // connection string, so each object is checked for null first.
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
