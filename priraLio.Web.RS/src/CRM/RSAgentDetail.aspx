<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.CRM.RSAgentDetail" Title="Agent" %>
<%@ Register Src="~/RS/CRM/Controls/AgentControl.ascx" TagName="AgentControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <p><asp:Label ID="lblMessage" runat="server" /></p>
    <asp:Panel ID="pnlAgent" runat="server">
        <uc:AgentControl ID="ucAgentControl" runat="server" />
    </asp:Panel>
    <uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
</asp:Content>
