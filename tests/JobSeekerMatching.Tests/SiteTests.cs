/*
 * Drives the running site over HTTP the way a browser user would. Each test opens its own Browser
 * and logs in where it needs to. It then checks the page that comes back through alert text, span
 * contents, select options or the current URL. A postback works because Browser sends the last
 * page's hidden fields back with the chosen controls set, so calls on one Browser must follow the
 * page order. The last test also reads the log file named in the test configuration.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// 動いているサイト (scripts/test.sh が 127.0.0.1:8080 に起動) を、人がブラウザで使うように HTTP で操作する。
/// </summary>
public class SiteTests
{
    /// <summary>クッキーを持ち、直前のページの hidden 項目 (ビューステート等) を付けてポストバックする。</summary>
    sealed class Browser
    {
        /// <summary>
        /// The cookie container keeps the session between requests, so one Browser stays logged in
        /// while a new Browser starts without a session.
        /// </summary>
        readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() })
        {
            BaseAddress = new Uri("http://127.0.0.1:8080/"),
        };
        public string Html = "";
        public Uri Url;

        public string Get(string path) => Read(client.GetAsync(path).Result);

        public string Post(params (string Name, string Value)[] fields)
        {
            // Collects the current page's hidden inputs, such as the view state, by name. The
            // pattern only matches inputs written with type, name, id and value in that order, and
            // each value is HTML-decoded before it is sent back.
            var form = Regex.Matches(Html, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]+\" value=\"([^\"]*)\"")
                .Cast<Match>().ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
            // A given field replaces a hidden field of the same name, or is added if there is
            // none, which is how __EVENTTARGET and __EVENTARGUMENT are set.
            foreach (var f in fields) form[f.Name] = f.Value;
            // The form is posted to Url, the page loaded last, as an ASP.NET postback requires.
            return Read(client.PostAsync(Url, new FormUrlEncodedContent(form)).Result);
        }

        string Read(HttpResponseMessage response)
        {
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            // The response's request URI is the URI after any redirects, so Url shows where a
            // login or timeout redirect ended.
            Url = response.RequestMessage.RequestUri;
            return Html = response.Content.ReadAsStringAsync().Result;
        }

        public string Login(string id, string password)
        {
            // Loading the login page first gives the postback the hidden fields it needs.
            Get("Login.aspx");
            return Post(("txtLoginID", id), ("txtPassword", password), ("btnLogin", "ログイン"));
        }

        /// <summary>ニーズ8行の回答 (各行 1〜6、0 は未回答) と求職者ID・タイプで診断する。</summary>
        public string Judge(string answers, string jobSeekerId, string typeNo)
        {
            var fields = new List<(string, string)> { ("txtJobSeekerID", jobSeekerId), ("drpTypeList", typeNo), ("btnJudge", "診断") };
            for (int k = 1; k <= 8; k++)
                if (answers[k - 1] != '0') fields.Add(("row" + k, "rbtn_row" + k + "_Col" + answers[k - 1]));
            return Post(fields.ToArray());
        }
    }

    /// <summary>
    /// Returns the text of the first alert call, or an empty string when the page has none.
    /// </summary>
    static string Alert(string html) => Regex.Match(html, @"alert\('([^']*)'\)").Groups[1].Value;
    /// <summary>
    /// Returns the inner HTML of the span with that id. The lazy match stops at the first closing
    /// tag, Singleline lets the content cross lines, and a missing span gives an empty string.
    /// </summary>
    static string Text(string html, string id) => Regex.Match(html, "<span id=\"" + id + "\"[^>]*>(.*?)</span>", RegexOptions.Singleline).Groups[1].Value;

    [Fact]
    public void the_site_serves_its_login_page()
    {
        var html = new Browser().Get("Login.aspx");

        Assert.Contains("name=\"txtLoginID\"", html);
        Assert.Contains("type=\"password\" name=\"txtPassword\"", html);
    }

    [Fact]
    public void a_right_login_lands_on_the_matching_list()
    {
        var browser = new Browser();
        var html = browser.Login("sakura", "sakura123");

        Assert.EndsWith("/MatchingList.aspx", browser.Url.AbsolutePath);
        Assert.Contains("株式会社さくら商事", html);
    }

    [Fact]
    public void a_wrong_login_shows_its_alert()
    {
        var browser = new Browser();
        // The same Browser is reused, and every Login reloads the login page, so each attempt
        // posts fresh hidden fields.
        Assert.Equal("ログインIDとパスワードが未入力です。", Alert(browser.Login("", "")));
        Assert.Equal("ログインIDが未入力です。", Alert(browser.Login("", "x")));
        Assert.Equal("パスワードが未入力です。", Alert(browser.Login("sakura", "")));
        Assert.Equal("IDが間違っています。", Alert(browser.Login("nobody", "x")));
        Assert.Equal("パスワードが違います。", Alert(browser.Login("sakura", "midori456")));
        // ログインIDが長すぎてデータベースが誤りを返す
        Assert.Equal("ログイン中にエラーが発生しました。(301)", Alert(browser.Login(new string('a', 60), "x")));
        Assert.EndsWith("/Login.aspx", browser.Url.AbsolutePath);
    }

    [Fact]
    public void a_page_opened_with_a_new_session_returns_to_the_login()
    {
        var browser = new Browser();
        // A new Browser has no session, so the page redirects to the login page in timeout mode.
        var html = browser.Get("MatchingList.aspx");

        Assert.Equal("/Login.aspx?mode=timeout", browser.Url.PathAndQuery);
        Assert.Contains("一定時間が経過したためログアウトされました。", Text(html, "lblTimeOut"));
    }

    [Fact]
    public void the_type_list_holds_a_blank_entry_and_every_type()
    {
        var html = new Browser().Login("sakura", "sakura123");
        var options = Regex.Matches(html, "<option[^>]*value=\"([^\"]*)\">([^<]*)</option>").Cast<Match>().ToList();

        // One blank option plus one option per type makes 17, so options[12] is type 12.
        Assert.Equal(17, options.Count);
        Assert.Equal("", options[0].Groups[1].Value + options[0].Groups[2].Value);
        Assert.Equal(("12", "思考力・創造性タイプ"), (options[12].Groups[1].Value, options[12].Groups[2].Value));
    }

    [Fact]
    public void judging_by_type_shows_the_grade_comments_and_lists()
    {
        var browser = new Browser();
        browser.Login("sakura", "sakura123");
        // Answering 1 on every line, with no seeker ID and type 12, gives company type 1 and grade
        // D.
        var html = browser.Judge("11111111", "", "12");

        Assert.Equal("D評価", Text(html, "lblHyouka"));
        Assert.Contains("求人側は行動力を求めていますが、求職者のタイプとは異なります。", Text(html, "lblComment"));
        // ListBox1, ListBox2 and ListBox3 hold the company types, the grades and the comments.
        Assert.Matches("<select [^>]*id=\"ListBox1\"[^>]*>\\s*<option value=\"1\">1</option>", html);
        Assert.Matches("<select [^>]*id=\"ListBox2\"[^>]*>\\s*<option value=\"D\">D</option>", html);
        Assert.Matches("<select [^>]*id=\"ListBox3\"[^>]*>\\s*<option value=\"求人側は行動力", html);
    }

    [Fact]
    public void judging_stops_on_an_input_error()
    {
        var browser = new Browser();
        browser.Login("sakura", "sakura123");

        Assert.Equal("IDとタイプが設定されています。診断する方のみ設定してください。", Text(browser.Judge("11111111", "J0001", "12"), "lblError"));
        Assert.Equal("IDかタイプを設定してください。", Text(browser.Judge("11111111", "", ""), "lblError"));
        var html = browser.Judge("11111110", "", "12");
        Assert.Equal("求人会社のニーズが設定されていない箇所があります。", Text(html, "lblError"));
        // A rejected input leaves the grade label out of the page entirely.
        Assert.DoesNotContain("lblHyouka", html);
    }

    [Fact]
    public void judging_by_job_seeker_ID_uses_that_job_seekers_types()
    {
        var browser = new Browser();
        browser.Login("sakura", "sakura123");

        // J0002 はタイプ 1 と 6: 会社タイプ 1 と同じ 1 があって A
        var html = browser.Judge("11111111", "J0002", "");
        Assert.Equal("A評価", Text(html, "lblHyouka"));
        Assert.Matches("<select [^>]*id=\"ListBox2\"[^>]*>\\s*<option value=\"A\">A</option>\\s*<option value=\"D\">D</option>", html);

        // J0003 は別の会社の求職者
        Assert.Equal("入力された求職者IDが登録されていません。", Text(browser.Judge("11111111", "J0003", ""), "lblError"));
    }

    [Fact]
    public void the_grade_dialog_shows_the_grade_and_two_comment_lines()
    {
        var browser = new Browser();
        browser.Login("sakura", "sakura123");
        var html = browser.Get("dialog_hyouka.aspx");

        Assert.Equal("　Ａ評価", Text(html, "lblHyouka"));
        Assert.StartsWith("　求人側が求めるタイプと", Text(html, "lblComment1"));
        Assert.Contains("活躍が期待されます。", Text(html, "lblComment2"));
    }

    [Fact]
    public void the_calendar_dialog_puts_the_chosen_day_in_the_text_box()
    {
        var browser = new Browser();
        browser.Login("sakura", "sakura123");
        // This script hands the chosen date back to the opening window and closes the dialog.
        const string closeScript = "window.returnValue = txtSelectDate.value;window.close();";
        var html = browser.Get("dialog_calender.aspx");
        // 月の移動 (引数 V+日数) では値を返して閉じるスクリプトは動かない
        string month = Regex.Match(html, "__doPostBack\\('Calendar1','(V\\d+)'\\)").Groups[1].Value;
        Assert.DoesNotContain(closeScript, browser.Post(("__EVENTTARGET", "Calendar1"), ("__EVENTARGUMENT", month)));

        // 日の選択は 2000/01/01 からの日数を引数にしたポストバック
        string day = Regex.Match(html, "__doPostBack\\('Calendar1','(\\d+)'\\)").Groups[1].Value;
        // The day argument is read from the first calendar page, but the post carries the hidden
        // fields of the page loaded by the month postback.
        html = browser.Post(("__EVENTTARGET", "Calendar1"), ("__EVENTARGUMENT", day));

        // The argument counts days from a fixed base day, so the expected text is that day plus
        // the count, in the text box's format.
        string expected = new DateTime(2000, 1, 1).AddDays(int.Parse(day)).ToString("yyyy/MM/dd");
        Assert.Matches("name=\"txtSelectDate\" value=\"" + expected + "\"|value=\"" + expected + "\"[^>]*name=\"txtSelectDate\"", html);
        // 日付が入ったページの読み込み時に、値を親画面に返して閉じる
        Assert.Matches("<script[^>]*>\\s*(//<!\\[CDATA\\[)?\\s*" + Regex.Escape(closeScript), html);
    }

    [Fact]
    public void an_error_is_appended_to_the_log_file_in_Shift_JIS()
    {
        // The log path comes from the test project's own configuration, which must name the same
        // file the site writes to.
        string path = ConfigurationManager.AppSettings["LogFilePath"];
        // The current length marks where this test's entries begin, and a missing file counts as
        // 0.
        long before = File.Exists(path) ? new FileInfo(path).Length : 0;
        var browser = new Browser();
        browser.Login("sakura", "sakura123");

        // 点が正になるのが1つだけの回答では会社タイプを決められない
        var html = browser.Judge("13141132", "", "12");
        Assert.Equal("診断時にエラーが発生しました。(100)", Text(html, "lblError"));

        // Only the bytes appended after the recorded length are decoded, so older entries cannot
        // satisfy the checks.
        var bytes = File.ReadAllBytes(path).Skip((int)before).ToArray();
        // The log is written in Shift_JIS, so it has to be decoded as Shift_JIS for the Japanese
        // message to match.
        var text = Encoding.GetEncoding("Shift_JIS").GetString(bytes);
        Assert.Contains("診断時にエラーが発生しました。(100)", text);
        Assert.Contains("getType", text);
    }
}
