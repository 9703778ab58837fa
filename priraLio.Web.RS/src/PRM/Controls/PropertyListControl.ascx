<%@ Control Language="C#" Inherits="priraLio.Web.RS.PRM.Controls.PropertyListControl" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/Controls/ModalViewMapControl.ascx" TagName="ModalViewMapControl" TagPrefix="uc" %>
<asp:Button ID="btnAddNew" runat="server" Text="Add Property" OnClick="btnAddNew_Click" />
<asp:GridView ID="gvPropertyList" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20"
    OnPageIndexChanging="gvPropertyList_PageIndexChanging" EmptyDataText="No properties found.">
    <Columns>
        <asp:BoundField DataField="PropertyID" HeaderText="ID" />
        <asp:BoundField DataField="Street" HeaderText="Street" />
        <asp:BoundField DataField="City" HeaderText="City" />
        <asp:BoundField DataField="State" HeaderText="State" />
        <asp:BoundField DataField="Zip" HeaderText="Zip" />
        <asp:BoundField DataField="PropertyType" HeaderText="Type" />
        <asp:BoundField DataField="OwnerName" HeaderText="Owner" />
        <asp:TemplateField>
            <ItemTemplate>
                <asp:Button ID="btnEdit" runat="server" Text="Edit" CommandName="Edit" CommandArgument='<%# Eval("PropertyID") %>' OnCommand="gvProperty_Edit" />
                <asp:Button ID="lnkMapIt" runat="server" Text="Map It" CommandName="Map" CommandArgument='<%# Eval("PropertyID") %>' OnCommand="lnkMapIt_Click" />
            </ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
<uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
<uc:ModalViewMapControl ID="ucModalViewMapControl" runat="server" />
