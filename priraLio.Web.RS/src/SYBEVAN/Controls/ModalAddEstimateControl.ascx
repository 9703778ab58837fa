<%@ Control Language="C#" Inherits="priraLio.Web.RS.SYBEVAN.Controls.ModalAddEstimateControl" %>
<asp:LinkButton ID="lnkButtonFake" runat="server" />
<asp:Panel ID="pnlModalManageEstimate" runat="server" CssClass="modalPopup">
    <asp:UpdatePanel ID="UpdatePanelManageEstimate" runat="server">
        <ContentTemplate>
            <asp:Label ID="lblMessage" runat="server" />
            <table>
                <tr><td>Estimate Id</td><td><asp:TextBox ID="txtEstimateId" runat="server" ReadOnly="true" /></td></tr>
                <tr><td>Estimate Status</td><td><asp:DropDownList ID="ddlEstimateStatus" runat="server" /></td></tr>
                <tr><td>Billing Contact Id</td><td><asp:DropDownList ID="ddlBillingContactId" runat="server" /></td></tr>
                <tr><td>Work Order Type</td><td><asp:DropDownList ID="ddlWorkOrderType" runat="server" /></td></tr>
                <tr><td>Schedule Type</td><td><asp:DropDownList ID="ddlScheduleType" runat="server" /></td></tr>
                <tr><td>Labor Cost</td><td><asp:TextBox ID="txtLaborCost" runat="server" /></td></tr>
                <tr><td>Discount Percent</td><td><asp:TextBox ID="txtDiscountPercent" runat="server" /></td></tr>
                <tr><td>Discount Amount</td><td><asp:TextBox ID="txtDiscountAmount" runat="server" /></td></tr>
                <tr><td>Start Date</td><td><asp:TextBox ID="txtStartDate" runat="server" /> <asp:RequiredFieldValidator ID="RequiredField_StartDate" runat="server" ControlToValidate="txtStartDate" ErrorMessage="Start Date is required" Display="Dynamic" /> <ajaxToolkit:CalendarExtender ID="CalendarExtender_StartDate" runat="server" TargetControlID="txtStartDate" /></td></tr>
                <tr><td>Start Time</td><td><asp:TextBox ID="txtStartTime" runat="server" /> <ajaxToolkit:MaskedEditExtender ID="MaskedEditExtender_StartTime" runat="server" TargetControlID="txtStartTime" Mask="99:99" MaskType="Time" AcceptAMPM="true" /> <ajaxToolkit:MaskedEditValidator ID="MaskedEditValidator_StartTime" runat="server" InvalidValueMessage="Time is invalid" ControlToValidate="txtStartTime" ControlExtender="MaskedEditExtender_StartTime" Display="Dynamic" /></td></tr>
                <tr><td>End Date</td><td><asp:TextBox ID="txtEndDate" runat="server" /> <asp:RequiredFieldValidator ID="RequiredField_EndDate" runat="server" ControlToValidate="txtEndDate" ErrorMessage="End Date is required" Display="Dynamic" /> <ajaxToolkit:CalendarExtender ID="CalendarExtender_EndDate" runat="server" TargetControlID="txtEndDate" /></td></tr>
                <tr><td>End Time</td><td><asp:TextBox ID="txtEndTime" runat="server" /> <ajaxToolkit:MaskedEditExtender ID="MaskedEditExtender_EndTime" runat="server" TargetControlID="txtEndTime" Mask="99:99" MaskType="Time" AcceptAMPM="true" /> <ajaxToolkit:MaskedEditValidator ID="MaskedEditValidator_EndTime" runat="server" InvalidValueMessage="Time is invalid" ControlToValidate="txtEndTime" ControlExtender="MaskedEditExtender_EndTime" Display="Dynamic" /></td></tr>
                <tr><td>PONumber</td><td><asp:TextBox ID="txtPONumber" runat="server" /></td></tr>
                <tr><td>Work Order Name</td><td><asp:TextBox ID="txtWorkOrderName" runat="server" /> <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtWorkOrderName" ErrorMessage="Work Order Name is required" Display="Dynamic" /></td></tr>
                <tr><td>Term</td><td><asp:TextBox ID="txtTerm" runat="server" /></td></tr>
                <tr><td>Additional Instruction</td><td><asp:TextBox ID="txtAdditionalInstruction" runat="server" /></td></tr>
                <tr><td>Description</td><td><asp:TextBox ID="txtDescription" runat="server" TextMode="MultiLine" Rows="3" /></td></tr>
                <tr><td>Response</td><td><asp:TextBox ID="txtResponse" runat="server" TextMode="MultiLine" Rows="3" /></td></tr>
            </table>
            <asp:Button ID="btnSaveEstimate" runat="server" Text="Save" OnClick="btnSaveEstimate_Click" />
            <asp:Button ID="btnReturn" runat="server" Text="Return" OnClick="btnReturn_Click" CausesValidation="false" />
            <asp:HiddenField ID="hfProjectId" runat="server" />
            <asp:HiddenField ID="hfLocationId" runat="server" />
            <asp:HiddenField ID="hfRedirectURL" runat="server" />
            <ajaxToolkit:ConfirmButtonExtender ID="cbeSaveEstimateConfirm" runat="server" TargetControlID="btnSaveEstimate" ConfirmText="Are you sure?" />
            <asp:Button ID="btnModalHidden" runat="server" Style="display:none" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Panel>
<ajaxToolkit:ModalPopupExtender ID="mpeModalManageEstimate" runat="server" TargetControlID="lnkButtonFake" PopupControlID="pnlModalManageEstimate" BackgroundCssClass="modalBackground" />
