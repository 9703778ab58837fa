<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.SYBEVAN.RSCalendar" Title="Calendar" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
</asp:Content>
