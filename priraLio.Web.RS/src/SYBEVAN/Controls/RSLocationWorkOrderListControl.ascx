<%@ Control Language="C#" Inherits="priraLio.Web.RS.SYBEVAN.Controls.LocationWorkOrderListControl" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<asp:UpdatePanel ID="upnlLocationWorkOrder" runat="server">
    <ContentTemplate>
        <asp:HiddenField ID="hfLocationId" runat="server" />
        <asp:Label ID="lblWorkOrderList" runat="server" Text="Work Orders" />
        <asp:Button ID="btnAddWorkOrder" runat="server" Text="Add Work Order" OnClick="btnAddWorkOrder_Click" />
        <asp:GridView ID="gvLocationWorkOrderList" runat="server" AutoGenerateColumns="false" DataKeyNames="WorkOrderId" EmptyDataText="No work orders">
            <Columns>
                <asp:TemplateField HeaderText="Work Order #">
                    <ItemTemplate><asp:LinkButton ID="lnkSelect" runat="server" Text='<%# Eval("WorkOrderId") %>' CommandName="SelectWorkOrder" CommandArgument='<%# Eval("WorkOrderId") %>' OnCommand="gvWorkOrder_Select" /></ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField DataField="WorkOrderName" HeaderText="Name" />
                <asp:BoundField DataField="WorkOrderType" HeaderText="Type" />
                <asp:BoundField DataField="StartDT" HeaderText="Start" />
                <asp:BoundField DataField="EndDT" HeaderText="End" />
                <asp:BoundField DataField="AssignTo" HeaderText="Assigned To" />
                <asp:BoundField DataField="Status" HeaderText="Status" />
                <asp:TemplateField>
                    <ItemTemplate><asp:LinkButton ID="lnkDelete" runat="server" Text="Delete" CommandName="Remove" CommandArgument='<%# Eval("WorkOrderId") %>' OnCommand="gvWorkOrder_Delete" /></ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
    </ContentTemplate>
</asp:UpdatePanel>
<uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
