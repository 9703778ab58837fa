<%@ Page Language="C#" Inherits="priraLio.Web.RS.SYBEVAN.PreviewAdHocInvoice" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Invoice</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:HiddenField ID="hfContactEmail" runat="server" />
        <p><asp:Label ID="lblMessage" runat="server" /></p>
        <asp:Repeater ID="repeatInvoiceList" runat="server" OnItemDataBound="repeatInvoiceList_ItemDataBound">
            <HeaderTemplate>
                <table>
                    <tr><td colspan="2"><asp:Label ID="lblCompanyName" runat="server" /><br /><asp:Literal ID="litCompanyFullAddress" runat="server" /></td>
                        <td colspan="2"><asp:Image ID="imgPaid" runat="server" AlternateText="PAID" Visible="false" /></td></tr>
                    <tr><td>Invoice #</td><td><asp:Label ID="lblInvoiceNum" runat="server" /></td><td>PO #</td><td><asp:Label ID="lblPONum" runat="server" /></td></tr>
                    <tr><td>Due Date</td><td><asp:Label ID="lblDueDate" runat="server" /></td><td>Terms</td><td><asp:Label ID="lblTerms" runat="server" /></td></tr>
                    <tr><td>Job Address</td><td><asp:Label ID="lblJobAddress" runat="server" /></td><td>Bill To</td><td><asp:Label ID="lblBillingContact" runat="server" /><br /><asp:Label ID="lblBillingAddress" runat="server" /></td></tr>
                    <tr><td>Instructions</td><td colspan="3"><asp:Label ID="lblAdditionalInstruction" runat="server" /></td></tr>
                    <tr><th>Quantity</th><th>Description</th><th>Rate</th><th>Amount</th></tr>
            </HeaderTemplate>
            <ItemTemplate>
                    <tr class="invoiceItem"><td><%# Eval("quantity") %></td><td><%# Eval("description") %></td><td><%# Eval("rate", "{0:0.00}") %></td><td><%# Eval("LaborCost", "{0:0.00}") %></td></tr>
            </ItemTemplate>
            <FooterTemplate>
                    <tr><td colspan="3">Sub Total</td><td><asp:Label ID="lblSubTotal" runat="server" /></td></tr>
                    <tr><td colspan="3">Tax</td><td><asp:Label ID="lblTaxAmount" runat="server" /></td></tr>
                    <tr><td colspan="3">Additional Fee</td><td><asp:Label ID="lblAdditionalFee" runat="server" /></td></tr>
                    <tr><td colspan="3">Discount</td><td><asp:Label ID="lblAdditionalDiscount" runat="server" /></td></tr>
                    <tr><td colspan="3">Balance Due</td><td><asp:Label ID="lblBalanceDue" runat="server" /></td></tr>
                </table>
            </FooterTemplate>
        </asp:Repeater>
        <div id="divButtons" runat="server">
            <asp:Button ID="btnPrint" runat="server" Text="Print" OnClick="btnPrint_Click" />
            <asp:Button ID="btnEmail" runat="server" Text="Email" OnClick="btnEmail_Click" />
        </div>
        <div id="divEmailFields" runat="server" visible="false">
            From <asp:TextBox ID="txtFrom" runat="server" /><br />
            To <asp:TextBox ID="txtTo" runat="server" /><br />
            CC <asp:TextBox ID="txtCC" runat="server" /><br />
            Subject <asp:TextBox ID="txtSubject" runat="server" /><br />
            <asp:Button ID="btnSend" runat="server" Text="Send" OnClick="btnSend_Click" />
        </div>
    </form>
</body>
</html>
