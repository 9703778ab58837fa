<%@ Control Language="C#" Inherits="priraLio.Web.RS.SYBEVAN.Controls.ProductControl" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<asp:HiddenField ID="hfWorkOrderId" runat="server" />
<table>
    <tr><td>Product #</td><td><asp:TextBox ID="txtProductId" runat="server" ReadOnly="true" /></td></tr>
    <tr><td>Parent #</td><td><asp:TextBox ID="txtParentId" runat="server" /></td></tr>
    <tr><td>Supplier #</td><td><asp:TextBox ID="txtSupplierId" runat="server" /></td></tr>
    <tr><td>Name</td><td><asp:TextBox ID="txtProductName" runat="server" MaxLength="100" /></td></tr>
    <tr><td>Code</td><td><asp:TextBox ID="txtProductCode" runat="server" MaxLength="25" /></td></tr>
    <tr><td>Manufacturer</td><td><asp:TextBox ID="txtManufacture" runat="server" MaxLength="100" /></td></tr>
    <tr><td>Model #</td><td><asp:TextBox ID="txtModelNo" runat="server" MaxLength="25" /></td></tr>
    <tr><td>Serial #</td><td><asp:TextBox ID="txtSerialNo" runat="server" MaxLength="25" /></td></tr>
    <tr><td>Quantity Per Unit</td><td><asp:TextBox ID="txtQuantityPerUnit" runat="server" /></td></tr>
    <tr><td>Unit Price</td><td><asp:TextBox ID="txtUnitPrice" runat="server" /></td></tr>
    <tr><td>Units In Stock</td><td><asp:TextBox ID="txtUnitsInStock" runat="server" /></td></tr>
    <tr><td>Units On Order</td><td><asp:TextBox ID="txtUnitsOnOrder" runat="server" /></td></tr>
    <tr><td>Reorder Level</td><td><asp:TextBox ID="txtReorderLevel" runat="server" /></td></tr>
    <tr><td>Description</td><td><asp:TextBox ID="txtProductDesc" runat="server" TextMode="MultiLine" Rows="3" /></td></tr>
    <tr><td>Discontinued</td><td><asp:CheckBox ID="chkDiscontinued" runat="server" /></td></tr>
    <tr><td>Equipment</td><td><asp:CheckBox ID="chkIsEquipment" runat="server" /></td></tr>
</table>
<asp:Button ID="btnEditProduct" runat="server" Text="Edit" OnClick="btnEditProduct_Click" />
<asp:Button ID="btnSaveProduct" runat="server" Text="Save" Visible="false" OnClick="btnSaveProduct_Click" />
<asp:Button ID="btnDeleteProduct" runat="server" Text="Delete" Visible="false" OnClick="btnDeleteProduct_Click" />
<asp:Button ID="btnReturn" runat="server" Text="Return" OnClick="btnReturn_Click" />
<ajaxToolkit:ConfirmButtonExtender ID="cbeSaveProductConfirm" runat="server" TargetControlID="btnSaveProduct" ConfirmText="Save this item?" />
<ajaxToolkit:ConfirmButtonExtender ID="cbeDeleteProductConfirm" runat="server" TargetControlID="btnDeleteProduct" ConfirmText="Delete this item?" />
<uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
