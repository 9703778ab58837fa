<%@ Control Language="C#" Inherits="priraLio.Web.RS.SYBEVAN.Controls.EstimateControl" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<asp:UpdatePanel ID="upnlEstimateControl" runat="server">
    <ContentTemplate>
        <asp:HiddenField ID="hfProjectId" runat="server" />
        <asp:HiddenField ID="hfLocationId" runat="server" />
        <asp:Button ID="btnRollEstimateIntoWorkOrder" runat="server" Text="Roll Into Work Order" Enabled="false" OnClick="btnRollEstimateIntoWorkOrder_Click" />
        <asp:Button ID="btnViewEstimateReport" runat="server" Text="View Report" Visible="false" OnClick="btnViewEstimateReport_Click" />
        <table>
            <tr><td>Estimate #</td><td><asp:TextBox ID="txtEstimateId" runat="server" ReadOnly="true" /></td></tr>
            <tr><td>Status</td><td><asp:DropDownList ID="ddlEstimateStatus" runat="server" /></td></tr>
            <tr><td>Billing Contact</td><td><asp:DropDownList ID="ddlBillingContactId" runat="server" /></td></tr>
            <tr><td>Work Order Type</td><td><asp:DropDownList ID="ddlWorkOrderType" runat="server" /></td></tr>
            <tr><td>Schedule Type</td><td><asp:DropDownList ID="ddlScheduleType" runat="server" /></td></tr>
            <tr><td>Labor Cost</td><td><asp:TextBox ID="txtLaborCost" runat="server" /></td></tr>
            <tr><td>Discount %</td><td><asp:TextBox ID="txtDiscountPercent" runat="server" /></td></tr>
            <tr><td>Discount Amount</td><td><asp:TextBox ID="txtDiscountAmount" runat="server" /></td></tr>
            <tr><td>Start</td><td>
                <asp:TextBox ID="txtStartDate" runat="server" /> <asp:TextBox ID="txtStartTime" runat="server" />
                <ajaxToolkit:MaskedEditExtender ID="MaskedEditExtender_StartTime" runat="server" TargetControlID="txtStartTime" Mask="99:99" MaskType="Time" AcceptAMPM="true" />
                <ajaxToolkit:MaskedEditValidator ID="MaskedEditValidator_StartTime" runat="server" InvalidValueMessage="Time is invalid" ControlExtender="MaskedEditExtender_StartTime" ControlToValidate="txtStartTime" />
                <asp:RequiredFieldValidator ID="RequiredField_StartDate" runat="server" ControlToValidate="txtStartDate" ErrorMessage="Start date is required" />
                <ajaxToolkit:CalendarExtender ID="CalendarExtender_StartDate" runat="server" TargetControlID="txtStartDate" />
            </td></tr>
            <tr><td>End</td><td>
                <asp:TextBox ID="txtEndDate" runat="server" /> <asp:TextBox ID="txtEndTime" runat="server" />
                <ajaxToolkit:MaskedEditExtender ID="MaskedEditExtender_EndTime" runat="server" TargetControlID="txtEndTime" Mask="99:99" MaskType="Time" AcceptAMPM="true" />
                <ajaxToolkit:MaskedEditValidator ID="MaskedEditValidator_EndTime" runat="server" InvalidValueMessage="Time is invalid" ControlExtender="MaskedEditExtender_EndTime" ControlToValidate="txtEndTime" />
                <asp:RequiredFieldValidator ID="RequiredField_EndDate" runat="server" ControlToValidate="txtEndDate" ErrorMessage="End date is required" />
                <ajaxToolkit:CalendarExtender ID="CalendarExtender_EndDate" runat="server" TargetControlID="txtEndDate" />
            </td></tr>
            <tr><td>PO Number</td><td><asp:TextBox ID="txtPONumber" runat="server" /></td></tr>
            <tr><td>Name</td><td><asp:TextBox ID="txtWorkOrderName" runat="server" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtWorkOrderName" ErrorMessage="Name is required" /></td></tr>
            <tr><td>Terms</td><td><asp:TextBox ID="txtTerm" runat="server" /></td></tr>
            <tr><td>Additional Instructions</td><td><asp:TextBox ID="txtAdditionalInstruction" runat="server" /></td></tr>
            <tr><td>Description</td><td><asp:TextBox ID="txtDescription" runat="server" TextMode="MultiLine" Rows="3" /></td></tr>
            <tr><td>Response</td><td><asp:TextBox ID="txtResponse" runat="server" TextMode="MultiLine" Rows="3" /></td></tr>
        </table>
        <asp:Button ID="btnEditEstimate" runat="server" Text="Edit" OnClick="btnEditEstimate_Click" CausesValidation="false" />
        <asp:Button ID="btnSaveEstimate" runat="server" Text="Save" Visible="false" OnClick="btnSaveEstimate_Click" />
        <asp:Button ID="btnRemoveEstimate" runat="server" Text="Remove" Visible="false" OnClick="btnRemoveEstimate_Click" CausesValidation="false" />
        <asp:Button ID="btnCancel" runat="server" Text="Cancel" Visible="false" OnClick="btnCancel_Click" CausesValidation="false" />
        <asp:Button ID="btnReturn" runat="server" Text="Return" OnClick="btnReturn_Click" CausesValidation="false" />
        <ajaxToolkit:ConfirmButtonExtender ID="cbeSaveEstimateConfirm" runat="server" TargetControlID="btnSaveEstimate" ConfirmText="Save this estimate?" />
        <ajaxToolkit:ConfirmButtonExtender ID="cbeRemoveEstimateConfirm" runat="server" TargetControlID="btnRemoveEstimate" ConfirmText="Remove this estimate?" />
    </ContentTemplate>
</asp:UpdatePanel>
<uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
