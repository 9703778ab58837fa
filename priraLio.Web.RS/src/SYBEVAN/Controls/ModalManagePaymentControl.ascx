<%@ Control Language="C#" Inherits="priraLio.Web.RS.SYBEVAN.Controls.ModalManagePaymentControl" %>
<asp:LinkButton ID="lnkButtonFake" runat="server" />
<asp:Panel ID="pnlModalPayment" runat="server" CssClass="modalPopup">
    <asp:UpdatePanel ID="UpdatePanelPayment" runat="server">
        <ContentTemplate>
            <p><asp:Label ID="lblMessage" runat="server" /></p>
            <table>
                <tr><td>Invoice Id</td><td><asp:TextBox ID="txtInvoiceId" runat="server" ReadOnly="true" /></td></tr>
                <tr><td>Payment Id</td><td><asp:TextBox ID="txtPaymentId" runat="server" ReadOnly="true" /></td></tr>
                <tr><td>Payment Type</td><td><asp:DropDownList ID="ddlPaymentType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPaymentType_OnSelectedIndexChanged" /></td></tr>
                <tr><td>Payment Amount</td><td><asp:TextBox ID="txtPaymentAmount" runat="server" /></td></tr>
                <tr><td>Payment Date</td><td><asp:TextBox ID="txtPaymentDT" runat="server" />
                    <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txtPaymentDT" ErrorMessage="Payment Date is required" Display="Dynamic" ValidationGroup="Payment" />
                    <ajaxToolkit:CalendarExtender ID="CalendarExtender_PaymentDate" runat="server" TargetControlID="txtPaymentDT" /></td></tr>
                <tr><td>Name on Card</td><td><asp:TextBox ID="txtCCName" runat="server" /></td></tr>
                <tr><td>Card Number</td><td><asp:TextBox ID="txtCCNumber" runat="server" /></td></tr>
                <tr><td>Expiry Date</td><td><asp:TextBox ID="txtCCExpireDT" runat="server" />
                    <asp:RequiredFieldValidator ID="RequiredFieldValidator_txtCCExpireDT" runat="server" ControlToValidate="txtCCExpireDT" ErrorMessage="Expiry Date is required" Display="Dynamic" ValidationGroup="Payment" />
                    <ajaxToolkit:CalendarExtender ID="CalendarExtender_CCExpireDate" runat="server" TargetControlID="txtCCExpireDT" /></td></tr>
                <tr><td>CVV</td><td><asp:TextBox ID="txtCVV" runat="server" /></td></tr>
                <tr><td>Note</td><td><asp:TextBox ID="txtPaymentNote" runat="server" TextMode="MultiLine" Rows="3" /></td></tr>
            </table>
            <asp:HiddenField ID="hfRedirectURL" runat="server" />
            <asp:Button ID="btnEditPayment" runat="server" Text="Edit" OnClick="btnEditPayment_Click" CausesValidation="false" />
            <asp:Button ID="btnSavePayment" runat="server" Text="Save" OnClick="btnSavePayment_Click" ValidationGroup="Payment" />
            <asp:Button ID="btnDeletePayment" runat="server" Text="Delete" OnClick="btnDeletePayment_Click" CausesValidation="false" />
            <asp:Button ID="btnReturn" runat="server" Text="Return" OnClick="btnReturn_Click" CausesValidation="false" />
            <asp:Button ID="btnModalHidden" runat="server" Style="display:none" />
            <ajaxToolkit:ConfirmButtonExtender ID="cbeDeletePayment" runat="server" TargetControlID="btnDeletePayment" ConfirmText="Are you sure?" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Panel>
<ajaxToolkit:ModalPopupExtender ID="mpeModalPayment" runat="server" TargetControlID="lnkButtonFake"
    PopupControlID="pnlModalPayment" BackgroundCssClass="modalBackground" />
