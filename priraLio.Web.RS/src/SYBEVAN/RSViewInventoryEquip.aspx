<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.SYBEVAN.RSViewInventoryEquip" Title="Equipment Inventory" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/ModalProductControl.ascx" TagName="ModalProductControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/ModalViewCheckoutReturnEquipControl.ascx" TagName="ModalViewCheckoutReturnEquipControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <asp:DropDownList ID="ddlCheckoutReturnEquip" runat="server">
        <asp:ListItem Text="Checked Out" Value="False" />
        <asp:ListItem Text="Returned" Value="True" />
    </asp:DropDownList>
    <asp:Button ID="btnViewCheckoutReturnEquip" runat="server" Text="View" OnClick="btnViewCheckoutReturnEquip_Click" />
    <asp:Button ID="btnAddInventory" runat="server" Text="Add Inventory" OnClick="btnAddInventory_Click" />
    <asp:GridView ID="gvInventoryParentList" runat="server" AutoGenerateColumns="false" DataKeyNames="ProductId" OnRowDataBound="gvInventoryParentList_OnRowDataBound" EmptyDataText="No inventory">
        <Columns>
            <asp:TemplateField HeaderText="Category">
                <ItemTemplate>
                    <asp:LinkButton ID="lnkEditParent" runat="server" Text='<%# Eval("ProductName") %>' CommandName="EditItem" CommandArgument='<%# Eval("ProductId") %>' OnCommand="gvInventoryItem_Edit" />
                    <asp:GridView ID="gvInventoryChildList" runat="server" AutoGenerateColumns="false" DataKeyNames="ProductId" EmptyDataText="No items">
                        <Columns>
                            <asp:TemplateField HeaderText="Item #">
                                <ItemTemplate><asp:LinkButton ID="lnkEdit" runat="server" Text='<%# Eval("ProductId") %>' CommandName="EditItem" CommandArgument='<%# Eval("ProductId") %>' OnCommand="gvInventoryItem_Edit" /></ItemTemplate>
                            </asp:TemplateField>
                            <asp:BoundField DataField="ProductName" HeaderText="Item" />
                            <asp:BoundField DataField="ModelNo" HeaderText="Model #" />
                            <asp:BoundField DataField="UnitPrice" HeaderText="Unit Price" />
                            <asp:BoundField DataField="UnitsInStock" HeaderText="In Stock" />
                            <asp:BoundField DataField="ReorderLevel" HeaderText="Reorder Level" />
                        </Columns>
                    </asp:GridView>
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
    <uc:ModalViewCheckoutReturnEquipControl ID="ucModalViewCheckoutReturnEquipControl" runat="server" />
    <uc:ModalProductControl ID="ucModalProductControl" runat="server" />
</asp:Content>
