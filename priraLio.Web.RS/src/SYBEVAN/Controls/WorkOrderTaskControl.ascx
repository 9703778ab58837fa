<%@ Control Language="C#" Inherits="priraLio.Web.RS.SYBEVAN.Controls.WorkOrderTaskControl" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/RSLocationHeaderControl.ascx" TagName="LocationHeaderControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<uc:LocationHeaderControl ID="ucLocationHeaderControl" runat="server" />
<table>
    <tr><td>Work Order Id</td><td><asp:TextBox ID="txtWorkOrderId" runat="server" ReadOnly="true" /></td></tr>
    <tr><td>Task Id</td><td><asp:TextBox ID="txtTaskId" runat="server" ReadOnly="true" /></td></tr>
    <tr><td>Task Status</td><td><asp:DropDownList ID="ddlTaskStatus" runat="server" /> <asp:RequiredFieldValidator ID="RequiredFieldValidator6" runat="server" ControlToValidate="ddlTaskStatus" InitialValue="0" ErrorMessage="Task Status is required" Display="Dynamic" /></td></tr>
    <tr><td>Start Date</td><td><asp:TextBox ID="txtStartDate" runat="server" /> <asp:RequiredFieldValidator ID="RequiredField_StartDate" runat="server" ControlToValidate="txtStartDate" ErrorMessage="Start Date is required" Display="Dynamic" /> <ajaxToolkit:CalendarExtender ID="CalendarExtender_StartDate" runat="server" TargetControlID="txtStartDate" /> <ajaxToolkit:CalendarExtender ID="CalendarExtender_txtStartDate" runat="server" TargetControlID="txtStartDate" /></td></tr>
    <tr><td>Start Time</td><td><asp:TextBox ID="txtStartTime" runat="server" /> <ajaxToolkit:MaskedEditExtender ID="MaskedEditExtender_StartTime" runat="server" TargetControlID="txtStartTime" Mask="99:99" MaskType="Time" AcceptAMPM="true" /> <ajaxToolkit:MaskedEditValidator ID="MaskedEditValidator_StartTime" runat="server" InvalidValueMessage="Time is invalid" ControlToValidate="txtStartTime" ControlExtender="MaskedEditExtender_StartTime" Display="Dynamic" /></td></tr>
    <tr><td>End Date</td><td><asp:TextBox ID="txtEndDate" runat="server" /> <ajaxToolkit:CalendarExtender ID="CalendarExtender_EndDate" runat="server" TargetControlID="txtEndDate" /> <ajaxToolkit:CalendarExtender ID="CalendarExtender_txtEndDate" runat="server" TargetControlID="txtEndDate" /></td></tr>
    <tr><td>End Time</td><td><asp:TextBox ID="txtEndTime" runat="server" /> <ajaxToolkit:MaskedEditExtender ID="MaskedEditExtender_EndTime" runat="server" TargetControlID="txtEndTime" Mask="99:99" MaskType="Time" AcceptAMPM="true" /> <ajaxToolkit:MaskedEditValidator ID="MaskedEditValidator_EndTime" runat="server" InvalidValueMessage="Time is invalid" ControlToValidate="txtEndTime" ControlExtender="MaskedEditExtender_EndTime" Display="Dynamic" /></td></tr>
    <tr><td>Labor Cost</td><td><asp:TextBox ID="txtLaborCost" runat="server" /></td></tr>
    <tr><td>Discount Percent</td><td><asp:TextBox ID="txtDiscountPercent" runat="server" /></td></tr>
    <tr><td>Discount Amount</td><td><asp:TextBox ID="txtDiscountAmount" runat="server" /></td></tr>
    <tr><td>Assign To</td><td><asp:TextBox ID="txtAssignTo" runat="server" /></td></tr>
    <tr><td>Assign To</td><td><asp:CheckBoxList ID="chkAssignTo" runat="server" /></td></tr>
    <tr><td>Task Name</td><td><asp:TextBox ID="txtTaskName" runat="server" /> <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtTaskName" ErrorMessage="Task Name is required" Display="Dynamic" /></td></tr>
    <tr><td>Description</td><td><asp:TextBox ID="txtDescription" runat="server" TextMode="MultiLine" Rows="3" /></td></tr>
    <tr><td>Response</td><td><asp:TextBox ID="txtResponse" runat="server" TextMode="MultiLine" Rows="3" /></td></tr>
</table>
<asp:Button ID="btnEditTask" runat="server" Text="Edit" OnClick="btnEditTask_Click" CausesValidation="false" />
<asp:Button ID="btnSaveTask" runat="server" Text="Save" OnClick="btnSaveTask_Click" />
<asp:Button ID="btnDeleteTask" runat="server" Text="Delete" OnClick="btnDeleteTask_Click" CausesValidation="false" />
<asp:Button ID="btnReturn" runat="server" Text="Return" OnClick="btnReturn_Click" CausesValidation="false" />
<ajaxToolkit:ConfirmButtonExtender ID="cbeSaveConfirm" runat="server" TargetControlID="btnSaveTask" ConfirmText="Are you sure?" />
<ajaxToolkit:ConfirmButtonExtender ID="cbeRemoveConfirm" runat="server" TargetControlID="btnDeleteTask" ConfirmText="Are you sure?" />
<uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
