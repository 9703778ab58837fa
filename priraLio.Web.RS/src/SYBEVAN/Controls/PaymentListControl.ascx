<%@ Control Language="C#" Inherits="priraLio.Web.RS.SYBEVAN.Controls.PaymentListControl" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/ModalManagePaymentControl.ascx" TagName="ModalManagePaymentControl" TagPrefix="uc" %>
<asp:UpdatePanel ID="upnlPaymentListControl" runat="server">
    <ContentTemplate>
        <asp:HiddenField ID="hfInvoiceId" runat="server" />
        <asp:HiddenField ID="hfLocationId" runat="server" />
        <asp:Button ID="btnAddPayment" runat="server" Text="Add Payment" OnClick="btnAddPayment_Click" CausesValidation="false" />
        <asp:GridView ID="gvPayment" runat="server" AutoGenerateColumns="false" DataKeyNames="PaymentId" EmptyDataText="No payments"
            OnSelectedIndexChanged="gvPayment_SelectedIndexChanged">
            <Columns>
                <asp:ButtonField CommandName="Select" DataTextField="PaymentId" HeaderText="Payment #" />
                <asp:BoundField DataField="PaymentDT" HeaderText="Date" DataFormatString="{0:d}" />
                <asp:BoundField DataField="PaymentType" HeaderText="Type" />
                <asp:BoundField DataField="PaymentAmount" HeaderText="Amount" DataFormatString="{0:C}" />
            </Columns>
        </asp:GridView>
    </ContentTemplate>
</asp:UpdatePanel>
<uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
<uc:ModalManagePaymentControl ID="ucModalManagePaymentControl" runat="server" />
