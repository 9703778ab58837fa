<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.SYBEVAN.RSViewIssues" Title="Issues" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/WorkOrderIssueListControl.ascx" TagName="WorkOrderIssueListControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <asp:Panel ID="pnlTaskList" runat="server">
        <uc:WorkOrderIssueListControl ID="ucWorkOrderIssueListControl" runat="server" />
    </asp:Panel>
</asp:Content>
