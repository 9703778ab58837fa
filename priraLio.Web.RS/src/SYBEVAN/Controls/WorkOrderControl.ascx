<%@ Control Language="C#" Inherits="priraLio.Web.RS.SYBEVAN.Controls.WorkOrderControl" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<asp:UpdatePanel ID="upnlWorkOrderControl" runat="server">
    <ContentTemplate>
        <asp:HiddenField ID="hfProjectId" runat="server" />
        <asp:HiddenField ID="hfInvoiceId" runat="server" />
        <asp:HiddenField ID="hfLocationId" runat="server" />
        <asp:Button ID="btnRollbackWorkOrderIntoEstimate" runat="server" Text="Roll Back Into Estimate" Enabled="false" OnClick="btnRollbackWorkOrderIntoEstimate_Click" CausesValidation="false" />
        <asp:Button ID="btnGenerateInvoice" runat="server" Text="Generate Invoice" Enabled="false" OnClick="btnGenerateInvoice_Click" CausesValidation="false" />
        <table>
            <tr><td>Project Id</td><td><asp:DropDownList ID="ddlProjectId" runat="server" /></td></tr>
            <tr><td>Ticket No</td><td><asp:TextBox ID="txtTicketNo" runat="server" /></td></tr>
            <tr><td>Invoice No</td><td><asp:TextBox ID="txtInvoiceNo" runat="server" /></td></tr>
            <tr><td>Work Order Id</td><td><asp:TextBox ID="txtWorkOrderId" runat="server" ReadOnly="true" /></td></tr>
            <tr><td>Work Order Status</td><td><asp:DropDownList ID="ddlWorkOrderStatus" runat="server" /></td></tr>
            <tr><td>Billing Contact Id</td><td><asp:DropDownList ID="ddlBillingContactId" runat="server" /></td></tr>
            <tr><td>Work Order Type</td><td><asp:DropDownList ID="ddlWorkOrderType" runat="server" /></td></tr>
            <tr><td>Schedule Type</td><td><asp:DropDownList ID="ddlScheduleType" runat="server" /></td></tr>
            <tr><td>Assign To</td><td><asp:CheckBoxList ID="chkAssignTo" runat="server" /></td></tr>
            <tr><td>Labor Cost</td><td><asp:TextBox ID="txtLaborCost" runat="server" /></td></tr>
            <tr><td>Discount Percent</td><td><asp:TextBox ID="txtDiscountPercent" runat="server" /></td></tr>
            <tr><td>Discount Amount</td><td><asp:TextBox ID="txtDiscountAmount" runat="server" /></td></tr>
            <tr><td>Deposit Amount</td><td><asp:TextBox ID="txtDepositAmount" runat="server" /></td></tr>
            <tr><td>Start Date</td><td><asp:TextBox ID="txtStartDate" runat="server" /></td></tr>
            <tr><td>Start Time</td><td><asp:TextBox ID="txtStartTime" runat="server" /></td></tr>
            <ajaxToolkit:MaskedEditExtender ID="MaskedEditExtender_StartTime" runat="server" TargetControlID="txtStartTime" Mask="99:99" MaskType="Time" AcceptAMPM="true" />
            <ajaxToolkit:MaskedEditValidator ID="MaskedEditValidator_StartTime" runat="server" InvalidValueMessage="Time is invalid" ControlToValidate="txtStartTime" ControlExtender="MaskedEditExtender_StartTime" Display="Dynamic" />
            <asp:RequiredFieldValidator ID="RequiredField_StartDate" runat="server" ControlToValidate="txtStartDate" ErrorMessage="Start Date is required" Display="Dynamic" />
            <ajaxToolkit:CalendarExtender ID="CalendarExtender_StartDate" runat="server" TargetControlID="txtStartDate" />
            <tr><td>End Date</td><td><asp:TextBox ID="txtEndDate" runat="server" /></td></tr>
            <tr><td>End Time</td><td><asp:TextBox ID="txtEndTime" runat="server" /></td></tr>
            <ajaxToolkit:MaskedEditExtender ID="MaskedEditExtender_EndTime" runat="server" TargetControlID="txtEndTime" Mask="99:99" MaskType="Time" AcceptAMPM="true" />
            <ajaxToolkit:MaskedEditValidator ID="MaskedEditValidator_EndTime" runat="server" InvalidValueMessage="Time is invalid" ControlToValidate="txtEndTime" ControlExtender="MaskedEditExtender_EndTime" Display="Dynamic" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtEndDate" ErrorMessage="End Date is required" Display="Dynamic" />
            <ajaxToolkit:CalendarExtender ID="CalendarExtender_EndDate" runat="server" TargetControlID="txtEndDate" />
            <tr><td>PONumber</td><td><asp:TextBox ID="txtPONumber" runat="server" /></td></tr>
            <tr><td>Work Order Name</td><td><asp:TextBox ID="txtWorkOrderName" runat="server" /></td></tr>
            <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtWorkOrderName" ErrorMessage="Work Order Name is required" Display="Dynamic" />
            <tr><td>Term</td><td><asp:TextBox ID="txtTerm" runat="server" /></td></tr>
            <tr><td>Additional Instruction</td><td><asp:TextBox ID="txtAdditionalInstruction" runat="server" /></td></tr>
            <tr><td>Description</td><td><asp:TextBox ID="txtDescription" runat="server" TextMode="MultiLine" Rows="3" /></td></tr>
            <tr><td>Response</td><td><asp:TextBox ID="txtResponse" runat="server" TextMode="MultiLine" Rows="3" /></td></tr>
        </table>
        <asp:Button ID="btnEditWorkOrder" runat="server" Text="Edit" OnClick="btnEditWorkOrder_Click" CausesValidation="false" />
        <asp:Button ID="btnSaveWorkOrder" runat="server" Text="Save" Visible="false" OnClick="btnSaveWorkOrder_Click" />
        <asp:Button ID="btnRemoveWorkOrder" runat="server" Text="Remove" Visible="false" OnClick="btnRemoveWorkOrder_Click" CausesValidation="false" />
        <asp:Button ID="btnReturn" runat="server" Text="Return" OnClick="btnReturn_Click" CausesValidation="false" />
        <ajaxToolkit:ConfirmButtonExtender ID="cbeSaveWorkOrderConfirm" runat="server" TargetControlID="btnSaveWorkOrder" ConfirmText="Are you sure?" />
        <ajaxToolkit:ConfirmButtonExtender ID="cbeRemoveWorkOrderConfirm" runat="server" TargetControlID="btnRemoveWorkOrder" ConfirmText="Are you sure?" />
        <ajaxToolkit:ConfirmButtonExtender ID="cbeRollbackWorkOrderIntoEstimate" runat="server" TargetControlID="btnRollbackWorkOrderIntoEstimate" ConfirmText="Are you sure?" />
    </ContentTemplate>
</asp:UpdatePanel>
<uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
