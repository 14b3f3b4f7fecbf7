<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Login.aspx.cs" Inherits="JobSeekerMatching.Login" %>

<!DOCTYPE html>
<html xmlns="http://www.w3.org/1999/xhtml">
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>ログイン</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Panel ID="Panel1" runat="server">
            <h1>求職者マッチング</h1>
            <p><asp:Label ID="lblTimeOut" runat="server" ForeColor="Red" Visible="false" /></p>
            <p>
                <asp:Label ID="Label1" runat="server" Text="ログインID" AssociatedControlID="txtLoginID" />
                <asp:TextBox ID="txtLoginID" runat="server" />
            </p>
            <p>
                <asp:Label ID="Label2" runat="server" Text="パスワード" AssociatedControlID="txtPassword" />
                <asp:TextBox ID="txtPassword" runat="server" TextMode="Password" />
            </p>
            <asp:Button ID="btnLogin" runat="server" Text="ログイン" OnClick="btnLogin_Click" />
        </asp:Panel>
    </form>
</body>
</html>
