<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.CRM.RSZaltanexHome" Title="ZALTANEX Home" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server" />
