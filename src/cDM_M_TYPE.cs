/*
 * Holds type-master rows as five parallel lists (type number, two nature numbers, name and
 * priority), where one index across all the lists is one row. Count is taken from TypeNo alone, so
 * every row must be added to all five lists. Clear empties them for reuse; Dispose clears them and
 * then nulls them, after which the lists read as null.
 */
using System;
using System.Collections.Generic;

namespace JobSeekerMatching
{
    /// <summary>
    /// タイプマスタ (Type_SelectType) の行を5本の並列リストで保持する。同じ添字が同じ行。
    /// </summary>
    public class cDM_M_TYPE
    {
        /// <summary>
        /// Guards Dispose so that only its first call clears and nulls the lists.
        /// </summary>
        private bool _disposed = false;

        private List<int> _TypeNo;
        private List<int> _NatureNoPr1;
        private List<int> _NatureNoPr2;
        private List<string> _TypeName;
        private List<int> _Priority;

        public List<int> TypeNo /* タイプ番号 */
        {
            get { return _TypeNo; }
            set { _TypeNo = value; }
        }
        public List<int> NatureNoPr1 /* 表現性番号1 */
        {
            get { return _NatureNoPr1; }
            set { _NatureNoPr1 = value; }
        }
        public List<int> NatureNoPr2 /* 表現性番号2 */
        {
            get { return _NatureNoPr2; }
            set { _NatureNoPr2 = value; }
        }
        public List<string> TypeName /* タイプ名称 */
        {
            get { return _TypeName; }
            set { _TypeName = value; }
        }
        public List<int> Priority /* 優先度 */
        {
            get { return _Priority; }
            set { _Priority = value; }
        }

        public int Count
        {
            // Example: with three TypeNo entries but only two TypeName entries, Count is 3 and
            // reading TypeName[2] throws ArgumentOutOfRangeException.
            get { return this.TypeNo.Count; }
        }

        public cDM_M_TYPE()
        {
            // Each list starts empty rather than null, so Clear and Count work on a fresh
            // instance.
            this.TypeNo = new List<int>();
            this.NatureNoPr1 = new List<int>();
            this.NatureNoPr2 = new List<int>();
            this.TypeName = new List<string>();
            this.Priority = new List<int>();
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // 同じインスタンスが複数のクラスから渡されて2回Disposeされても何もしない
            if (!this._disposed)
            {
                if (disposing)
                {
                    // Clear runs before nulling, so any other holder of these list objects also
                    // sees them emptied.
                    this.Clear();
                    this.TypeNo = null;
                    this.NatureNoPr1 = null;
                    this.NatureNoPr2 = null;
                    this.TypeName = null;
                    this.Priority = null;
                }
            }
            _disposed = true;
        }

        public void Clear()
        {
            //全て初期化する。
            if (this.TypeNo != null) this.TypeNo.Clear();
            if (this.NatureNoPr1 != null) this.NatureNoPr1.Clear();
            if (this.NatureNoPr2 != null) this.NatureNoPr2.Clear();
            if (this.TypeName != null) this.TypeName.Clear();
            if (this.Priority != null) this.Priority.Clear();
        }
    }
}
