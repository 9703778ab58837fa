<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.RSAccessDenied" Title="Access Denied" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <h2><asp:Label ID="lblCodeTitle" runat="server" Text="Access Denied" /></h2>
    <p><asp:Label ID="lblCodeMessage" runat="server" /></p>
</asp:Content>
