<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.SYBEVAN.RSShoppingPart" Title="Parts" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/ShoppingPartListControl.ascx" TagName="ShoppingPartListControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/ModalProductControl.ascx" TagName="ModalProductControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:ShoppingPartListControl ID="ucShoppingPartListControl" runat="server" />
    Category <asp:DropDownList ID="ddlInventoryCategory" runat="server" />
    <asp:Button ID="btnReturn" runat="server" Text="Return" OnClick="btnReturn_Click" />
    <asp:GridView ID="gvInventoryList" runat="server" AutoGenerateColumns="false" DataKeyNames="ProductId" AllowPaging="true" PageSize="20"
        AllowSorting="true" OnSelectedIndexChanging="gvInventoryList_SelectedIndexChanging" OnSelectedIndexChanged="gvInventoryList_SelectedIndexChanged"
        OnPageIndexChanging="gvInventoryList_PageIndexChanging" OnSorting="gvInventoryList_Sorting" EmptyDataText="No parts">
        <Columns>
            <asp:CommandField ShowSelectButton="true" />
            <asp:TemplateField HeaderText="Part #" SortExpression="ProductId">
                <ItemTemplate><asp:LinkButton ID="lnkEdit" runat="server" Text='<%# Eval("ProductId") %>' CommandName="EditItem" CommandArgument='<%# Eval("ProductId") %>' OnCommand="gvInventoryItem_Edit" /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="CategoryName" HeaderText="Category" SortExpression="CategoryName" />
            <asp:BoundField DataField="ProductName" HeaderText="Part" SortExpression="ProductName" />
            <asp:BoundField DataField="ModelNo" HeaderText="Model #" SortExpression="ModelNo" />
            <asp:BoundField DataField="UnitPrice" HeaderText="Unit Price" SortExpression="UnitPrice" />
            <asp:BoundField DataField="UnitsInStock" HeaderText="In Stock" SortExpression="UnitsInStock" />
            <asp:TemplateField HeaderText="Quantity">
                <ItemTemplate>
                    <asp:TextBox ID="txtQuantity" runat="server" Columns="4" />
                    <asp:Button ID="btnAddPart" runat="server" Text="Add" Visible="false" OnClick="btnAddPart_OnClick" />
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
    <uc:ModalProductControl ID="ucModalProductControl" runat="server" />
</asp:Content>
