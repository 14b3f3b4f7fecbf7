/*
 * Decrypts the SqlConnectionString app setting with the bitCommon Encryption class and returns the
 * resulting connection string. No failure reaches the caller as an exception:
 * getSqlConnectingString returns an empty string and puts the details in ErrorMessage. Callers
 * such as cTypeData.select_M_TYPE therefore test for "" and then read ErrorMessage. The Dispose
 * pair follows the usual pattern but releases nothing.
 */
using System;
using System.Configuration;
using bitCommon;

namespace JobSeekerMatching
{
    public class Common
    {
        
        private string _ErrorMessage;
        private bool _disposed = false;

              


        public string ErrorMessage
        {
            get { return _ErrorMessage; }
            set { _ErrorMessage = value; }
        }

        public string getSqlConnectingString()
        {
            string rtn = "";

            Encryption enc;

            try
            {
                enc = new Encryption();
                string src = ConfigurationManager.AppSettings["SqlConnectionString"];
                rtn = enc.Decrypt(src);
                return rtn;
            }
            catch (System.Exception ex)
            {
                this.ErrorMessage = "getSqlConnectingString " + Environment.NewLine;
                this.ErrorMessage = this.ErrorMessage + "Exception ERROR" + Environment.NewLine;
                this.ErrorMessage = this.ErrorMessage + "Exception ErrorMessage>>>" + Environment.NewLine + ex.ToString();
                // An empty string is the failure signal, so a decrypt that really produced ""
                // would look like a failure to callers.
                return "";
            }
            finally
            {
                enc = null;
            }

        }


        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this._disposed)
            {
                if (disposing)
                {
                }
            }
                _disposed = true;
        }
    }
}
