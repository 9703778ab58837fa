<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.SYBEVAN.RSViewInvoices" Title="Invoices" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/InvoiceListControl.ascx" TagName="InvoiceListControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <asp:Panel ID="pnlLocationInvoice" runat="server">
        <uc:InvoiceListControl ID="ucInvoiceListControl" runat="server" />
    </asp:Panel>
</asp:Content>
