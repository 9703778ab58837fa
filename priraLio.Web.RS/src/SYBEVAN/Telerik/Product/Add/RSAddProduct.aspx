<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.SYBEVAN.Telerik.Product.Add.RSAddProduct" Title="Add Parts" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <asp:Label ID="lblWorkOrderEstimateID" runat="server" Text="Work Order ID:" />
    <asp:TextBox ID="txtWorkOrderId" runat="server" ReadOnly="true" />
    <div id="divSelectedParts" runat="server">
        <asp:GridView ID="gvSelectedPartList" runat="server" AutoGenerateColumns="false" DataKeyNames="ProductId" OnRowDeleting="gvSelectedPartList_RowDeleting">
            <Columns>
                <asp:BoundField DataField="ProductId" HeaderText="Part #" />
                <asp:BoundField DataField="ProductName" HeaderText="Part" />
                <asp:BoundField DataField="Quantity" HeaderText="Quantity" />
                <asp:CommandField ShowDeleteButton="true" DeleteText="Remove" />
            </Columns>
        </asp:GridView>
        <asp:Button ID="btnSaveSelectedParts" runat="server" Text="Save Selected Parts" Visible="false" OnClick="btnSaveSelectedParts_Click" />
    </div>
    <telerik:RadTreeList ID="RadTreeList1" runat="server" DataKeyNames="ProductID" ParentDataKeyNames="ParentID"
        OnNeedDataSource="RadTreeList1_NeedDataSource" OnItemCommand="RadTreeList1_ItemCommand" OnItemDataBound="RadTreeList1_ItemDataBound">
        <Columns>
            <telerik:TreeListBoundColumn DataField="ProductID" UniqueName="ProductID" HeaderText="Part #" />
            <telerik:TreeListTemplateColumn UniqueName="ProductName" HeaderText="Part">
                <ItemTemplate><asp:HyperLink ID="hlProductLink" runat="server" Text='<%# Eval("ProductName") %>' /></ItemTemplate>
            </telerik:TreeListTemplateColumn>
            <telerik:TreeListBoundColumn DataField="UnitsInStock" UniqueName="UnitsInStock" HeaderText="In Stock" />
            <telerik:TreeListBoundColumn DataField="UnitPrice" UniqueName="UnitPrice" HeaderText="Unit Price" />
            <telerik:TreeListTemplateColumn UniqueName="Quantity" HeaderText="Quantity">
                <ItemTemplate>
                    <asp:TextBox ID="txtItemQuantity" runat="server" Columns="4" ReadOnly="true" />
                    <asp:Button ID="btnAddItem" runat="server" Text="Add" CommandName="Add" Visible="false" />
                </ItemTemplate>
            </telerik:TreeListTemplateColumn>
        </Columns>
    </telerik:RadTreeList>
    <asp:Button ID="btnOK" runat="server" Text="Done" OnClick="btnOK_Click" />
    <uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
</asp:Content>
