<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.SYBEVAN.RSAdHocInvoice" Title="Create Invoice" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <p><asp:Label ID="lblCompanyName" runat="server" /><br /><asp:Literal ID="litCompanyFullAddress" runat="server" /></p>
    <table>
        <tr><td>Job Address</td><td>
            <asp:DropDownList ID="ddlJobAddress" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlJobAddress_OnSelectedIndexChanged" />
            <asp:RequiredFieldValidator ID="RequiredField_ddlJobAddress" runat="server" ControlToValidate="ddlJobAddress" InitialValue="0" ErrorMessage="Job Address is required" Display="Dynamic" />
            <asp:TextBox ID="txtJobAddress" runat="server" ReadOnly="true" Width="300" />
            <asp:RequiredFieldValidator ID="RequiredField_txtJobAddress" runat="server" ControlToValidate="txtJobAddress" ErrorMessage="Job Address is required" Display="Dynamic" /></td></tr>
        <tr><td>Billing Contact</td><td><asp:DropDownList ID="ddlBillingContact" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlBillingContact_OnSelectedIndexChanged" /></td></tr>
        <tr><td>Billing Address</td><td><asp:TextBox ID="txtBillingAddress" runat="server" Width="300" />
            <asp:RequiredFieldValidator ID="RequiredField_txtBillingAddress" runat="server" ControlToValidate="txtBillingAddress" ErrorMessage="Billing Address is required" Display="Dynamic" /></td></tr>
        <tr><td>Additional Instruction</td><td><asp:TextBox ID="txtAdditionalInstruction" runat="server" /></td></tr>
        <tr><td>Terms</td><td><asp:TextBox ID="txtTerms" runat="server" /></td></tr>
        <tr><td>Due Date</td><td><asp:TextBox ID="txtDueDate" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredField_txtDueDate" runat="server" ControlToValidate="txtDueDate" ErrorMessage="Due Date is required" Display="Dynamic" />
            <ajaxToolkit:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="txtDueDate" />
            <ajaxToolkit:CalendarExtender ID="CalendarExtender_DueDate" runat="server" TargetControlID="txtDueDate" /></td></tr>
        <tr><td>Invoice #</td><td><asp:TextBox ID="txtInvoiceNum" runat="server" MaxLength="10" />
            <asp:RequiredFieldValidator ID="RequiredField_txtInvoiceNum" runat="server" ControlToValidate="txtInvoiceNum" ErrorMessage="Invoice # is required" Display="Dynamic" /></td></tr>
        <tr><td>PO #</td><td><asp:TextBox ID="txtPONum" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredField_txtPONum" runat="server" ControlToValidate="txtPONum" ErrorMessage="PO # is required" Display="Dynamic" /></td></tr>
        <tr><td>Tax %</td><td><asp:TextBox ID="txtTax" runat="server" /></td></tr>
    </table>
    <p>
        <asp:DropDownList ID="ddlItemType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlItemType_OnSelectedIndexChanged">
            <asp:ListItem Text="< Item Type >" Value="" />
            <asp:ListItem Text="WorkOrder" Value="WorkOrder" />
            <asp:ListItem Text="Task" Value="Task" />
            <asp:ListItem Text="Part" Value="Part" />
        </asp:DropDownList>
        Item <asp:TextBox ID="txtItemName" runat="server" />
        Amount <asp:TextBox ID="txtAmount" runat="server" />
        <asp:Button ID="btnAddInvoiceItem" runat="server" Text="Add Item" OnClick="btnAddInvoiceItem_Click" CausesValidation="false" />
        <asp:Button ID="btnResetInvoiceItem" runat="server" Text="Reset Items" OnClick="btnResetInvoiceItem_OnClick" CausesValidation="false" />
    </p>
    <asp:GridView ID="gvInvoiceItems" runat="server" AutoGenerateColumns="false" EmptyDataText="No invoice items">
        <Columns>
            <asp:BoundField DataField="ItemType" HeaderText="Type" />
            <asp:BoundField DataField="ItemName" HeaderText="Item" />
            <asp:BoundField DataField="Quantity" HeaderText="Quantity" />
            <asp:BoundField DataField="UnitPrice" HeaderText="Unit Price" DataFormatString="{0:C}" />
            <asp:BoundField DataField="Amount" HeaderText="Amount" DataFormatString="{0:C}" />
            <asp:TemplateField>
                <ItemTemplate><asp:LinkButton ID="lnkRemove" runat="server" Text="Remove" CommandName="Remove" CommandArgument='<%# Eval("ItemName") %>' OnCommand="gvInvoiceItems_Remove" CausesValidation="false" /></ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <asp:Button ID="btnCreateInvoice" runat="server" Text="Create Invoice" OnClick="btnCreateInvoice_OnClick" />
    <uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
</asp:Content>
