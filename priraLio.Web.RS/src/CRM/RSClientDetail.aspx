<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.CRM.RSClientDetail" Title="Client Detail" %>
<%@ Register Src="~/RS/CRM/Controls/ClientDetailControl.ascx" TagName="ClientDetailControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <asp:HiddenField ID="hfSelectedClientId" runat="server" />
    <asp:Panel ID="pnlClientDetailControl" runat="server">
        <uc:ClientDetailControl ID="ucClientDetailControl" runat="server" />
    </asp:Panel>
</asp:Content>
