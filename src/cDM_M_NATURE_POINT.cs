/*
 * Holds strength-point rows as five parallel lists: a line number, the left and right nature
 * numbers, and the left and right wording, all read at the same index. Each row needs one value
 * added to every list so that the five stay the same length. Clear empties them for reuse; Dispose
 * clears them and then sets each to null, ending use of the object.
 */
using System;
using System.Collections.Generic;

namespace JobSeekerMatching
{
    /// <summary>
    /// 強さポイント (Type_SelectNaturePoint) の行を並列リストで保持する。添字 k-1 がニーズの k 行目。
    /// NatureNameL / NatureNameR は左右の表現性番号、ActionL / ActionR は画面に出す左右の文言。
    /// </summary>
    public class cDM_M_NATURE_POINT
    {
        /// <summary>
        /// Set once Dispose has run, so a later Dispose call skips the clearing and nulling.
        /// </summary>
        private bool _disposed = false;

        private List<int> _LineNo;
        private List<int> _NatureNameL;
        private List<int> _NatureNameR;
        private List<string> _ActionL;
        private List<string> _ActionR;

        public List<int> LineNo /* 行番号 */
        {
            get { return _LineNo; }
            set { _LineNo = value; }
        }
        public List<int> NatureNameL /* 左側の表現性番号 */
        {
            get { return _NatureNameL; }
            set { _NatureNameL = value; }
        }
        public List<int> NatureNameR /* 右側の表現性番号 */
        {
            get { return _NatureNameR; }
            set { _NatureNameR = value; }
        }
        public List<string> ActionL /* 左側の文言 */
        {
            get { return _ActionL; }
            set { _ActionL = value; }
        }
        public List<string> ActionR /* 右側の文言 */
        {
            get { return _ActionR; }
            set { _ActionR = value; }
        }

        /// <summary>
        /// The constructor creates empty lists, so a new instance can be filled without null
        /// checks.
        /// </summary>
        public cDM_M_NATURE_POINT()
        {
            this.LineNo = new List<int>();
            this.NatureNameL = new List<int>();
            this.NatureNameR = new List<int>();
            this.ActionL = new List<string>();
            this.ActionR = new List<string>();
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
                    // If a list object was assigned in through a setter, its other holders see it
                    // emptied too, because Clear runs before the references are dropped.
                    this.Clear();
                    this.LineNo = null;
                    this.NatureNameL = null;
                    this.NatureNameR = null;
                    this.ActionL = null;
                    this.ActionR = null;
                }
            }
            _disposed = true;
        }

        public void Clear()
        {
            // Clear skips null lists, so it can run after Dispose without throwing.
            if (this.LineNo != null) this.LineNo.Clear();
            if (this.NatureNameL != null) this.NatureNameL.Clear();
            if (this.NatureNameR != null) this.NatureNameR.Clear();
            if (this.ActionL != null) this.ActionL.Clear();
            if (this.ActionR != null) this.ActionR.Clear();
        }
    }
}
