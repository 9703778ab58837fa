<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.SYBEVAN.RSManageCall" Title="Service Call" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/CallDetailControl.ascx" TagName="CallDetailControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <asp:Panel ID="pnlCall" runat="server">
        <uc:CallDetailControl ID="ucCallDetailControl" runat="server" />
    </asp:Panel>
</asp:Content>
