<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.SYBEVAN.RSManageWorkOrderTask" Title="Work Order Task" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/WorkOrderTaskControl.ascx" TagName="WorkOrderTaskControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <asp:Panel ID="pnlTask" runat="server">
        <uc:WorkOrderTaskControl ID="ucWorkOrderTaskControl" runat="server" />
    </asp:Panel>
</asp:Content>
