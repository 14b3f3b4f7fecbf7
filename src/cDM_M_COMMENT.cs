/*
 * Holds comment-master rows as three parallel lists, where index i of Rank, TypeNo and Comment
 * together form one row, so every row must add one value to all three lists. Dispose empties the
 * lists and then drops them.
 */
using System;
using System.Collections.Generic;

namespace JobSeekerMatching
{
    /// <summary>
    /// コメントマスタ (Type_SelectComment) の行を並列リストで保持する。同じ添字が同じ行。
    /// TypeNo はランクAではタイプ番号、ランクB・C・Dでは表現性番号。
    /// </summary>
    public class cDM_M_COMMENT
    {
        private bool _disposed = false;

        private List<string> _Rank;
        private List<int> _TypeNo;
        private List<string> _Comment;

        public List<string> Rank /* ランク */
        {
            get { return _Rank; }
            set { _Rank = value; }
        }
        public List<int> TypeNo /* タイプ番号 */
        {
            get { return _TypeNo; }
            set { _TypeNo = value; }
        }
        public List<string> Comment /* 表示コメント */
        {
            get { return _Comment; }
            set { _Comment = value; }
        }

        public int Count
        {
            // Count reads only Rank, so it matches the other lists only while all three have the
            // same length, and it must not be read after Dispose, when Rank is null.
            get { return this.Rank.Count; }
        }

        public cDM_M_COMMENT()
        {
            this.Rank = new List<string>();
            this.TypeNo = new List<int>();
            this.Comment = new List<string>();
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // 2回目のDisposeは何もしない
            if (!this._disposed)
            {
                if (disposing)
                {
                    if (this.Rank != null) this.Rank.Clear();
                    if (this.TypeNo != null) this.TypeNo.Clear();
                    if (this.Comment != null) this.Comment.Clear();
                    // Once the lists are nulled, no member may be used again; the flag set below
                    // makes a second Dispose call skip this block.
                    this.Rank = null;
                    this.TypeNo = null;
                    this.Comment = null;
                }
            }
            _disposed = true;
        }
    }
}
