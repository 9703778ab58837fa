<%@ Control Language="C#" Inherits="priraLio.Web.RS.SYBEVAN.Controls.CallDetailControl" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<table>
    <tr><td>Call #</td><td><asp:TextBox ID="txtCallId" runat="server" ReadOnly="true" /></td></tr>
    <tr><td>Call Type</td><td><asp:DropDownList ID="ddlCallType" runat="server" /></td></tr>
    <tr><td>Status</td><td><asp:DropDownList ID="ddlCallStatus" runat="server" /></td></tr>
    <tr><td>Date</td><td><asp:TextBox ID="txtDate" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredField_CallDate" runat="server" ControlToValidate="txtDate" ErrorMessage="Date is required" Display="Dynamic" />
        <ajaxToolkit:CalendarExtender ID="CalendarExtender_CallDate" runat="server" TargetControlID="txtDate" /></td></tr>
    <tr><td>Time</td><td><asp:TextBox ID="txtTime" runat="server" />
        <ajaxToolkit:MaskedEditExtender ID="MaskedEditExtender_CallTime" runat="server" TargetControlID="txtTime" Mask="99:99" MaskType="Time" AcceptAMPM="true" />
        <ajaxToolkit:MaskedEditValidator ID="MaskedEditValidator_CallTime" runat="server" InvalidValueMessage="Time is invalid" ControlToValidate="txtTime" ControlExtender="MaskedEditExtender_CallTime" Display="Dynamic" /></td></tr>
</table>
<asp:Panel ID="pnlSubject" runat="server">
    <asp:Label ID="lblSubject" runat="server" Text="Subject" />
    <asp:TextBox ID="txtSubject" runat="server" MaxLength="150" />
</asp:Panel>
Description<br />
<asp:TextBox ID="txtCallDescription" runat="server" TextMode="MultiLine" Rows="4" Columns="60" />
<asp:Panel ID="pnlResponse" runat="server">
    Response<br />
    <asp:TextBox ID="txtCallResponse" runat="server" TextMode="MultiLine" Rows="4" Columns="60" />
</asp:Panel>
<asp:Button ID="btnEditCall" runat="server" Text="Edit" Visible="false" OnClick="btnEditCall_Click" CausesValidation="false" />
<asp:Button ID="btnSaveCall" runat="server" Text="Save" OnClick="btnSaveCall_Click" />
<asp:Button ID="btnDeleteCall" runat="server" Text="Delete" Visible="false" OnClick="btnDeleteCall_Click" CausesValidation="false" />
<asp:Button ID="btnReturn" runat="server" Text="Return" OnClick="btnReturn_Click" CausesValidation="false" />
<ajaxToolkit:ConfirmButtonExtender ID="cbe" runat="server" TargetControlID="btnDeleteCall" ConfirmText="Delete this service call?" />
<uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
