/*
 * Checks how cJudgeType turns eight need answers into company types and their priorities. Each
 * case builds a 16-type master and eight trait-pair lines in memory, so the result depends only on
 * the answers and the scoring rules. Each theory case pins one selection pattern, and the last
 * test shows the failure path.
 */
using System.Linq;
using JobSeekerMatching;
using Xunit;

/// <summary>
/// cJudgeType: ニーズの回答から会社側のタイプを決める規則。マスタはテストで与える
/// (db/ と同じ並び: 表現性1〜4、タイプ番号 = (表現性1-1)*4 + 表現性2、8行の左右の表現性)。
/// </summary>
public class JudgeTypeTests
{
    static readonly int[] LineL = { 1, 3, 1, 2, 1, 1, 3, 2 };
    static readonly int[] LineR = { 2, 4, 3, 4, 2, 4, 4, 3 };

    static cJudgeType Judge(string answers)
    {
        var judge = new cJudgeType();
        for (int pr1 = 1; pr1 <= 4; pr1++)
            for (int pr2 = 1; pr2 <= 4; pr2++)
            {
                // Type numbers follow from the two traits: pr1 3 and pr2 4 give (3-1)*4+4 = 12.
                judge.lstType.TypeNo.Add((pr1 - 1) * 4 + pr2);
                judge.lstType.NatureNoPr1.Add(pr1);
                judge.lstType.NatureNoPr2.Add(pr2);
                judge.lstType.TypeName.Add("");
                // Types whose two traits match (1, 6, 11 and 16) get priority 1 and all others get
                // 2, and the listJudgePriority check below depends on this.
                judge.lstType.Priority.Add(pr1 == pr2 ? 1 : 2);
            }
        for (int k = 0; k < 8; k++)
        {
            judge.listNatureP.LineNo.Add(k + 1);
            judge.listNatureP.NatureNameL.Add(LineL[k]);
            judge.listNatureP.NatureNameR.Add(LineR[k]);
        }
        foreach (char c in answers) judge.listNeedsAction.Add(c - '0');
        return judge;
    }

    [Theory]
    // 左1〜3は 10/6/3、他方に -2。-2 がなければ 36,20,16 で [2,3] になる (パターン5)
    [InlineData("11111111", new[] { 1 })]
    // 右4〜6は 3/6/10、他方に -2 (パターン5)
    [InlineData("66666666", new[] { 16 })]
    // 7行目は2行目と同じ回答で一段下がる: 下がらなければ思考力が 28 で [3]
    [InlineData("11111116", new[] { 1 })]
    // 5行目は1行目と同じ回答で一段下がる: 32,24,4 でパターン1 (下がらなければ [1])
    [InlineData("11111216", new[] { 3 })]
    // パターン3: 上位2つが 2 以内 (26,24) で両方向
    [InlineData("11113316", new[] { 3, 9 })]
    // パターン4: 上位3つが近い (14,13,12) で全ての組
    [InlineData("11324312", new[] { 2, 5, 3, 9, 7, 10 })]
    // パターン6: 1位が 12 以上離れ (32)、2位と3位が 4 以内 (16,12)、差が 20 未満
    [InlineData("11111211", new[] { 2, 3 })]
    public void JudgeType_picks_the_company_types_by_the_points_and_the_pattern(string answers, int[] expected)
    {
        var judge = Judge(answers);

        Assert.True(judge.JudgeType(), judge.ErrorMessage);
        Assert.Equal(expected, judge.listJudgeType.ToArray());
        Assert.Equal(judge.listJudgeType.Select(t => t == 1 || t == 6 || t == 11 || t == 16 ? 1 : 2), judge.listJudgePriority);
    }

    [Fact]
    public void JudgeType_fails_when_the_pattern_needs_more_scoring_traits_than_there_are()
    {
        // 点が正なのは行動力だけ: パターン1は2つ目を読めず false
        var judge = Judge("13141132");

        // On failure ErrorMessage names getType and listJudgeType stays empty.
        Assert.False(judge.JudgeType());
        Assert.Contains("getType", judge.ErrorMessage);
        Assert.Empty(judge.listJudgeType);
    }
}
