/*
 * Appends timestamped entries to a Shift_JIS text file. The file's path is held in a static
 * property that every request in the application shares. Login.Page_Load sets it from the
 * LogFilePath app setting, and Login.ErrorProc calls WriteLog.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using bitCommon;
using System.IO;


using System.Web;

namespace JobSeekerMatching
{
    // ログファイルをWriteするクラス
    public class CommonLogFile
    {
        private static string _FilePath;

        //ファイルPathのプロパティ


        public static string FilePath
        {
            get { return _FilePath; }
            set { _FilePath = value; }
        }


        public static void WriteLog(string message)
        {

            //Shift_JISにしないと文字化けする
            Encoding enc = Encoding.GetEncoding("Shift_JIS");

            //追加書込み,Shift-JISで書き込むために,Encを指定 (書込みが例外になってもusingで閉じる)
            using (StreamWriter sw = new StreamWriter(FilePath, true, enc))
            {
                //テキストを書いて,改行
                sw.WriteLine(DateTime.Now.ToString());
                sw.WriteLine(message);
                // Two blank lines separate one entry from the next.
                sw.WriteLine("");
                sw.WriteLine("");

                sw.Close();
            }
        }
    }
}
