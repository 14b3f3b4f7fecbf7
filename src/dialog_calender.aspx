<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="dialog_calender.aspx.cs" Inherits="JobSeekerMatching.dialog_calender" %>

<!DOCTYPE html>
<html xmlns="http://www.w3.org/1999/xhtml">
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>日付の選択</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Calendar ID="Calendar1" runat="server" OnSelectionChanged="Calendar1_SelectionChanged" />
        <asp:TextBox ID="txtSelectDate" runat="server" />
        <asp:Button ID="Button1" runat="server" Text="閉じる" OnClientClick="window.close(); return false;" />
    </form>
</body>
</html>
