<%@ Application Codebehind="Global.asax.cs" Inherits="JobSeekerMatching.Global" Language="C#" %>
