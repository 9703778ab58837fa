<%@ Control Language="C#" Inherits="priraLio.Web.RS.PRM.Controls.ModalRentalAgreementControl" %>
<asp:LinkButton ID="lnkButtonFake" runat="server" />
<asp:Panel ID="pnlModalCreateRentalAgreement" runat="server" CssClass="modalPopup">
    <asp:UpdatePanel ID="UpdatePanelCreateRentalAgreement" runat="server">
        <ContentTemplate>
            <asp:HiddenField ID="hfIsDirty" runat="server" />
            <asp:ImageButton ID="btnModalOK" runat="server" AlternateText="Close" OnClick="btnModalOK_Click" CausesValidation="false" />
            <asp:HiddenField ID="hfPropertyID" runat="server" />
            <asp:HiddenField ID="hfLeaseID" runat="server" />
            <asp:HiddenField ID="hfTenantID" runat="server" />
            <p><asp:Label ID="lblMessage" runat="server" /></p>
            Head tenant <asp:CheckBox ID="chkIsHead" runat="server" Checked="true" />
            <asp:DropDownList ID="ddlTenant" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlTenant_OnSelectedIndexChanged">
                <asp:ListItem Text="< Please select >" Value="0" />
            </asp:DropDownList>
            Relationship <asp:TextBox ID="txtRelationship" runat="server" />
            Email <asp:TextBox ID="txtEmail" runat="server" />
            First Name <asp:TextBox ID="txtFirstName" runat="server" />
            Home Phone <asp:TextBox ID="txtHomePhone" runat="server" />
            Middle Name <asp:TextBox ID="txtMiddleName" runat="server" />
            Mobile <asp:TextBox ID="txtMobile" runat="server" />
            Last Name <asp:TextBox ID="txtLastName" runat="server" />
            Fax <asp:TextBox ID="txtFax" runat="server" />
            Birthday <asp:TextBox ID="txtBirthDay" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator_txtBirthDay" runat="server" ControlToValidate="txtBirthDay" ValidationGroup="RentalAgreement" ErrorMessage="Birthday is required" />
            DLN <asp:TextBox ID="txtDLN" runat="server" />
            SSN <asp:TextBox ID="txtSSN" runat="server" />
            DLN State <asp:TextBox ID="txtDLNState" runat="server" />
            Status <asp:DropDownList ID="ddlLeaseStatus" runat="server" />
            Deposit <asp:TextBox ID="txtDepositAmount" runat="server" />
            Rent <asp:TextBox ID="txtLeaseAmount" runat="server" />
            Payment due day <asp:DropDownList ID="ddlPaymentDueDay" runat="server" />
            Term <asp:DropDownList ID="ddlLeaseTerm" runat="server" />
            Move in <asp:TextBox ID="txtMoveInDate" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator_txtMoveInDate" runat="server" ControlToValidate="txtMoveInDate" ValidationGroup="RentalAgreement" ErrorMessage="Move-in date is required" />
            Move out <asp:TextBox ID="txtMoveOutDate" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator_txtMoveOutDate" runat="server" ControlToValidate="txtMoveOutDate" ValidationGroup="RentalAgreement" ErrorMessage="Move-out date is required" />
            Residents <asp:TextBox ID="txtResidentQty" runat="server" />
            Household income <asp:TextBox ID="txtHouseholdIncome" runat="server" />
            <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" ValidationGroup="RentalAgreement" />
            <asp:Button ID="btnReturn" runat="server" Text="Return" OnClick="btnModalOK_Click" CausesValidation="false" />
            <ajaxToolkit:CalendarExtender ID="CalendarExtender_txtBirthDay" runat="server" TargetControlID="txtBirthDay" />
            <ajaxToolkit:CalendarExtender ID="CalendarExtender_txtMoveInDate" runat="server" TargetControlID="txtMoveInDate" />
            <ajaxToolkit:CalendarExtender ID="CalendarExtender_txtMoveOutDate" runat="server" TargetControlID="txtMoveOutDate" />
            <asp:Button ID="btnModalHidden" runat="server" Style="display:none" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Panel>
<ajaxToolkit:ModalPopupExtender ID="mpeModalCreateRentalAgreement" runat="server" TargetControlID="lnkButtonFake"
    PopupControlID="pnlModalCreateRentalAgreement" BackgroundCssClass="modalBackground" />
