<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.SYBEVAN.RSInvoiceDetail" Title="Invoice Detail" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/RSLocationHeaderControl.ascx" TagName="LocationHeaderControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/InvoiceControl.ascx" TagName="InvoiceControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:LocationHeaderControl ID="ucLocationHeaderControl" runat="server" />
    <asp:UpdateProgress ID="UpdateProgress" runat="server"><ProgressTemplate>Loading...</ProgressTemplate></asp:UpdateProgress>
    <ajaxToolkit:TabContainer ID="tcInvoiceDetail" runat="server" ActiveTabIndex="0" AutoPostBack="true" OnActiveTabChanged="tcInvoiceDetail_OnActiveTabChanged">
        <ajaxToolkit:TabPanel ID="tpInvoiceDetail" runat="server" HeaderText="Invoice Detail">
            <ContentTemplate>
                <uc:InvoiceControl ID="ucInvoiceControl" runat="server" />
            </ContentTemplate>
        </ajaxToolkit:TabPanel>
        <ajaxToolkit:TabPanel ID="tpInvoicePayments" runat="server" HeaderText="Payments">
            <ContentTemplate>
                <asp:Panel ID="pnlPaymentList" runat="server" />
            </ContentTemplate>
        </ajaxToolkit:TabPanel>
    </ajaxToolkit:TabContainer>
</asp:Content>
