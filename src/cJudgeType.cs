/*
 * Scores a set of answers coded 1 to 6 against four natures and turns the ranking into one or more
 * type numbers with priorities. Callers fill lstType, listNatureP and listNeedsAction, then call
 * JudgeType. JudgeType first runs calcNaturePoint, which accumulates, filters and sorts the four
 * scores in lstCalcPoint. It then runs JudgeTypeMain, which picks a judge number from the gaps
 * between the top scores and looks up types by ordered pairs of nature IDs. Results are appended
 * to the parallel lists listJudgeType and listJudgePriority. Scoring mutates lstCalcPoint and
 * results accumulate, so Clear must run between judgements.
 */
using bitCommon;


using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Linq;
using System.Web;
using System.Data.SqlClient;

namespace JobSeekerMatching
{
    /// <summary>
    /// Holds the inputs, intermediate scores and results for one judgement; nothing is reset
    /// automatically between calls to JudgeType.
    /// </summary>
    public class cJudgeType
    {
        // Flag: Has Dispose already been called?
        bool disposed = false;

        // DB body of 採点基準
        public cDM_M_TYPE lstType { get; set; }
        // DB body of どっちが強い？
        public cDM_M_NATURE lstNature { get; set; }
        // DB body of 強さポイント
        public cDM_M_NATURE_POINT listNatureP { get; set; }

        // List of body of 回答
        public List<int> listNeedsAction { get; set; }
        // List of body of 判断番号計算適用パターン
        public List<int> listJudgeType { get; set; }
        // List of body of 判断番号計算適用優先順位
        public List<int> listJudgePriority { get; set; }

        /// <summary>
        /// One score per nature ID 1 to 4. calcNaturePoint indexes it by ID-1 while adding, then
        /// removes non-positive entries and sorts it, so afterwards it may be shorter and positions
        /// no longer match IDs.
        /// </summary>
        private List<CalcPoint> lstCalcPoint;

        // List Count
        public int Count { get { return listJudgeType.Count; } }

        private string _ErrorMessage;
        /// <summary>
        /// Set to a step name plus the exception text when a step fails; cleared by the constructor
        /// and Clear but not by JudgeType.
        /// </summary>
        public string ErrorMessage
        {
            get { return _ErrorMessage; }
            set { _ErrorMessage = value; }
        }


        // Constructor *************************************************************
        public cJudgeType()
        {
            // An exception here is stored in ErrorMessage rather than thrown, so a caller should
            // check ErrorMessage after construction.
            try
            {
                ErrorMessage = "";
                lstType = new cDM_M_TYPE();
                lstNature = new cDM_M_NATURE();
                listNatureP = new cDM_M_NATURE_POINT();
                listNeedsAction = new List<int>();
                listJudgeType = new List<int>();
                listJudgePriority = new List<int>();

                lstCalcPoint = new List<CalcPoint>();

                // List clarification
                for (int i = 1; i <= 4; i++) {
                    // Entries are added in ID order, so the entry for ID k sits at index k-1,
                    // which the scoring loop relies on.
                    lstCalcPoint.Add(new CalcPoint());
                    lstCalcPoint[i - 1].ID    = i;
                    lstCalcPoint[i - 1].point = 0;
                }
            }
            catch (Exception ex)
            {
                ErrorMessage =    "cJudgeType New " + Environment.NewLine;
                ErrorMessage = ErrorMessage + "Exception ERROR" + Environment.NewLine;
                ErrorMessage = ErrorMessage + "Exception ErrorMessage>>>" + Environment.NewLine + ex.ToString();
            }
        }






        // lstCalcPoint 
        private class CalcPoint {
            private int _ID;
            public int ID
            {
                get { return _ID; }
                set { _ID = value; }
            }
            private int _point;
            public  int point
            {
                get { return _point; }
                set { _point = value; }
            }
        }







