<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.CRM.RSViewClientByAgent" Title="Clients" %>
<%@ Register Src="~/RS/CRM/Controls/ClientByAgentListControl.ascx" TagName="ClientByAgentListControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:ClientByAgentListControl ID="ucClientByAgentListControl" runat="server" />
</asp:Content>
