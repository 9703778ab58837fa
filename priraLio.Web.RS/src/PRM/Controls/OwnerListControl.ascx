<%@ Control Language="C#" Inherits="priraLio.Web.RS.PRM.Controls.OwnerListControl" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/PRM/Controls/ModalOwnerControl.ascx" TagName="ModalOwnerControl" TagPrefix="uc" %>
First Name <asp:TextBox ID="txtOwnerFirstName" runat="server" />
Last Name <asp:TextBox ID="txtOwnerLastName" runat="server" />
<asp:Button ID="btnSearchOwner" runat="server" Text="Search" OnClick="btnSearchOwner_Click" CausesValidation="false" />
<asp:Button ID="btnAddOwner" runat="server" Text="Add Owner" OnClick="btnAddOwner_Click" CausesValidation="false" />
<asp:GridView ID="gvOwners" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvOwners_OnRowDataBound" EmptyDataText="No owners found.">
    <Columns>
        <asp:BoundField DataField="ownerid" HeaderText="ID" />
        <asp:BoundField DataField="ownername" HeaderText="Owner" />
        <asp:TemplateField HeaderText="Properties">
            <ItemTemplate>
                <asp:Button ID="btnEditOwner" runat="server" Text="Edit Owner" CommandName="EditOwner" CommandArgument='<%# Eval("ownerid") %>' OnCommand="gvOwner_Edit" CausesValidation="false" />
                <asp:Button ID="btnAddProperty" runat="server" Text="Add Property" CommandName="AddProperty" CommandArgument='<%# Eval("ownerid") %>' OnCommand="gvProperty_Add" CausesValidation="false" />
                <asp:GridView ID="gvProperty" runat="server" AutoGenerateColumns="false" EmptyDataText="No properties.">
                    <Columns>
                        <asp:BoundField DataField="propertyid" HeaderText="Property" />
                        <asp:BoundField DataField="propertylocation" HeaderText="Location" />
                        <asp:TemplateField>
                            <ItemTemplate>
                                <asp:Button ID="btnEditProperty" runat="server" Text="Edit" CommandName="EditProperty" CommandArgument='<%# Eval("propertyid") %>' OnCommand="gvProperty_Edit" CausesValidation="false" />
                                <asp:Button ID="btnRemoveProperty" runat="server" Text="Remove" CommandName="RemoveProperty" CommandArgument='<%# Eval("propertyid") %>' OnCommand="gvProperty_Remove" CausesValidation="false" />
                            </ItemTemplate>
                        </asp:TemplateField>
                    </Columns>
                </asp:GridView>
            </ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
<uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
<uc:ModalOwnerControl ID="ucModalOwnerControl" runat="server" />
