<%@ Control Language="C#" Inherits="priraLio.Web.RS.SYBEVAN.Controls.InvoiceListControl" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<asp:UpdatePanel ID="upnlLocationInvoiceList" runat="server">
    <ContentTemplate>
        <asp:Label ID="lblInvoiceHistory" runat="server" Text="Invoices" />
        <asp:GridView ID="gvInvoiceList" runat="server" AutoGenerateColumns="false" DataKeyNames="InvoiceId" AllowPaging="true" PageSize="20"
            AllowSorting="true" OnPageIndexChanging="gvInvoiceList_PageIndexChanging" OnSorting="gvInvoiceList_Sorting" EmptyDataText="No invoices">
            <Columns>
                <asp:TemplateField HeaderText="Invoice #" SortExpression="InvoiceId">
                    <ItemTemplate><asp:LinkButton ID="lnkSelect" runat="server" Text='<%# Eval("InvoiceId") %>' CommandName="SelectInvoice" CommandArgument='<%# Eval("InvoiceId") %>' OnCommand="gvInvoiceList_Select" /></ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField DataField="WorkOrderId" HeaderText="Work Order #" SortExpression="WorkOrderId" />
                <asp:BoundField DataField="CreateDT" HeaderText="Created" SortExpression="CreateDT" />
                <asp:BoundField DataField="DueDT" HeaderText="Due" SortExpression="DueDT" />
                <asp:BoundField DataField="WorkOrderTotalCost_CF" HeaderText="Total" DataFormatString="{0:C}" />
                <asp:BoundField DataField="BalanceDue_CF" HeaderText="Balance Due" DataFormatString="{0:C}" />
                <asp:BoundField DataField="Status" HeaderText="Status" SortExpression="Status" />
                <asp:TemplateField>
                    <ItemTemplate>
                        <asp:LinkButton ID="lnkViewInvoiceReport" runat="server" Text="Report" CommandName="Report" CommandArgument='<%# Eval("InvoiceId") %>' OnCommand="lnkViewInvoiceReport_Click" />
                        <asp:LinkButton ID="lnkDeleteInvoice" runat="server" Text="Delete" CommandName="Remove" CommandArgument='<%# Eval("InvoiceId") %>' OnCommand="lnkDeleteInvoice_Click" />
                    </ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
    </ContentTemplate>
</asp:UpdatePanel>
<uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
