<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.Secure.RSAfterSignInHandler" Title="Signing In" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server" />
