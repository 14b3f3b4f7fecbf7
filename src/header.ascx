<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="header.ascx.cs" Inherits="JobSeekerMatching.header" %>
<div class="header">
    <h1>求職者マッチング</h1>
    <span><%: Session["CompanyName"] %></span>
</div>
