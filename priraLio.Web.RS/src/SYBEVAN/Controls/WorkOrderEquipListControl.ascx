<%@ Control Language="C#" Inherits="priraLio.Web.RS.SYBEVAN.Controls.WorkOrderEquipListControl" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/ModalProductControl.ascx" TagName="ModalProductControl" TagPrefix="uc" %>
<asp:HiddenField ID="hfWorkOrderId" runat="server" />
<asp:GridView ID="gvWorkOrderEquipList" runat="server" AutoGenerateColumns="false" DataKeyNames="WorkOrderproductid" OnRowDeleting="gvWorkOrderEquipList_RowDeleting"
    OnSelectedIndexChanging="gvWorkOrderEquipList_SelectedIndexChanging" OnSelectedIndexChanged="gvWorkOrderEquipList_SelectedIndexChanged" EmptyDataText="No equipment checked out">
    <Columns>
        <asp:CommandField ShowSelectButton="true" SelectText="Return" />
        <asp:TemplateField HeaderText="Item #">
            <ItemTemplate><asp:LinkButton ID="lnkEdit" runat="server" Text='<%# Eval("productid") %>' CommandName="EditItem" CommandArgument='<%# Eval("productid") %>' OnCommand="gvProduct_Edit" /></ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="productname" HeaderText="Equipment" />
        <asp:BoundField DataField="ModelNo" HeaderText="Model #" />
        <asp:BoundField DataField="quantity" HeaderText="Checked Out" />
        <asp:BoundField DataField="returnqty" HeaderText="Returned" />
        <asp:TemplateField HeaderText="Return Quantity">
            <ItemTemplate>
                <asp:TextBox ID="txtReturnQty" runat="server" Columns="4" />
                <asp:Button ID="btnReturnEquip" runat="server" Text="Return" Visible="false" OnClick="btnReturnEquip_OnClick" />
            </ItemTemplate>
        </asp:TemplateField>
        <asp:CommandField ShowDeleteButton="true" DeleteText="Remove" />
    </Columns>
</asp:GridView>
<uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
<uc:ModalProductControl ID="ucModalProductControl" runat="server" />