        // IDispose  ***************************************************************
        public void Dispose() {
            // Disposes the three table objects and clears and nulls the lists; afterwards Count
            // and Clear throw, and JudgeType returns false.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing) {
            if (!this.disposed) {
                if (disposing) {
                    if (lstType != null) {
                        lstType.Dispose();
                        lstType = null;
                    }
                    if (lstNature != null) {
                        lstNature.Dispose();
                        lstNature = null;
                    }
                    if (listNatureP != null) {
                        listNatureP.Dispose();
                        listNatureP = null;
                    }
                    if (listNeedsAction != null) {
                        listNeedsAction.Clear();
                        listNeedsAction = null;
                    }
                    if (lstCalcPoint != null) {
                        lstCalcPoint.Clear();
                        lstCalcPoint = null;
                    }
                    if (listJudgeType != null) {
                        listJudgeType.Clear();
                        listJudgeType = null;
                    }
                    if (listJudgePriority != null) {
                        listJudgePriority.Clear();
                        listJudgePriority = null;
                    }
                }
            }
            // The flag is set even when called with false, so any later call does nothing.
            disposed = true;
        }


        /// <summary>
        /// Resets inputs and results in place and rebuilds the four zero scores with IDs 1 to 4.
        /// This is required before reusing the instance, because scoring removes entries from
        /// lstCalcPoint and results are appended. It must not follow Dispose, since lstCalcPoint is
        /// null then.
        /// </summary>
        public void Clear() {
            ErrorMessage = "";

            if (lstType != null) lstType.Clear();
            if (lstNature != null) lstNature.Clear();
            if (listNatureP != null) listNatureP.Clear();

            if (listNeedsAction != null) listNeedsAction.Clear();
            if (listJudgeType != null) listJudgeType.Clear();
            if (listJudgePriority != null) listJudgePriority.Clear();

            lstCalcPoint.Clear();
            for (int i = 1; i <= 4; i++) {
                lstCalcPoint.Add(new CalcPoint());
                lstCalcPoint[i - 1].ID = i;
                lstCalcPoint[i - 1].point = 0;
            }
        }




        // Judge Type *****************************************************************
        public bool JudgeType() {
            // Order matters: JudgeTypeMain reads lstCalcPoint only after calcNaturePoint has
            // filtered and sorted it. True means at least one type was found.
            try {
                if (!calcNaturePoint()) {
                    return false;
                }

                if (!JudgeTypeMain()) {
                    return false;
                }

                return true;
            }
            catch (Exception) {
                return false;
            }
        }







