<%@ Page Language="C#" Inherits="priraLio.Web.RS.CRM.RSAccounts" %>
