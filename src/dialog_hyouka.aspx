<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="dialog_hyouka.aspx.cs" Inherits="JobSeekerMatching.dialog_hyouka" %>

<!DOCTYPE html>
<html xmlns="http://www.w3.org/1999/xhtml">
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>評価</title>
</head>
<body>
    <form id="form1" runat="server">
        <p><asp:Label ID="lblHyouka" runat="server" /></p>
        <p><asp:Label ID="lblComment1" runat="server" /></p>
        <p><asp:Label ID="lblComment2" runat="server" /></p>
    </form>
</body>
</html>
