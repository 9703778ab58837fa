<%@ Page Language="C#" MasterPageFile="~/Site.master" Title="Home" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <p>Welcome to the portal. <a href="Secure/Login.aspx">Sign in</a> or <a href="Secure/Register.aspx">register</a>.</p>
</asp:Content>
