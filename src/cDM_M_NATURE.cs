/*
 * Holds nature-master rows as two parallel lists, with the number and the name at the same index.
 * Clear empties both lists for reuse, while Dispose clears them and then drops them, after which
 * the lists read as null.
 */
using System;
using System.Collections.Generic;

namespace JobSeekerMatching
{
    /// <summary>
    /// 表現性マスタ (Type_SelectNature) の行を並列リストで保持する。同じ添字が同じ行。
    /// </summary>
    public class cDM_M_NATURE
    {
        private bool _disposed = false;

        private List<int> _NatureNo;
        private List<string> _NatureName;

        public List<int> NatureNo /* 表現性番号 */
        {
            get { return _NatureNo; }
            set { _NatureNo = value; }
        }
        public List<string> NatureName /* 表現性名称 */
        {
            get { return _NatureName; }
            set { _NatureName = value; }
        }

        public cDM_M_NATURE()
        {
            this.NatureNo = new List<int>();
            this.NatureName = new List<string>();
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
                    // Clear checks each list for null, so running it before the nulling works even
                    // if a caller has set a list to null.
                    this.Clear();
                    this.NatureNo = null;
                    this.NatureName = null;
                }
            }
            _disposed = true;
        }

        public void Clear()
        {
            // Both lists are emptied together so that the index pairing still holds afterwards.
            if (this.NatureNo != null) this.NatureNo.Clear();
            if (this.NatureName != null) this.NatureName.Clear();
        }
    }
}
