<%@ Control Language="C#" Inherits="priraLio.Web.RS.SYBEVAN.Controls.EstimateListControl" %>
<%@ Register Src="~/RS/Controls/ModalViewMapControl.ascx" TagName="ModalViewMapControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<asp:Label ID="lblEstimateHistory" runat="server" />
<asp:DropDownList ID="ddlEstimateStatus" runat="server" Visible="false" AutoPostBack="true" OnSelectedIndexChanged="ddlEstimateStatus_SelectedIndexChanged" />
<asp:Button ID="btnAddEstimate" runat="server" Text="Add Estimate" OnClick="btnAddEstimate_Click" />
<asp:GridView ID="gvEstimateList" runat="server" AutoGenerateColumns="false" DataKeyNames="EstimateId" AllowPaging="true" PageSize="20"
    AllowSorting="true" OnPageIndexChanging="gvEstimateList_PageIndexChanging" OnSorting="gvEstimateList_Sorting" EmptyDataText="No estimates">
    <Columns>
        <asp:TemplateField HeaderText="Estimate #" SortExpression="EstimateId">
            <ItemTemplate><asp:LinkButton ID="lnkSelect" runat="server" Text='<%# Eval("EstimateId") %>' CommandName="SelectEstimate" CommandArgument='<%# Eval("EstimateId") %>' OnCommand="gvEstimateList_Select" /></ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="WorkOrderName" HeaderText="Name" SortExpression="WorkOrderName" />
        <asp:BoundField DataField="WorkOrderType" HeaderText="Type" SortExpression="WorkOrderType" />
        <asp:BoundField DataField="StartDT" HeaderText="Start" SortExpression="StartDT" />
        <asp:BoundField DataField="EndDT" HeaderText="End" SortExpression="EndDT" />
        <asp:BoundField DataField="Status" HeaderText="Status" SortExpression="Status" />
        <asp:TemplateField>
            <ItemTemplate>
                <asp:LinkButton ID="lnkViewMap" runat="server" Text="Map" CommandName="Map" CommandArgument='<%# Eval("EstimateId") %>' OnCommand="lnkViewMap_Click" />
                <asp:LinkButton ID="lnkDelete" runat="server" Text="Delete" CommandName="Remove" CommandArgument='<%# Eval("EstimateId") %>' OnCommand="gvEstimateList_Delete" />
            </ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
<uc:ModalViewMapControl ID="ucModalViewMapControl" runat="server" />
<uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
