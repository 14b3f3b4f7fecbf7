/*
 * Runs the business classes directly against the test database and checks their return codes and
 * loaded fields. The matching tests feed cJudgeType's result lists into cMatching the way a page
 * would. They can also pass company types straight to cMatching through the Comments helper, which
 * shows how each grade chooses its comment. Each test builds its own objects, so no state carries
 * over between tests.
 */
using System.Collections.Generic;
using System.Linq;
using JobSeekerMatching;
using Xunit;

/// <summary>
/// データベースを使うクラス: Common → 暗号化した設定 → SqlClient → SQL Server の代わり → MariaDB (db/ のデータ)。
/// scripts/test.sh が全部を起動してから流す。
/// </summary>
public class DatabaseTests
{
    [Fact]
    public void Login_returns_0_with_the_company_1_for_an_unknown_ID_and_2_for_a_wrong_password()
    {
        // A right ID and password return 0 and fill in the company ID and name.
        var login = new cLogin { UserID = "sakura", Password = "sakura123" };
        Assert.Equal(0, login.Login());
        Assert.Equal("C001", login.CompanyID);
        Assert.Equal("株式会社さくら商事", login.CompanyName);

        // An unknown ID returns 1 whatever the password is, and a known ID with a wrong password
        // returns 2.
        Assert.Equal(1, new cLogin { UserID = "nobody", Password = "sakura123" }.Login());
        Assert.Equal(2, new cLogin { UserID = "sakura", Password = "midori456" }.Login());
    }

    [Fact]
    public void TypeData_holds_the_type_master_in_order()
    {
        var data = new cTypeData();

        Assert.Equal("", data.ErrorMessage);
        // Loading fills 16 types numbered 1 to 16 in order, and ErrorMessage stays empty when
        // loading succeeds.
        Assert.Equal(Enumerable.Range(1, 16), data.lstType.TypeNo);
        Assert.Equal("行動力タイプ", data.lstType.TypeName[0]);
        Assert.Equal("創造性タイプ", data.lstType.TypeName[15]);
    }

    /// <summary>MatchingList.MatchingType と同じつなぎ方: 回答 → 会社タイプ → Judge_Evaluation → 評価とコメント。</summary>
    [Fact]
    public void Answers_lead_through_the_company_types_to_the_grade_and_the_comments()
    {
        var data = new cMatchingData();
        var judge = new cJudgeType();
        var matching = new cMatching();
        Assert.Equal("", data.ErrorMessage);

        // Each character of the string becomes one answer, so all eight need lines get 1.
        foreach (char c in "11111111") judge.listNeedsAction.Add(c - '0');
        // The judge reads the master lists of the same cMatchingData that cMatching uses, so both
        // work from one set of loaded rows.
        judge.lstType = data.lstType;
        judge.lstNature = data.lstNature;
        judge.listNatureP = data.lstNatureP;
        Assert.True(judge.JudgeType(), judge.ErrorMessage);

        matching.clsMatchingData = data;
        // These assignments share the judge's result lists instead of copying them, so the check
        // on listTypeCompany below checks what JudgeType produced.
        matching.listTypeCompany = judge.listJudgeType;
        matching.listTypePriority = judge.listJudgePriority;
        matching.listTypeJobSeeker.Add(12);
        Assert.True(matching.Matching(), matching.ErrorMessage);

        Assert.Equal(new[] { 1 }, matching.listTypeCompany);
        Assert.Equal(new[] { "D" }, matching.lstMatchType.JudgeMatching);
        Assert.Equal(new[] { "求人側は行動力を求めていますが、求職者のタイプとは異なります。" }, matching.lstComment);

        // 同じマスタを2つのクラスが持つので、両方の Dispose が通ること
        judge.Dispose();
        data.Dispose();
    }

    /// <summary>
    /// Builds a cMatching with a newly loaded master and matches the given company types against
    /// one seeker type. The comments are returned and the grades come back through grades, and the
    /// two lists can differ in length.
    /// </summary>
    static List<string> Comments(int[] companyTypes, int seekerType, out List<string> grades)
    {
        var matching = new cMatching { clsMatchingData = new cMatchingData() };
        matching.listTypeCompany.AddRange(companyTypes);
        matching.listTypeJobSeeker.Add(seekerType);
        Assert.True(matching.Matching(), matching.ErrorMessage);
        grades = matching.lstMatchType.JudgeMatching;
        return matching.lstComment;
    }

    [Fact]
    public void SetComment_keys_each_grade_as_its_rule_says()
    {
        // A: 求職者のタイプ番号
        Assert.Equal(new[] { "思考力と創造性を活かし、自分の考えを形にしていく仕事の分野において、活躍が期待されます。" },
            Comments(new[] { 12 }, 12, out var grades));
        Assert.Equal(new[] { "A" }, grades);
        // B: 会社タイプの表現性1 (11 は 3,3 / 12 は 3,4)
        Assert.Equal(new[] { "求人側は、慎重で思考力の高いタイプを求めており、複数のポイントで求職者のタイプと一致しています。" },
            Comments(new[] { 11 }, 12, out grades));
        Assert.Equal(new[] { "B" }, grades);
        // C: 共通の表現性2 (2 は 1,2 / 6 は 2,2)
        Assert.Equal(new[] { "協調性の面で一部が一致しています。" }, Comments(new[] { 2 }, 6, out grades));
        Assert.Equal(new[] { "C" }, grades);
        // D: 会社タイプの表現性1 (16 は 4,4 / 1 は 1,1)
        Assert.Equal(new[] { "求人側は創造性を求めていますが、求職者のタイプとは異なります。" }, Comments(new[] { 16 }, 1, out grades));
        Assert.Equal(new[] { "D" }, grades);
    }

    [Fact]
    public void SetComment_an_A_comment_blocks_the_later_B_C_and_D_comments()
    {
        // Each of the four company types gets a grade, but the A from type 12 suppresses every
        // later comment, so only one comment is left.
        var comments = Comments(new[] { 5, 11, 8, 12 }, 12, out var grades);

        Assert.Equal(new[] { "A", "B", "C", "D" }, grades);
        Assert.Equal(new[] { "思考力と創造性を活かし、自分の考えを形にしていく仕事の分野において、活躍が期待されます。" }, comments);
    }

    [Fact]
    public void JobSeekerType_reads_the_types_of_a_job_seeker_of_this_company_only()
    {
        var seeker = new cJobSeekerType { TesterID = "J0002", CompanyId = "C001" };
        // The return value is the number of types read, and lstType holds them in order.
        Assert.Equal(2, seeker.getJobSeekerType());
        Assert.Equal(new[] { 1, 6 }, seeker.lstType);

        // J0003 は C002 の求職者
        Assert.Equal(-1, new cJobSeekerType { TesterID = "J0003", CompanyId = "C001" }.getJobSeekerType());
    }

    [Fact]
    public void A_procedure_error_reaches_the_caller_with_its_message()
    {
        // 求職者IDは20文字まで: MariaDB の誤りが SqlException として戻り、-2 と ErrorMessage になる
        var seeker = new cJobSeekerType { TesterID = new string('9', 30), CompanyId = "C001" };

        Assert.Equal(-2, seeker.getJobSeekerType());
        // The database's own message, which names the parameter pTesterID, reaches ErrorMessage.
        Assert.Contains("pTesterID", seeker.ErrorMessage);
    }
}
