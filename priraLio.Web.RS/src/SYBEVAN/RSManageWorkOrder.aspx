<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.SYBEVAN.RSManageWorkOrder" Title="Work Order" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/RSLocationHeaderControl.ascx" TagName="LocationHeaderControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/WorkOrderControl.ascx" TagName="WorkOrderControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:LocationHeaderControl ID="ucLocationHeaderControl" runat="server" />
    <asp:Panel ID="pnlWorkOrder" runat="server">
        <uc:WorkOrderControl ID="ucWorkOrderControl" runat="server" />
    </asp:Panel>
</asp:Content>
