<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.SYBEVAN.RSContactDetail" Title="Contact Detail" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/ContactDetailControl.ascx" TagName="ContactDetailControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/ContactLocationListControl.ascx" TagName="ContactLocationListControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <asp:HiddenField ID="hfSelectedContactId" runat="server" />
    <asp:Panel ID="pnlContactDetailControl" runat="server">
        <uc:ContactDetailControl ID="ucContactDetailControl" runat="server" />
    </asp:Panel>
    <asp:Panel ID="pnlLocation" runat="server">
        <uc:ContactLocationListControl ID="ucContactLocationListControl" runat="server" />
    </asp:Panel>
</asp:Content>
