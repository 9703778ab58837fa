<%@ Control Language="C#" Inherits="priraLio.Web.RS.SYBEVAN.Controls.InvoiceControl" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<asp:UpdatePanel ID="upnlInvoiceControl" runat="server">
    <ContentTemplate>
        <asp:HiddenField ID="hfLocationId" runat="server" />
        <asp:Button ID="btnViewInvoiceReport" runat="server" Text="View Invoice Report" OnClick="btnViewInvoiceReport_Click" CausesValidation="false" />
        <asp:Image ID="imgPaid" runat="server" AlternateText="PAID" Visible="false" />
        <table>
            <tr><td>Ticket No</td><td><asp:TextBox ID="txtTicketNo" runat="server" /></td></tr>
            <tr><td>Invoice No</td><td><asp:TextBox ID="txtInvoiceNo" runat="server" /></td></tr>
            <tr><td>Work Order Id</td><td><asp:TextBox ID="txtWorkOrderId" runat="server" ReadOnly="true" /></td></tr>
            <tr><td>Invoice Id</td><td><asp:TextBox ID="txtInvoiceId" runat="server" ReadOnly="true" /></td></tr>
            <tr><td>Billing Contact Id</td><td><asp:TextBox ID="txtBillingContactId" runat="server" ReadOnly="true" /></td></tr>
            <tr><td>Invoice Status</td><td><asp:DropDownList ID="ddlInvoiceStatus" runat="server" /></td></tr>
            <tr><td>Total Material Cost</td><td><asp:TextBox ID="txtTotalMaterialCost" runat="server" ReadOnly="true" /></td></tr>
            <tr><td>Total Labor Cost</td><td><asp:TextBox ID="txtTotalLaborCost" runat="server" ReadOnly="true" /></td></tr>
            <tr><td>Total Cost</td><td><asp:TextBox ID="txtTotalCost" runat="server" ReadOnly="true" /></td></tr>
            <tr><td>Tax Percent</td><td><asp:TextBox ID="txtTaxPercent" runat="server" /></td></tr>
            <tr><td>Additional Fee</td><td><asp:TextBox ID="txtAdditionalFeeAmount" runat="server" /></td></tr>
            <tr><td>Additional Discount</td><td><asp:TextBox ID="txtAdditionalDiscountAmount" runat="server" /></td></tr>
            <tr><td>Deposit Amount</td><td><asp:TextBox ID="txtDepositAmount" runat="server" ReadOnly="true" /></td></tr>
            <tr><td>Balance Due</td><td><asp:TextBox ID="txtBalanceDue" runat="server" ReadOnly="true" /></td></tr>
            <tr><td>Create Date</td><td><asp:TextBox ID="txtCreateDate" runat="server" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txtCreateDate" ErrorMessage="Create Date is required" Display="Dynamic" />
                <ajaxToolkit:CalendarExtender ID="CalendarExtender_CreateDate" runat="server" TargetControlID="txtCreateDate" /></td></tr>
            <tr><td>Due Date</td><td><asp:TextBox ID="txtDueDate" runat="server" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtDueDate" ErrorMessage="Due Date is required" Display="Dynamic" />
                <ajaxToolkit:CalendarExtender ID="CalendarExtender_DueDate" runat="server" TargetControlID="txtDueDate" /></td></tr>
            <tr><td>Sent Date</td><td><asp:TextBox ID="txtSentDate" runat="server" />
                <ajaxToolkit:CalendarExtender ID="CalendarExtender_SentDate" runat="server" TargetControlID="txtSentDate" /></td></tr>
            <tr><td>Comment</td><td><asp:TextBox ID="txtComment" runat="server" TextMode="MultiLine" Rows="3" /></td></tr>
        </table>
        <asp:Button ID="btnEditInvoice" runat="server" Text="Edit" Visible="false" OnClick="btnEditInvoice_Click" CausesValidation="false" />
        <asp:Button ID="btnSaveInvoice" runat="server" Text="Save" Visible="false" OnClick="btnSaveInvoice_Click" />
        <asp:Button ID="btnRemoveInvoice" runat="server" Text="Remove" Visible="false" OnClick="btnRemoveInvoice_Click" CausesValidation="false" />
        <asp:Button ID="btnReturn" runat="server" Text="Return" OnClick="btnReturn_Click" CausesValidation="false" />
        <ajaxToolkit:ConfirmButtonExtender ID="cbeSaveInvoiceConfirm" runat="server" TargetControlID="btnSaveInvoice" ConfirmText="Are you sure?" />
        <ajaxToolkit:ConfirmButtonExtender ID="cbeRemoveInvoiceConfirm" runat="server" TargetControlID="btnRemoveInvoice" ConfirmText="Are you sure?" />
    </ContentTemplate>
</asp:UpdatePanel>
<uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
