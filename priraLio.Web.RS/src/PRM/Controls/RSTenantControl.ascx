<%@ Control Language="C#" Inherits="priraLio.Web.RS.PRM.Controls.TenantControl" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<asp:HiddenField ID="hfPropertyID" runat="server" />
<asp:HiddenField ID="hfLeaseID" runat="server" />
<asp:HiddenField ID="hfTenantID" runat="server" />
<asp:Button ID="btnAddTenant" runat="server" Text="Add Tenant" OnClick="btnAddTenant_Click" CausesValidation="false" />
<asp:GridView ID="gvTenants" runat="server" AutoGenerateColumns="false" EmptyDataText="No tenants.">
    <Columns>
        <asp:BoundField DataField="FirstName" HeaderText="First Name" />
        <asp:BoundField DataField="LastName" HeaderText="Last Name" />
        <asp:BoundField DataField="Relationship" HeaderText="Relationship" />
        <asp:BoundField DataField="Email" HeaderText="Email" />
        <asp:BoundField DataField="Mobile" HeaderText="Mobile" />
        <asp:TemplateField>
            <ItemTemplate>
                <asp:Button ID="btnEditTenant" runat="server" Text="Edit" CommandName="EditTenant" CommandArgument='<%# Eval("TenantID") %>' OnCommand="gvTenants_Edit" CausesValidation="false" />
                <asp:Button ID="btnRemoveTenant" runat="server" Text="Remove" CommandName="RemoveTenant" CommandArgument='<%# Eval("TenantID") %>' OnCommand="gvTenants_Remove" CausesValidation="false" />
            </ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
<asp:LinkButton ID="lnkButtonFake" runat="server" />
<asp:Panel ID="pnlModalTenant" runat="server" CssClass="modalPopup">
    <asp:UpdatePanel ID="UpdatePanelTenant" runat="server">
        <ContentTemplate>
            <asp:HiddenField ID="hfIsDirty" runat="server" />
            <asp:ImageButton ID="btnModalOK" runat="server" AlternateText="Close" OnClick="btnModalOK_Click" CausesValidation="false" />
            <p><asp:Label ID="lblMessage" runat="server" /></p>
            Head tenant <asp:CheckBox ID="chkIsHead" runat="server" />
            Relationship <asp:TextBox ID="txtRelationship" runat="server" />
            Email <asp:TextBox ID="txtEmail" runat="server" />
            First Name <asp:TextBox ID="txtFirstName" runat="server" />
            Home Phone <asp:TextBox ID="txtHomePhone" runat="server" />
            Middle Name <asp:TextBox ID="txtMiddleName" runat="server" />
            Mobile <asp:TextBox ID="txtMobile" runat="server" />
            Last Name <asp:TextBox ID="txtLastName" runat="server" />
            Fax <asp:TextBox ID="txtFax" runat="server" />
            Birthday <asp:TextBox ID="txtBirthDay" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator_txtBirthDay" runat="server" ControlToValidate="txtBirthDay" ValidationGroup="Tenant" ErrorMessage="Birthday is required" />
            DLN <asp:TextBox ID="txtDLN" runat="server" />
            SSN <asp:TextBox ID="txtSSN" runat="server" />
            DLN State <asp:TextBox ID="txtDLNState" runat="server" />
            <asp:Button ID="btnSave" runat="server" Text="Save Tenant" OnClick="btnSave_Click" ValidationGroup="Tenant" />
            <asp:Button ID="btnReturn" runat="server" Text="Return" OnClick="btnModalOK_Click" CausesValidation="false" />
            <ajaxToolkit:CalendarExtender ID="CalendarExtender_txtBirthDay" runat="server" TargetControlID="txtBirthDay" />
            <asp:Button ID="btnModalHidden" runat="server" Style="display:none" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Panel>
<ajaxToolkit:ModalPopupExtender ID="mpeModalTenant" runat="server" TargetControlID="lnkButtonFake"
    PopupControlID="pnlModalTenant" BackgroundCssClass="modalBackground" />
<uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
