/*
 * Holds matching-type judgement data in seven separate lists: six of ints and one of strings, with
 * names prefixed C or P. The constructor allocates every list, Clear empties them in place for
 * reuse, and Dispose empties them and then drops them. Nothing in the class keeps the lists the
 * same length. Count reports only CJudgeType, so it describes the other lists only if callers fill
 * them together.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using bitCommon;

namespace JobSeekerMatching
{   
    public class cMATCHING_TYPE
    {
        private bool _disposed = false;

        /// <summary>
        /// Callers fill and read these lists; the class itself only creates, clears and releases
        /// them.
        /// </summary>
        private List<int> _CJudgeType;
        private List<int> _CJudgeNatureT;
        private List<int> _CJudgeNatureY;
        private List<int> _PJudgeType;
        private List<int> _PJudgeNatureT;
        private List<int> _PJudgeNatureY;
        private List<string> _JudgeMatching;

        private string _ErrorMessage;


        /// <summary>
        /// Each setter replaces the whole list, so null can be stored. Clear then skips that list,
        /// and a null CJudgeType makes Count throw a NullReferenceException.
        /// </summary>
        public List<int> CJudgeType
        {
            get { return _CJudgeType; }
            set { _CJudgeType = value; }
        }
        public List<int> CJudgeNatureT
        {
            get { return _CJudgeNatureT; }
            set { _CJudgeNatureT = value; }
        }
        public List<int> CJudgeNatureY
        {
            get { return _CJudgeNatureY; }
            set { _CJudgeNatureY = value; }
        }
        public List<int> PJudgeType
        {
            get { return _PJudgeType; }
            set { _PJudgeType = value; }
        }
        public List<int> PJudgeNatureT
        {
            get { return _PJudgeNatureT; }
            set { _PJudgeNatureT = value; }
        }
        public List<int> PJudgeNatureY
        {
            get { return _PJudgeNatureY; }
            set { _PJudgeNatureY = value; }
        }
        public List<string> JudgeMatching
        {
            get { return _JudgeMatching; }
            set { _JudgeMatching = value; }
        }



        /// <summary>
        /// Example: after three values are added to CJudgeType and two to JudgeMatching, Count is
        /// 3. After Dispose, CJudgeType is null and reading Count throws.
        /// </summary>
        public int Count
        {
            get { return this.CJudgeType.Count; }
        }

        public string ErrorMessage
        {
            get { return _ErrorMessage; }
            set { _ErrorMessage = value; }
        }

        /// <summary>
        /// The catch can only see a failure during list allocation. It writes the text to
        /// ErrorMessage instead of throwing, so a caller learns of it only by checking
        /// ErrorMessage.
        /// </summary>
        public cMATCHING_TYPE()
        {
            //マッチングタイプ判定情報クラスのNEW
            try
            {
                this.ErrorMessage = "";
                this.CJudgeType = new List<int>();
                this.CJudgeNatureT = new List<int>();
                this.CJudgeNatureY = new List<int>();
                this.PJudgeType = new List<int>();
                this.PJudgeNatureT = new List<int>();
                this.PJudgeNatureY = new List<int>();
                this.JudgeMatching = new List<string>();

            }
            catch (System.Exception Ex)
            {
                ErrorMessage = "cMatchType New " + Environment.NewLine;
                ErrorMessage = ErrorMessage + "Exception ERROR" + Environment.NewLine;
                ErrorMessage = ErrorMessage + "Exception ErrorMessage>>>" + Environment.NewLine + Ex.ToString();

            }
        }


        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Each list is cleared before its reference is dropped. _disposed is set outside the
        /// check, so a second call finds it true and does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this._disposed)
            {
                if (disposing)
                {
                    //コールクションクラスのDispose
                    if( CJudgeType != null )
                    {
                        CJudgeType.Clear();
                        this.CJudgeType = null;
                    }
                    if (CJudgeNatureT != null)
                    {
                        CJudgeNatureT.Clear();
                        this.CJudgeNatureT = null;
                    }
                    if (CJudgeNatureY != null)
                    {
                        CJudgeNatureY.Clear();
                        this.CJudgeNatureY = null;
                    }
                    if (PJudgeType != null)
                    {
                        PJudgeType.Clear();
                        this.PJudgeType = null;
                    }
                    if (PJudgeNatureT != null)
                    {
                        PJudgeNatureT.Clear();
                        this.PJudgeNatureT = null;
                    }
                    if (PJudgeNatureY != null)
                    {
                        PJudgeNatureY.Clear();
                        this.PJudgeNatureY = null;
                    }
                    if (JudgeMatching != null)
                    {
                        JudgeMatching.Clear();
                        this.JudgeMatching = null;
                    }
                }
                    // Indicate that the instance has been disposed.
            }
                _disposed = true;
        }

        /// <summary>
        /// Unlike Dispose, Clear keeps the list objects so the instance can be filled again. It
        /// also resets ErrorMessage to an empty string.
        /// </summary>
        public void Clear()
        {
            //判定情報を全て初期化する。
            this.ErrorMessage = "";
            // The null checks let Clear run after Dispose, or after a setter stored null, without
            // throwing.
            if (this.JudgeMatching != null) this.JudgeMatching.Clear();
            if (this.CJudgeType     != null) this.CJudgeType.Clear();
            if (this.CJudgeNatureT  != null) this.CJudgeNatureT.Clear();
            if (this.CJudgeNatureY != null) this.CJudgeNatureY.Clear();
            if (this.PJudgeType != null) this.PJudgeType.Clear();
            if (this.PJudgeNatureT != null) this.PJudgeNatureT.Clear();
            if (this.PJudgeNatureY != null) this.PJudgeNatureY.Clear();
        }
    }
}
