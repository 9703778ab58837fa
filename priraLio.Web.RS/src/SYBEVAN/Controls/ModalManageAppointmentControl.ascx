<%@ Control Language="C#" Inherits="priraLio.Web.RS.SYBEVAN.Controls.ModalManageAppointmentControl" %>
<asp:LinkButton ID="lnkButtonFake" runat="server" />
<asp:Panel ID="pnlModalManageAppointment" runat="server" CssClass="modalPopup">
    <asp:UpdatePanel ID="UpdatePanelManageAppointment" runat="server">
        <ContentTemplate>
            <asp:Label ID="lblMessage" runat="server" />
            <asp:HiddenField ID="hfRedirectURL" runat="server" />
            <asp:HiddenField ID="hfLocationId" runat="server" />
            <table>
                <tr><td>Appointment #</td><td><asp:TextBox ID="txtAppointmentId" runat="server" ReadOnly="true" /></td></tr>
                <tr><td>Type</td><td><asp:DropDownList ID="ddlAppointmentType" runat="server" /></td></tr>
                <tr><td>Start</td><td><asp:TextBox ID="txtStartDate" runat="server" /> <asp:TextBox ID="txtStartTime" runat="server" />
                    <asp:RequiredFieldValidator ID="RequiredField_CallDate" runat="server" ControlToValidate="txtStartDate" ErrorMessage="Start date is required" Display="Dynamic" ValidationGroup="ModalAppointment" />
                    <ajaxToolkit:CalendarExtender ID="CalendarExtender_CallDate" runat="server" TargetControlID="txtStartDate" />
                    <ajaxToolkit:MaskedEditExtender ID="MaskedEditExtender_CallTime" runat="server" TargetControlID="txtStartTime" Mask="99:99" MaskType="Time" AcceptAMPM="true" />
                    <ajaxToolkit:MaskedEditValidator ID="MaskedEditValidator_CallTime" runat="server" InvalidValueMessage="Time is invalid" ControlToValidate="txtStartTime" ControlExtender="MaskedEditExtender_CallTime" Display="Dynamic" ValidationGroup="ModalAppointment" /></td></tr>
                <tr><td>End</td><td><asp:TextBox ID="txtEndDate" runat="server" /> <asp:TextBox ID="txtEndTime" runat="server" />
                    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtEndDate" ErrorMessage="End date is required" Display="Dynamic" ValidationGroup="ModalAppointment" />
                    <ajaxToolkit:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="txtEndDate" />
                    <ajaxToolkit:MaskedEditExtender ID="MaskedEditExtender1" runat="server" TargetControlID="txtEndTime" Mask="99:99" MaskType="Time" AcceptAMPM="true" />
                    <ajaxToolkit:MaskedEditValidator ID="MaskedEditValidator1" runat="server" InvalidValueMessage="Time is invalid" ControlToValidate="txtEndTime" ControlExtender="MaskedEditExtender1" Display="Dynamic" ValidationGroup="ModalAppointment" /></td></tr>
                <tr><td>Assign To</td><td><asp:CheckBoxList ID="chkAssignTo" runat="server" RepeatDirection="Horizontal" /></td></tr>
                <tr><td>Subject</td><td><asp:TextBox ID="txtSubject" runat="server" MaxLength="250" />
                    <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtSubject" ErrorMessage="Subject is required" Display="Dynamic" ValidationGroup="ModalAppointment" /></td></tr>
                <tr><td>Description</td><td><asp:TextBox ID="txtDescription" runat="server" TextMode="MultiLine" Rows="3" /></td></tr>
                <tr><td>Response</td><td><asp:TextBox ID="txtResponse" runat="server" TextMode="MultiLine" Rows="3" /></td></tr>
            </table>
            <asp:Button ID="btnEditAppointment" runat="server" Text="Edit" Visible="false" OnClick="btnEditAppointment_Click" CausesValidation="false" />
            <asp:Button ID="btnSaveAppointment" runat="server" Text="Save" Visible="false" OnClick="btnSaveAppointment_Click" ValidationGroup="ModalAppointment" />
            <asp:Button ID="btnDeleteAppointment" runat="server" Text="Delete" Visible="false" OnClick="btnDeleteAppointment_Click" CausesValidation="false" />
            <asp:Button ID="btnClearAppointment" runat="server" Text="Clear" OnClick="btnClearAppointment_Click" CausesValidation="false" />
            <asp:Button ID="btnModalOK" runat="server" Text="Close" OnClick="btnModalOK_Click" CausesValidation="false" />
            <asp:Button ID="btnModalHidden" runat="server" Style="display:none" />
            <ajaxToolkit:ConfirmButtonExtender ID="cbeSaveAppointmentConfirm" runat="server" TargetControlID="btnSaveAppointment" ConfirmText="Save this appointment?" />
            <ajaxToolkit:ConfirmButtonExtender ID="cbeDeleteAppoinmentConfirm" runat="server" TargetControlID="btnDeleteAppointment" ConfirmText="Delete this appointment?" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Panel>
<ajaxToolkit:ModalPopupExtender ID="mpeModalManageAppointment" runat="server" TargetControlID="lnkButtonFake"
    PopupControlID="pnlModalManageAppointment" BackgroundCssClass="modalBackground" />