        // 強さポイント *******************************************************************
        private bool calcNaturePoint() {
            // Each answer n names a pair of natures, NatureNameL[n] and NatureNameR[n], which must
            // be IDs 1 to 4. Answers 1 to 3 lean left with weights 10, 6 and 3, and answers 4 to 6
            // lean right with weights 3, 6 and 10. The favoured side gains the weight and the
            // other side loses 2. Any other answer value adds nothing. An out-of-range ID or a
            // missing pair entry throws, and the method returns false with ErrorMessage set.
            try {
                int NatureNo;
                int NatureTo;
                int point;

                for (int n = 0; n <= (listNeedsAction.Count - 1); n++) {
                    if (listNeedsAction[n] == 1 ||
                        listNeedsAction[n] == 2 ||
                        listNeedsAction[n] == 3) {
                        NatureNo = listNatureP.NatureNameL[n];
                        point = 0;
                        switch (listNeedsAction[n]) {
                            case 1:
                                point = 10;
                                break;
                            case 2:
                                point = 6;
                                break;
                            case 3:
                                point = 3;
                                break;
                        }

                        // Answer index 4 is damped when it repeats answer index 0. A matching 1, 2
                        // or 3 scores 6, 3 or 0 instead of 10, 6 or 3, while the -2 on the other
                        // side still applies.
                        if (n == 4) {
                            switch (listNeedsAction[n]) {
                                case 1:
                                    if (listNeedsAction[0] == 1) point = 6;
                                    break;
                                case 2:
                                    if (listNeedsAction[0] == 2) point = 3;
                                    break;
                                case 3:
                                    if (listNeedsAction[0] == 3) point = 0;
                                    break;
                            }
                        }

                        // Answer index 6 is damped the same way against answer index 1.
                        if (n == 6) {
                            switch (listNeedsAction[n]) {
                                case 1:
                                    if (listNeedsAction[1] == 1) point = 6;
                                    break;
                                case 2:
                                    if (listNeedsAction[1] == 2) point = 3;
                                    break;
                                case 3:
                                    if (listNeedsAction[1] == 3) point = 0;
                                    break;
                            }
                        }

                        // Example: answer 2 on a question whose left nature is 3 and right is 1
                        // adds 6 to ID 3 and subtracts 2 from ID 1.
                        lstCalcPoint[NatureNo - 1].point = lstCalcPoint[NatureNo - 1].point + point;

                        NatureTo = listNatureP.NatureNameR[n];
                        lstCalcPoint[NatureTo - 1].point = lstCalcPoint[NatureTo - 1].point + (-2);
                    }
                    else if (listNeedsAction[n] == 4 ||
                            listNeedsAction[n] == 5 ||
                            listNeedsAction[n] == 6) {
                        NatureTo = listNatureP.NatureNameR[n];
                        point = 0;
                        switch (listNeedsAction[n]) {
                            case 4:
                                point = 3;
                                break;
                            case 5:
                                point = 6;
                                break;
                            case 6:
                                point = 10;
                                break;
                        }

                        // Mirrors the left-side damping: a matching 4, 5 or 6 scores 0, 3 or 6
                        // instead of 3, 6 or 10.
                        if (n == 4) {
                            switch (listNeedsAction[n]) {
                                case 4:
                                    if (listNeedsAction[0] == 4) point = 0;
                                    break;
                                case 5:
                                    if (listNeedsAction[0] == 5) point = 3;
                                    break;
                                case 6:
                                    if (listNeedsAction[0] == 6) point = 6;
                                    break;
                            }
                        }

                        if (n == 6) {
                            switch (listNeedsAction[n]) {
                                case 4:
                                    if (listNeedsAction[1] == 4) point = 0;
                                    break;
                                case 5:
                                    if (listNeedsAction[1] == 5) point = 3;
                                    break;
                                case 6:
                                    if (listNeedsAction[1] == 6) point = 6;
                                    break;
                            }
                        }

                        lstCalcPoint[NatureTo - 1].point = lstCalcPoint[NatureTo - 1].point + point;

                        NatureNo = listNatureP.NatureNameL[n];
                        lstCalcPoint[NatureNo - 1].point = lstCalcPoint[NatureNo - 1].point + (-2);
                    }
                }

                // Remove 0 points
                for (int n = 0; n <= (lstCalcPoint.Count - 1); n++) {
                    // Drops every nature whose total is zero or negative, stepping n back after
                    // each removal so the following entry is not skipped. All four can go, leaving
                    // an empty list.
                    if (!(lstCalcPoint[n].point > 0)) {
                        lstCalcPoint.RemoveAt(n);
                        n--;
                    }
                }
                // Highest total first. List.Sort is not stable, so tied natures may come out in
                // either order, which changes which ordered pairs are looked up later.
                lstCalcPoint.Sort((a, b) => b.point - a.point);

                return true;
            }
            catch (Exception ex) {
                ErrorMessage = "calcNaturePoint " + Environment.NewLine;
                ErrorMessage = ErrorMessage + "Exception ERROR" + Environment.NewLine;
                ErrorMessage = ErrorMessage + "Exception ErrorMessage>>>" + Environment.NewLine + ex.ToString();
                return false;
            }
        }







        // 採点基準 *************************************************************************
        private bool JudgeTypeMain() {
            // Fails when no positive judge number comes back, when the lookup fails, or when no
            // type row matched any pair, because getType itself succeeds even with no matches.
            int JudgeNo=-1;

            try {
                JudgeNo = getJudgeNo();
                if (!(JudgeNo>0)) return false;

                if (!getType(JudgeNo)) return false;

                if (!(listJudgeType.Count > 0)) return false;

                return true;
            }
            catch (Exception ex) {
                ErrorMessage = "JudgeTypeMain " + Environment.NewLine;
                ErrorMessage = ErrorMessage + "Exception ERROR" + Environment.NewLine;
                ErrorMessage = ErrorMessage + "Exception ErrorMessage>>>" + Environment.NewLine + ex.ToString();
                return false;
            }
        }



