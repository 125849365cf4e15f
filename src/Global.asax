<%@ Application Codebehind="Global.asax.cs" Inherits="TreeViewTest.MvcApplication" Language="C#" %>
