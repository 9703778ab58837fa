<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.SYBEVAN.RSCheckoutEquip" Title="Check Out Equipment" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/CheckoutEquipListControl.ascx" TagName="CheckoutEquipListControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/ModalProductControl.ascx" TagName="ModalProductControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:CheckoutEquipListControl ID="ucCheckoutEquipListControl" runat="server" />
    <asp:Button ID="btnReturn" runat="server" Text="Return" OnClick="btnReturn_Click" />
    <asp:GridView ID="gvInventoryList" runat="server" AutoGenerateColumns="false" DataKeyNames="ProductId"
        OnSelectedIndexChanging="gvInventoryList_SelectedIndexChanging" OnSelectedIndexChanged="gvInventoryList_SelectedIndexChanged" EmptyDataText="No equipment">
        <Columns>
            <asp:CommandField ShowSelectButton="true" />
            <asp:TemplateField HeaderText="Item #">
                <ItemTemplate><asp:LinkButton ID="lnkEdit" runat="server" Text='<%# Eval("ProductId") %>' CommandName="EditItem" CommandArgument='<%# Eval("ProductId") %>' OnCommand="gvInventoryItem_Edit" /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="CategoryName" HeaderText="Category" />
            <asp:BoundField DataField="ProductName" HeaderText="Equipment" />
            <asp:BoundField DataField="ModelNo" HeaderText="Model #" />
            <asp:BoundField DataField="UnitsInStock" HeaderText="In Stock" />
            <asp:TemplateField HeaderText="Quantity">
                <ItemTemplate>
                    <asp:TextBox ID="txtQuantity" runat="server" Columns="4" />
                    <asp:Button ID="btnCheckoutEquip" runat="server" Text="Check Out" Visible="false" OnClick="btnCheckoutEquip_OnClick" />
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <uc:ModalProductControl ID="ucModalProductControl" runat="server" />
</asp:Content>
