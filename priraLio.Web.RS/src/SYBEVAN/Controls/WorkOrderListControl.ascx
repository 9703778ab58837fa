<%@ Control Language="C#" Inherits="priraLio.Web.RS.SYBEVAN.Controls.WorkOrderListControl" %>
<%@ Register Src="~/RS/Controls/ModalViewMapControl.ascx" TagName="ModalViewMapControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<asp:Label ID="lblEstimate" runat="server" />
<asp:DropDownList ID="ddlWorkOrderStatus" runat="server" Visible="false" AutoPostBack="true" OnSelectedIndexChanged="ddlWorkOrderStatus_SelectedIndexChanged" />
<asp:Button ID="btnAddWorkOrder" runat="server" Text="Add Work Order" OnClick="btnAddWorkOrder_Click" />
<asp:GridView ID="gvWorkOrderListGrid" runat="server" AutoGenerateColumns="false" DataKeyNames="WorkOrderId" AllowPaging="true" PageSize="20"
    AllowSorting="true" OnPageIndexChanging="gvWorkOrderListGrid_PageIndexChanging" OnSorting="gvWorkOrderListGrid_Sorting" EmptyDataText="No work orders">
    <Columns>
        <asp:TemplateField HeaderText="Work Order #" SortExpression="WorkOrderId">
            <ItemTemplate><asp:LinkButton ID="lnkSelect" runat="server" Text='<%# Eval("WorkOrderId") %>' CommandName="SelectWorkOrder" CommandArgument='<%# Eval("WorkOrderId") %>' OnCommand="gvWorkOrderList_Select" /></ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="WorkOrderName" HeaderText="Name" SortExpression="WorkOrderName" />
        <asp:BoundField DataField="WorkOrderType" HeaderText="Type" SortExpression="WorkOrderType" />
        <asp:BoundField DataField="StartDT" HeaderText="Start" SortExpression="StartDT" />
        <asp:BoundField DataField="EndDT" HeaderText="End" SortExpression="EndDT" />
        <asp:BoundField DataField="AssignTo" HeaderText="Assigned To" SortExpression="AssignTo" />
        <asp:BoundField DataField="Status" HeaderText="Status" SortExpression="Status" />
        <asp:CheckBoxField DataField="IsInvoiced" HeaderText="Invoiced" SortExpression="IsInvoiced" />
        <asp:TemplateField>
            <ItemTemplate>
                <asp:LinkButton ID="lnkViewMap" runat="server" Text="Map" CommandName="Map" CommandArgument='<%# Eval("WorkOrderId") %>' OnCommand="lnkViewMap_Click" />
                <asp:LinkButton ID="lnkDelete" runat="server" Text="Delete" CommandName="Remove" CommandArgument='<%# Eval("WorkOrderId") %>' OnCommand="gvWorkOrderList_Delete" />
            </ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
<uc:ModalViewMapControl ID="ucModalViewMapControl" runat="server" />
<uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
