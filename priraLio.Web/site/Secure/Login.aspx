<%-- Stand-in for the host portal, in its plainest working form: its sign-in page. --%>
<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.Secure.LoginPage" Title="Sign In" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <h2>Sign In</h2>
    <p>Login name <asp:TextBox ID="txtLoginName" runat="server" /></p>
    <p>Password <asp:TextBox ID="txtPassword" runat="server" TextMode="Password" /></p>
    <p><asp:Button ID="btnLogin" runat="server" Text="Sign In" OnClick="btnLogin_Click" /></p>
    <p><asp:Label ID="lblMessage" runat="server" CssClass="error" /></p>
</asp:Content>
