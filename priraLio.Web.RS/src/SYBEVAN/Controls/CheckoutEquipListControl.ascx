<%@ Control Language="C#" Inherits="priraLio.Web.RS.SYBEVAN.Controls.CheckoutEquipListControl" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<asp:Panel ID="pnlEquipmentList" runat="server">
    <asp:Label ID="lblCheckoutEquipList" runat="server" Text="Equipment To Check Out" />
    <asp:GridView ID="gvEquipmentList" runat="server" AutoGenerateColumns="false" DataKeyNames="ProductId" OnRowDeleting="gvEquipmentList_RowDeleting" EmptyDataText="No equipment selected">
        <Columns>
            <asp:BoundField DataField="ProductId" HeaderText="Item #" />
            <asp:BoundField DataField="ProductName" HeaderText="Equipment" />
            <asp:BoundField DataField="Quantity" HeaderText="Quantity" />
            <asp:BoundField DataField="UnitPrice" HeaderText="Unit Price" />
            <asp:CommandField ShowDeleteButton="true" DeleteText="Remove" />
        </Columns>
    </asp:GridView>
    <asp:Button ID="btnSubmit" runat="server" Text="Submit" OnClick="btnSubmit_Click" />
    <asp:Button ID="btnReturn" runat="server" Text="Return" OnClick="btnReturn_Click" />
</asp:Panel>
<uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
