<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MatchingList.aspx.cs" Inherits="JobSeekerMatching.MatchingList" %>
<%@ Register Src="~/header.ascx" TagPrefix="uc" TagName="header" %>

<!DOCTYPE html>
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
    <meta charset="utf-8" />
    <title>マッチング診断</title>
</head>
<body>
    <form id="matchinglist" runat="server">
        <uc:header ID="header" runat="server" />

        <h2>求人会社のニーズ</h2>
        <table>
            <tr>
                <th></th>
                <th>とても</th><th>やや</th><th>少し</th><th>少し</th><th>やや</th><th>とても</th>
                <th></th>
            </tr>
            <tr>
                <td>自分から進んで動く人がほしい</td>
                <td><input type="radio" id="rbtn_row1_Col1" name="row1" runat="server" /></td>
                <td><input type="radio" id="rbtn_row1_Col2" name="row1" runat="server" /></td>
                <td><input type="radio" id="rbtn_row1_Col3" name="row1" runat="server" /></td>
                <td><input type="radio" id="rbtn_row1_Col4" name="row1" runat="server" /></td>
                <td><input type="radio" id="rbtn_row1_Col5" name="row1" runat="server" /></td>
                <td><input type="radio" id="rbtn_row1_Col6" name="row1" runat="server" /></td>
                <td>周りと歩調を合わせる人がほしい</td>
            </tr>
            <tr>
                <td>筋道を立てて考える人がほしい</td>
                <td><input type="radio" id="rbtn_row2_Col1" name="row2" runat="server" /></td>
                <td><input type="radio" id="rbtn_row2_Col2" name="row2" runat="server" /></td>
                <td><input type="radio" id="rbtn_row2_Col3" name="row2" runat="server" /></td>
                <td><input type="radio" id="rbtn_row2_Col4" name="row2" runat="server" /></td>
                <td><input type="radio" id="rbtn_row2_Col5" name="row2" runat="server" /></td>
                <td><input type="radio" id="rbtn_row2_Col6" name="row2" runat="server" /></td>
                <td>新しい発想を出す人がほしい</td>
            </tr>
            <tr>
                <td>まず手を動かす人がほしい</td>
                <td><input type="radio" id="rbtn_row3_Col1" name="row3" runat="server" /></td>
                <td><input type="radio" id="rbtn_row3_Col2" name="row3" runat="server" /></td>
                <td><input type="radio" id="rbtn_row3_Col3" name="row3" runat="server" /></td>
                <td><input type="radio" id="rbtn_row3_Col4" name="row3" runat="server" /></td>
                <td><input type="radio" id="rbtn_row3_Col5" name="row3" runat="server" /></td>
                <td><input type="radio" id="rbtn_row3_Col6" name="row3" runat="server" /></td>
                <td>よく調べてから動く人がほしい</td>
            </tr>
            <tr>
                <td>チームの和を大切にする人がほしい</td>
                <td><input type="radio" id="rbtn_row4_Col1" name="row4" runat="server" /></td>
                <td><input type="radio" id="rbtn_row4_Col2" name="row4" runat="server" /></td>
                <td><input type="radio" id="rbtn_row4_Col3" name="row4" runat="server" /></td>
                <td><input type="radio" id="rbtn_row4_Col4" name="row4" runat="server" /></td>
                <td><input type="radio" id="rbtn_row4_Col5" name="row4" runat="server" /></td>
                <td><input type="radio" id="rbtn_row4_Col6" name="row4" runat="server" /></td>
                <td>独自のやり方を試す人がほしい</td>
            </tr>
            <tr>
                <td>一人でも目標に向かう人がほしい</td>
                <td><input type="radio" id="rbtn_row5_Col1" name="row5" runat="server" /></td>
                <td><input type="radio" id="rbtn_row5_Col2" name="row5" runat="server" /></td>
                <td><input type="radio" id="rbtn_row5_Col3" name="row5" runat="server" /></td>
                <td><input type="radio" id="rbtn_row5_Col4" name="row5" runat="server" /></td>
                <td><input type="radio" id="rbtn_row5_Col5" name="row5" runat="server" /></td>
                <td><input type="radio" id="rbtn_row5_Col6" name="row5" runat="server" /></td>
                <td>仲間を支える人がほしい</td>
            </tr>
            <tr>
                <td>決めたことをやり抜く人がほしい</td>
                <td><input type="radio" id="rbtn_row6_Col1" name="row6" runat="server" /></td>
                <td><input type="radio" id="rbtn_row6_Col2" name="row6" runat="server" /></td>
                <td><input type="radio" id="rbtn_row6_Col3" name="row6" runat="server" /></td>
                <td><input type="radio" id="rbtn_row6_Col4" name="row6" runat="server" /></td>
                <td><input type="radio" id="rbtn_row6_Col5" name="row6" runat="server" /></td>
                <td><input type="radio" id="rbtn_row6_Col6" name="row6" runat="server" /></td>
                <td>アイデアを形にする人がほしい</td>
            </tr>
            <tr>
                <td>正確さを重んじる人がほしい</td>
                <td><input type="radio" id="rbtn_row7_Col1" name="row7" runat="server" /></td>
                <td><input type="radio" id="rbtn_row7_Col2" name="row7" runat="server" /></td>
                <td><input type="radio" id="rbtn_row7_Col3" name="row7" runat="server" /></td>
                <td><input type="radio" id="rbtn_row7_Col4" name="row7" runat="server" /></td>
                <td><input type="radio" id="rbtn_row7_Col5" name="row7" runat="server" /></td>
                <td><input type="radio" id="rbtn_row7_Col6" name="row7" runat="server" /></td>
                <td>前例にとらわれない人がほしい</td>
            </tr>
            <tr>
                <td>人の話をよく聞く人がほしい</td>
                <td><input type="radio" id="rbtn_row8_Col1" name="row8" runat="server" /></td>
                <td><input type="radio" id="rbtn_row8_Col2" name="row8" runat="server" /></td>
                <td><input type="radio" id="rbtn_row8_Col3" name="row8" runat="server" /></td>
                <td><input type="radio" id="rbtn_row8_Col4" name="row8" runat="server" /></td>
                <td><input type="radio" id="rbtn_row8_Col5" name="row8" runat="server" /></td>
                <td><input type="radio" id="rbtn_row8_Col6" name="row8" runat="server" /></td>
                <td>自分の考えを論理的に示す人がほしい</td>
            </tr>
        </table>

        <p>
            求職者ID <asp:TextBox ID="txtJobSeekerID" runat="server" />
            または タイプ <asp:DropDownList ID="drpTypeList" runat="server" />
            <asp:Button ID="btnJudge" runat="server" Text="診断" OnClick="btnJudge_Click" />
        </p>

        <div id="dispError" runat="server">
            <asp:Label ID="lblError" runat="server" ForeColor="Red" />
        </div>

        <div id="divReslut" runat="server">
            <asp:Label ID="Label1" runat="server" Text="診断結果" />
            <asp:Label ID="lblHyouka" runat="server" />
            <asp:Label ID="lblComment" runat="server" />
            <asp:Button ID="Button2" runat="server" Text="評価の説明" OnClientClick="window.open('dialog_hyouka.aspx', 'hyouka', 'width=600,height=300'); return false;" />
            <asp:ListBox ID="ListBox1" runat="server" />
            <asp:ListBox ID="ListBox2" runat="server" />
            <asp:ListBox ID="ListBox3" runat="server" />
        </div>
    </form>
</body>
</html>
