<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.SYBEVAN.RSViewWorkOrders" Title="Work Orders" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/WorkOrderListControl.ascx" TagName="WorkOrderListControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <asp:Panel ID="pnlWorkOrderList" runat="server">
        <uc:WorkOrderListControl ID="ucWorkOrderListControl" runat="server" />
    </asp:Panel>
</asp:Content>
