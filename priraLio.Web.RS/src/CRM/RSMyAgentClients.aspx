<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.CRM.RSMyAgentClients" Title="Clients" %>
<%@ Register Src="~/RS/CRM/Controls/AgentHeaderControl.ascx" TagName="AgentHeaderControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/CRM/Controls/MyAgentClientListControl.ascx" TagName="MyAgentClientListControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:AgentHeaderControl ID="ucAgentHeaderControl" runat="server" />
    <uc:MyAgentClientListControl ID="ucMyAgentClientListControl" runat="server" />
</asp:Content>
