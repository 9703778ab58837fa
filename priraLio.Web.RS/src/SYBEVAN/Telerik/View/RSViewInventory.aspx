<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.SYBEVAN.Telerik.View.RSViewInventory" Title="Inventory" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <asp:Button ID="btnAddInventory" runat="server" Text="Add Inventory" OnClick="btnAddInventory_Click" />
    <telerik:RadTreeList ID="RadTreeList1" runat="server" DataKeyNames="ProductID" ParentDataKeyNames="ParentID"
        OnNeedDataSource="RadTreeList1_NeedDataSource" OnItemDataBound="RadTreeList1_ItemDataBound">
        <Columns>
            <telerik:TreeListBoundColumn DataField="ProductID" UniqueName="ProductID" HeaderText="Item #" />
            <telerik:TreeListTemplateColumn UniqueName="ProductName" HeaderText="Item">
                <ItemTemplate><asp:HyperLink ID="hlProductLink" runat="server" Text='<%# Eval("ProductName") %>' /></ItemTemplate>
            </telerik:TreeListTemplateColumn>
            <telerik:TreeListBoundColumn DataField="UnitsInStock" UniqueName="UnitsInStock" HeaderText="In Stock" />
            <telerik:TreeListBoundColumn DataField="UnitPrice" UniqueName="UnitPrice" HeaderText="Unit Price" />
        </Columns>
    </telerik:RadTreeList>
</asp:Content>
