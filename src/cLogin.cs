/*
 * Checks a company login against SQL Server through the stored procedure Company_CheckLogin and,
 * on success, keeps the company name and ID from the returned rows. Callers set UserID and
 * Password, call Login, and read the integer result together with CompanyName, CompanyID and
 * ErrorMessage.
 */
using System;

namespace JobSeekerMatching
{
    public class cLogin
    {
        // Flag: Has Dispose already been called?
        bool disposed = false;


        private string _ErrorMessage;
        public string ErrorMessage
        {
            get { return _ErrorMessage; }
            set { _ErrorMessage = value; }
        }

        private string _UserID;
        public string UserID
        {
            get { return _UserID; }
            set { _UserID = value; }
        }

        private string _Password;
        public string Password
        {
            get { return _Password; }
            set { _Password = value; }
        }

        private string _CompanyName;
        public string CompanyName
        {
            get { return _CompanyName; }
            set { _CompanyName = value; }
        }

        private string _CompanyID;
        public string CompanyID
        {
            get { return _CompanyID; }
            set { _CompanyID = value; }
        }

        // Constructor
        public cLogin() {
            ErrorMessage = "";
            UserID = "";
            Password = "";
            CompanyName = "";
            CompanyID = "";
        }



        // Login SQL-server
        public int Login()
        {
            // Returns 0 when the procedure returned any row and otherwise returns @ret_ReturnCode;
            // a code of -1 also fills ErrorMessage from @ret_ErrorMsg. The reader, command and
            // connection are released in finally on every path, including the early return.
            int iret = -1;
            System.Data.SqlClient.SqlConnection sqlCnn = null;
            System.Data.SqlClient.SqlCommand sqlCommand = null;
            System.Data.SqlClient.SqlDataReader dr = null;
            string sMsg = null;
            Common bitC = null;

            ErrorMessage = "";
            CompanyName = "";
            int iReturnCode = -1;

            try
            {
                bitC = new Common();
                string sConnect = bitC.getSqlConnectingString();
                // An empty string means Common could not build a connection string; its message is
                // copied and -1 is returned before any connection is opened.
                if (sConnect.Equals(""))
                {
                    ErrorMessage = bitC.ErrorMessage;
                    return -1;
                }

                sqlCnn = new System.Data.SqlClient.SqlConnection(sConnect);
                sqlCnn.Open();

                sqlCommand = new System.Data.SqlClient.SqlCommand();
                sqlCommand.Connection = sqlCnn;
                sqlCommand.CommandType   = System.Data.CommandType.StoredProcedure;
                sqlCommand.CommandText   = "Company_CheckLogin";
                sqlCommand.Parameters.Clear();
                // Credentials are bound as typed parameters rather than placed in the command
                // text.
                sqlCommand.Parameters.Add("@pLoginID", System.Data.SqlDbType.VarChar).Value = UserID;
                sqlCommand.Parameters.Add("@pPassword", System.Data.SqlDbType.VarChar).Value = Password;
                sqlCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ret_ReturnCode", System.Data.SqlDbType.Int));
                sqlCommand.Parameters["@ret_ReturnCode"].Direction = System.Data.ParameterDirection.Output;
                sqlCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ret_ErrorMsg", System.Data.SqlDbType.VarChar, 4000));
                sqlCommand.Parameters["@ret_ErrorMsg"].Direction = System.Data.ParameterDirection.Output;

                dr = sqlCommand.ExecuteReader();
                int n = 0;
                // If several rows come back, each overwrites the previous one, so the last row's
                // company wins.
                while (dr.Read())
                {
                    CompanyName = dr["COMPANY_NAME"].ToString();
                    CompanyID = dr["COMPANY_ID"].ToString();
                    n = n + 1;
                }
                // The reader is closed first because SqlClient fills output parameters only after
                // the reader is closed.
                dr.Close();

                // A null output value cannot be cast to int; the exception lands in the catch and
                // gives -1.
                iReturnCode = (int)sqlCommand.Parameters["@ret_ReturnCode"].Value;
                // Rows take precedence over the return code. With no rows, any code other than -1
                // is passed back as is, without a message.
                if (n > 0) {
                    iret = 0;
                }
                else if (iReturnCode != -1) {
                    iret = iReturnCode;
                }
                else {
                    CompanyName = "";
                    iReturnCode = (int)sqlCommand.Parameters["@ret_ReturnCode"].Value;
                    sMsg = sqlCommand.Parameters["@ret_ErrorMsg"].Value.ToString();
                    ErrorMessage = "Login"+ Environment.NewLine;
                    ErrorMessage = ErrorMessage + "STORED :Company_CheckLogin実行エラー"+ Environment.NewLine;
                    ErrorMessage = ErrorMessage + "STORED : ErrorMessage>>>" + Environment.NewLine + sMsg;
                    iret = iReturnCode;
                }



            }
            catch (Exception ex)
            {
                // The user ID is written into the message but the password is masked.
                ErrorMessage = "Company_CheckLogin(UserID="+UserID +" Password=***)"+ Environment.NewLine;
                ErrorMessage = ErrorMessage + "Exception ERROR" + Environment.NewLine;
                ErrorMessage = ErrorMessage + "Exception ErrorMessage>>>" + Environment.NewLine + ex.ToString();
                iret = -1;
            }
            
            finally
            {
                if (dr != null)
                {
                    dr.Dispose();
                }
                if (sqlCommand != null)
                {
                    sqlCommand.Dispose();
                }
                if (sqlCnn != null)
                {
                    sqlCnn.Close();
                    sqlCnn.Dispose();
                }

                if (bitC != null)
                {
                    bitC = null;
                }
            }



            return iret;

        }


        // IDispose  ***************************************************************
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The instance holds only strings, so disposal just sets the flag; Login releases its own
        /// database objects.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (!this.disposed) {
                if (disposing) {
                }
            }
            disposed = true;
        }

    }
}
