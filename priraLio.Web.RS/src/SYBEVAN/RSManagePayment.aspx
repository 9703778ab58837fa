<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.SYBEVAN.RSManagePayment" Title="Payment" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/RSPaymentControl.ascx" TagName="PaymentControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <asp:Panel ID="pnlTask" runat="server">
        <uc:PaymentControl ID="ucPaymentControl" runat="server" />
    </asp:Panel>
</asp:Content>
