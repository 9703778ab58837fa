<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.SYBEVAN.RSTasks" Title="Tasks" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
</asp:Content>
