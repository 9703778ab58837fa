<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.SYBEVAN.RSViewContacts" Title="Service Contacts" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/ContactListControl.ascx" TagName="ContactListControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <asp:Panel ID="pnlContactList" runat="server">
        <uc:ContactListControl ID="ucContactListControl" runat="server" />
    </asp:Panel>
</asp:Content>
