<%@ Application Codebehind="Global.asax.cs" Inherits="CMSCustomer.MvcApplication" Language="C#" %>
