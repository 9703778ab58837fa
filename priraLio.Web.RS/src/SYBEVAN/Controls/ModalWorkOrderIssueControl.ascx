<%@ Control Language="C#" Inherits="priraLio.Web.RS.SYBEVAN.Controls.ModalWorkOrderIssueControl" %>
<asp:LinkButton ID="lnkButtonFake" runat="server" />
<asp:Panel ID="pnlModalWorkOrderIssue" runat="server" CssClass="modalPopup">
    <asp:UpdatePanel ID="UpdatePanelWorkOrderIssue" runat="server">
        <ContentTemplate>
            <asp:Label ID="lblMessage" runat="server" />
            <table>
                <tr><td>Work Order Id</td><td><asp:TextBox ID="txtWorkOrderId" runat="server" ReadOnly="true" /></td></tr>
                <tr><td>Issue Id</td><td><asp:TextBox ID="txtIssueId" runat="server" ReadOnly="true" /></td></tr>
                <tr><td>Issue Date</td><td><asp:TextBox ID="txtIssueDate" runat="server" /> <asp:RequiredFieldValidator ID="RequiredField_IssueDate" runat="server" ControlToValidate="txtIssueDate" ErrorMessage="Issue Date is required" Display="Dynamic" /> <ajaxToolkit:CalendarExtender ID="CalendarExtender_IssueDate" runat="server" TargetControlID="txtIssueDate" /> <ajaxToolkit:CalendarExtender ID="CalendarExtender_txtIssueDate" runat="server" TargetControlID="txtIssueDate" /></td></tr>
                <tr><td>Issue Time</td><td><asp:TextBox ID="txtIssueTime" runat="server" /> <ajaxToolkit:MaskedEditExtender ID="MaskedEditExtender_IssueTime" runat="server" TargetControlID="txtIssueTime" Mask="99:99" MaskType="Time" AcceptAMPM="true" /> <ajaxToolkit:MaskedEditValidator ID="MaskedEditValidator_IssueTime" runat="server" InvalidValueMessage="Time is invalid" ControlToValidate="txtIssueTime" ControlExtender="MaskedEditExtender_IssueTime" Display="Dynamic" /></td></tr>
                <tr><td>Issue Status</td><td><asp:DropDownList ID="ddlIssueStatus" runat="server" /> <asp:RequiredFieldValidator ID="RequiredFieldValidator6" runat="server" ControlToValidate="ddlIssueStatus" InitialValue="0" ErrorMessage="Issue Status is required" Display="Dynamic" /></td></tr>
                <tr><td>Close Date</td><td><asp:TextBox ID="txtCloseDate" runat="server" /> <ajaxToolkit:CalendarExtender ID="CalendarExtender_CloseDate" runat="server" TargetControlID="txtCloseDate" /> <ajaxToolkit:CalendarExtender ID="CalendarExtender_txtCloseDate" runat="server" TargetControlID="txtCloseDate" /></td></tr>
                <tr><td>Close Time</td><td><asp:TextBox ID="txtCloseTime" runat="server" /> <ajaxToolkit:MaskedEditExtender ID="MaskedEditExtender_CloseTime" runat="server" TargetControlID="txtCloseTime" Mask="99:99" MaskType="Time" AcceptAMPM="true" /> <ajaxToolkit:MaskedEditValidator ID="MaskedEditValidator_CloseTime" runat="server" InvalidValueMessage="Time is invalid" ControlToValidate="txtCloseTime" ControlExtender="MaskedEditExtender_CloseTime" Display="Dynamic" /></td></tr>
                <tr><td>Assign To</td><td><asp:CheckBoxList ID="chkAssignTo" runat="server" /></td></tr>
                <tr><td>Issue Name</td><td><asp:TextBox ID="txtIssueName" runat="server" /> <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtIssueName" ErrorMessage="Issue Name is required" Display="Dynamic" /></td></tr>
                <tr><td>Description</td><td><asp:TextBox ID="txtDescription" runat="server" TextMode="MultiLine" Rows="3" /></td></tr>
                <tr><td>Response</td><td><asp:TextBox ID="txtResponse" runat="server" TextMode="MultiLine" Rows="3" /></td></tr>
            </table>
            <asp:Button ID="btnEditIssue" runat="server" Text="Edit" OnClick="btnEditIssue_Click" CausesValidation="false" />
            <asp:Button ID="btnSaveIssue" runat="server" Text="Save" OnClick="btnSaveIssue_Click" />
            <asp:Button ID="btnDeleteIssue" runat="server" Text="Delete" OnClick="btnDeleteIssue_Click" CausesValidation="false" />
            <asp:Button ID="btnReturn" runat="server" Text="Return" OnClick="btnReturn_Click" CausesValidation="false" />
            <asp:HiddenField ID="hfLocationId" runat="server" />
            <ajaxToolkit:ConfirmButtonExtender ID="cbeSaveConfirm" runat="server" TargetControlID="btnSaveIssue" ConfirmText="Are you sure?" />
            <ajaxToolkit:ConfirmButtonExtender ID="cbeRemoveConfirm" runat="server" TargetControlID="btnDeleteIssue" ConfirmText="Are you sure?" />
            <asp:HiddenField ID="hfRedirectURL" runat="server" />
            <asp:Button ID="btnModalHidden" runat="server" Style="display:none" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Panel>
<ajaxToolkit:ModalPopupExtender ID="mpeModalWorkOrderIssue" runat="server" TargetControlID="lnkButtonFake" PopupControlID="pnlModalWorkOrderIssue" BackgroundCssClass="modalBackground" />
