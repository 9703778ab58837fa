<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.SYBEVAN.RSManageProduct" Title="Inventory Item" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/ProductControl.ascx" TagName="ProductControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <asp:Panel ID="pnlProduct" runat="server">
        <uc:ProductControl ID="ucProductControl" runat="server" />
    </asp:Panel>
</asp:Content>
