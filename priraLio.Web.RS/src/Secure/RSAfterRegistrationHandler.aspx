<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.Secure.RSAfterRegistrationHandler" Title="Registration" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <h2>Registration</h2>
    <p><asp:Label ID="lblRegistrationResultMessage" runat="server" /></p>
</asp:Content>
