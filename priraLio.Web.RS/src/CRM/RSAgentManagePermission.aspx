<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.CRM.RSAgentManagePermission" Title="Manage Permission" %>
<%@ Register Src="~/RS/CRM/Controls/AgentListManagePermissionControl.ascx" TagName="AgentListManagePermissionControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <p><asp:Label ID="lblMessage" runat="server" /></p>
    <asp:Panel ID="pnlAgent" runat="server">
        <uc:AgentListManagePermissionControl ID="ucAgentListManagePermissionControl" runat="server" />
    </asp:Panel>
</asp:Content>
