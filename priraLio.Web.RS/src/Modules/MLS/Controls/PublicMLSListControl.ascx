<%@ Control Language="C#" Inherits="priraLio.Web.RS.Modules.MLS.Controls.PublicMLSListControl" %>
<%@ Register Src="~/RS/Controls/ModalViewMapControl.ascx" TagName="ModalViewMapControl" TagPrefix="uc" %>
<p>Type <asp:DropDownList ID="ddlMLSType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlMLSType_OnSelectedIndexChange" />
    <asp:Button ID="btnAddNew" runat="server" Text="Add New Listing" OnClick="btnAddNew_Click" /></p>
<asp:GridView ID="gvMLSList" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="5"
    OnPageIndexChanging="gvMLSList_PageIndexChanging" EmptyDataText="No listings.">
    <Columns>
        <asp:BoundField DataField="MLSID" HeaderText="MLS ID" />
        <asp:BoundField DataField="MLSTypeName" HeaderText="Type" />
        <asp:BoundField DataField="Street" HeaderText="Street" />
        <asp:BoundField DataField="City" HeaderText="City" />
        <asp:BoundField DataField="State" HeaderText="State" />
        <asp:BoundField DataField="BedNum" HeaderText="Beds" />
        <asp:BoundField DataField="BathNum" HeaderText="Baths" />
        <asp:BoundField DataField="ListPrice" HeaderText="List Price" />
        <asp:BoundField DataField="SalePrice" HeaderText="Sale Price" />
        <asp:BoundField DataField="RentPrice" HeaderText="Rent Price" />
        <asp:TemplateField>
            <ItemTemplate>
                <asp:Button ID="btnEdit" runat="server" Text="View" OnCommand="gvMLS_Edit" CommandArgument='<%# Eval("MLSID") %>' />
                <asp:LinkButton ID="lnkMapIt" runat="server" Text="Map It" OnCommand="lnkMapIt_Click" CommandArgument='<%# Eval("MLSID") %>' />
            </ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
<uc:ModalViewMapControl ID="ucModalViewMapControl" runat="server" />
