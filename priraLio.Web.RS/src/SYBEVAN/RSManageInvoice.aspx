<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.SYBEVAN.RSManageInvoice" Title="Invoice" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/InvoiceControl.ascx" TagName="InvoiceControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <asp:Panel ID="pnlTask" runat="server">
        <uc:InvoiceControl ID="ucInvoiceControl" runat="server" />
        <asp:Button ID="btnAddTask" runat="server" Text="Add Task" OnClick="btnAddTask_Click" CausesValidation="false" Visible="false" />
    </asp:Panel>
</asp:Content>
