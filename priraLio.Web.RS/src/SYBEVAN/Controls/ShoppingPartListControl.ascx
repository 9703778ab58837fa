<%@ Control Language="C#" Inherits="priraLio.Web.RS.SYBEVAN.Controls.ShoppingPartListControl" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<asp:HiddenField ID="hfEstimateId" runat="server" />
<asp:HiddenField ID="hfWorkOrderId" runat="server" />
<asp:Panel ID="pnlShoppingPartList" runat="server">
    <asp:Label ID="lblShoppingPartList" runat="server" Text="Selected Parts" />
    <asp:GridView ID="gvShoppingPartList" runat="server" AutoGenerateColumns="false" DataKeyNames="ProductId" OnRowDeleting="gvShoppingPartList_RowDeleting" EmptyDataText="No parts selected">
        <Columns>
            <asp:BoundField DataField="ProductId" HeaderText="Part #" />
            <asp:BoundField DataField="ProductName" HeaderText="Part" />
            <asp:BoundField DataField="ModelNo" HeaderText="Model #" />
            <asp:BoundField DataField="Quantity" HeaderText="Quantity" />
            <asp:BoundField DataField="UnitPrice" HeaderText="Unit Price" />
            <asp:CommandField ShowDeleteButton="true" DeleteText="Remove" />
        </Columns>
    </asp:GridView>
    <asp:Button ID="btnSubmit" runat="server" Text="Submit" OnClick="btnSubmit_Click" />
    <asp:Button ID="btnReturn" runat="server" Text="Return" OnClick="btnReturn_Click" />
</asp:Panel>
<uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
