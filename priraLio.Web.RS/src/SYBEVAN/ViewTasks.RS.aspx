<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.SYBEVAN.RSViewTasks" Title="Tasks" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/WorkOrderTaskListControl.ascx" TagName="WorkOrderTaskListControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <asp:Panel ID="pnlTaskList" runat="server">
        <uc:WorkOrderTaskListControl ID="ucWorkOrderTaskListControl" runat="server" />
    </asp:Panel>
</asp:Content>
