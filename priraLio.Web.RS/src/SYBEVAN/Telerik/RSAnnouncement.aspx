<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.SYBEVAN.Telerik.RSAnnouncement" Title="Company Announcements" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <iframe id="ifrAnnouncement" src="Announcement.aspx" width="100%" height="700" frameborder="0"></iframe>
</asp:Content>