        /// <summary>
        /// With sorted totals p0 ≥ p1 ≥ p2, btwinN1 means p0-p1 ≤ 2, btwinN2 means p0-p2 ≤ 2, bDiff
        /// means p0-p1 ≥ 12, and b1and2 means p1-p2 ≤ 4. A flag stays false when too few natures
        /// remain for its comparison.
        /// </summary>
        private int getJudgeNo() {
            bool btwinN1 = false;  // DATA2 - DATA3 <=2
            bool btwinN2 = false;  // DATA2 - DATA4 <=2
            bool bDiff = false;    // DATA2 - DATA3 >=12
            bool b1and2 = false;   // DATA3 - DATA4 <=4
            int iJudgeNo = -1;

            try {
                if (!(lstCalcPoint.Count < 2)) {
                    if (!((lstCalcPoint[0].point - lstCalcPoint[1].point) > 2)) btwinN1 = true;
                }

                if (!(lstCalcPoint.Count < 3)) {
                    if (!((lstCalcPoint[0].point - lstCalcPoint[2].point) > 2)) btwinN2 = true;
                }

                if (!(lstCalcPoint.Count < 2)) {
                    if (!((lstCalcPoint[0].point - lstCalcPoint[1].point) < 12)) bDiff = true;
                }

                if (!(lstCalcPoint.Count < 3)) {
                    if (!((lstCalcPoint[1].point - lstCalcPoint[2].point) > 4)) b1and2 = true;
                }

                // Example: totals 14, 13, 5 set only btwinN1 (gaps 1, 9 and 8), giving 3. Totals
                // 10, 4, 1 set only b1and2, giving 6. Any combination not listed falls through to
                // 1, including when one or no nature remains.
                if ((btwinN1 && !btwinN2 && !bDiff && !b1and2) == true) 
                    iJudgeNo = 3;
                else if ((!btwinN1 && btwinN2 && !bDiff && !b1and2) == true)
                    iJudgeNo = 4;
                else if ((!btwinN1 && !btwinN2 && bDiff && !b1and2) == true)
                    iJudgeNo = 5;
                else if (((!btwinN1 && !btwinN2 && !bDiff &&  b1and2))==true )
                    iJudgeNo = 6;
                else if ((btwinN1 && btwinN2 && !bDiff && !b1and2) == true)
                    iJudgeNo = 4;
                else if ((btwinN1 && !btwinN2 && !bDiff && b1and2) == true)
                    iJudgeNo = 3;
                else if ((!btwinN1 && btwinN2 && !bDiff && b1and2) == true)
                    iJudgeNo = 4;
                else if ((btwinN1 && btwinN2 && !bDiff && b1and2) == true)
                    iJudgeNo = 4;
                else if ((!btwinN1 && !btwinN2 && bDiff && b1and2) == true) {
                    // A wide lead combined with a close second and third splits on the lead.
                    // Totals 30, 8, 5 have a lead of 22 and give 5, while 20, 6, 3 have a lead of
                    // 14 and give 6.
                    if (!((lstCalcPoint[0].point - lstCalcPoint[1].point) < 20))
                        iJudgeNo = 5;
                    else
                        iJudgeNo = 6;
                }
                else
                    iJudgeNo = 1;

                return iJudgeNo;
            }
            catch (Exception ex) {
                ErrorMessage = "getJudgeNo " + Environment.NewLine;
                ErrorMessage = ErrorMessage + "Exception ERROR" + Environment.NewLine;
                ErrorMessage = ErrorMessage + "Exception ErrorMessage>>>" + Environment.NewLine + ex.ToString();
                return -1;
            }
        }



