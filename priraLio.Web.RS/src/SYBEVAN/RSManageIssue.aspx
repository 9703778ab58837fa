<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.SYBEVAN.RSManageIssue" Title="Issue" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/RSIssueControl.ascx" TagName="IssueControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <asp:Panel ID="pnlTask" runat="server">
        <uc:IssueControl ID="ucIssueControl" runat="server" />
    </asp:Panel>
</asp:Content>
