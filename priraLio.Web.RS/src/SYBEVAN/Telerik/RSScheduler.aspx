<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.SYBEVAN.Telerik.RSScheduler" Title="Scheduler" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <iframe id="ifrScheduler" src="Scheduler.aspx" width="100%" height="700" frameborder="0"></iframe>
</asp:Content>