        /// <summary>
        /// Turns the judge number into ordered nature-ID pairs from the sorted list and appends
        /// each matching type and priority. Number 1 looks up the top pair, 3 both orders of the
        /// top two, and 4 both orders of every pair among the top three. Number 5 pairs the top
        /// nature with itself, and 6 pairs the top nature with the second and with the third.
        /// Unmatched pairs add nothing, so both result lists stay the same length. With 1 and fewer
        /// than two natures left, indexing throws and the method returns false.
        /// </summary>
        private bool getType(int iJudgeNo) {
            // These are reused across lookups but read only after a successful match, so stale
            // values from an earlier pair are never appended.
            int iTypeNo = 0;
            int iPriorty = 0;

            try {
                bool wf;
                switch (iJudgeNo) {

                    case 1:
                        wf = getlistType(lstCalcPoint[0].ID, lstCalcPoint[1].ID, ref iTypeNo, ref iPriorty);
                        if (wf == true) {
                            listJudgeType.Add(iTypeNo);
                            listJudgePriority.Add(iPriorty);
                        }
                        break;

                    case 3:
                        wf = getlistType(lstCalcPoint[0].ID, lstCalcPoint[1].ID, ref iTypeNo, ref iPriorty);
                        if (wf == true) {
                            listJudgeType.Add(iTypeNo);
                            listJudgePriority.Add(iPriorty);
                        }
                        wf = getlistType(lstCalcPoint[1].ID, lstCalcPoint[0].ID, ref iTypeNo, ref iPriorty);
                        if (wf == true) {
                            listJudgeType.Add(iTypeNo);
                            listJudgePriority.Add(iPriorty);
                        }

                        break;
                    case 4:
                        wf = getlistType(lstCalcPoint[0].ID, lstCalcPoint[1].ID, ref iTypeNo, ref iPriorty);
                        if (wf == true) {
                            listJudgeType.Add(iTypeNo);
                            listJudgePriority.Add(iPriorty);
                        }
                        wf = getlistType(lstCalcPoint[1].ID, lstCalcPoint[0].ID, ref iTypeNo, ref iPriorty);
                        if (wf == true) {
                            listJudgeType.Add(iTypeNo);
                            listJudgePriority.Add(iPriorty);
                        }
                        wf = getlistType(lstCalcPoint[0].ID, lstCalcPoint[2].ID, ref iTypeNo, ref iPriorty);
                        if (wf == true) {
                            listJudgeType.Add(iTypeNo);
                            listJudgePriority.Add(iPriorty);
                        }
                        wf = getlistType(lstCalcPoint[2].ID, lstCalcPoint[0].ID, ref iTypeNo, ref iPriorty);
                        if (wf == true) {
                            listJudgeType.Add(iTypeNo);
                            listJudgePriority.Add(iPriorty);
                        }
                        wf = getlistType(lstCalcPoint[1].ID, lstCalcPoint[2].ID, ref iTypeNo, ref iPriorty);
                        if (wf == true) {
                            listJudgeType.Add(iTypeNo);
                            listJudgePriority.Add(iPriorty);
                        }
                        wf = getlistType(lstCalcPoint[2].ID, lstCalcPoint[1].ID, ref iTypeNo, ref iPriorty);
                        if (wf == true) {
                            listJudgeType.Add(iTypeNo);
                            listJudgePriority.Add(iPriorty);
                        }

                        break;
                    case 5:
                        wf = getlistType(lstCalcPoint[0].ID, lstCalcPoint[0].ID, ref iTypeNo, ref iPriorty);
                        if (wf == true) {
                            listJudgeType.Add(iTypeNo);
                            listJudgePriority.Add(iPriorty);
                        }

                        break;
                    case 6:
                        wf = getlistType(lstCalcPoint[0].ID, lstCalcPoint[1].ID, ref iTypeNo, ref iPriorty);
                        if (wf == true) {
                            listJudgeType.Add(iTypeNo);
                            listJudgePriority.Add(iPriorty);
                        }
                        wf = getlistType(lstCalcPoint[0].ID, lstCalcPoint[2].ID, ref iTypeNo, ref iPriorty);
                        if (wf == true) {
                            listJudgeType.Add(iTypeNo);
                            listJudgePriority.Add(iPriorty);
                        }

                        break;

                }

                return true;
            }
            catch (Exception ex) {
                ErrorMessage = "getType " + Environment.NewLine;
                ErrorMessage = ErrorMessage + "Exception ERROR" + Environment.NewLine;
                ErrorMessage = ErrorMessage + "Exception ErrorMessage>>>" + Environment.NewLine + ex.ToString();
                return false;
            }
        }






        /// <summary>
        /// Scans the type table's parallel columns for the first row whose first and second nature
        /// numbers equal pr1 and pr2 in that order, so swapped arguments find a different row. With
        /// no match the ref values are left unchanged and the method returns false.
        /// </summary>
        private bool getlistType(int pr1,int pr2,ref int iTypeNo, ref int iPriorty) {
            for (int i = 0; i <= (lstType.Count - 1); i++) {
                if (lstType.NatureNoPr1[i] == pr1 &&
                    lstType.NatureNoPr2[i] == pr2) {
                    iTypeNo = lstType.TypeNo[i];
                    iPriorty = lstType.Priority[i];
                    return true;
                }
            }
            
            return false;
        }



    }
}
