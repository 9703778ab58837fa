<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.SYBEVAN.RSInvoicePayments" Title="Invoice Payments" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/RSLocationHeaderControl.ascx" TagName="LocationHeaderControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/PaymentListControl.ascx" TagName="PaymentListControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:LocationHeaderControl ID="ucLocationHeaderControl" runat="server" />
    <asp:UpdateProgress ID="UpdateProgress" runat="server"><ProgressTemplate>Loading...</ProgressTemplate></asp:UpdateProgress>
    <ajaxToolkit:TabContainer ID="tcInvoiceDetail" runat="server" ActiveTabIndex="1" AutoPostBack="true" OnActiveTabChanged="tcInvoiceDetail_OnActiveTabChanged">
        <ajaxToolkit:TabPanel ID="tpInvoiceDetail" runat="server" HeaderText="Invoice Detail">
            <ContentTemplate>
                <asp:Panel ID="pnlInvoiceDetail" runat="server" />
            </ContentTemplate>
        </ajaxToolkit:TabPanel>
        <ajaxToolkit:TabPanel ID="tpInvoicePayments" runat="server" HeaderText="Payments">
            <ContentTemplate>
                <uc:PaymentListControl ID="ucPaymentListControl" runat="server" />
            </ContentTemplate>
        </ajaxToolkit:TabPanel>
    </ajaxToolkit:TabContainer>
</asp:Content>
