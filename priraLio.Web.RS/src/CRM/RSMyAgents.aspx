<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.CRM.RSMyAgents" Title="Agents" %>
<%@ Register Src="~/RS/CRM/Controls/AgentHeaderControl.ascx" TagName="AgentHeaderControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/CRM/Controls/MyAgentListControl.ascx" TagName="MyAgentListControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:AgentHeaderControl ID="ucAgentHeaderControl" runat="server" />
    <asp:UpdateProgress ID="UpdateProgress" runat="server"><ProgressTemplate>Working...</ProgressTemplate></asp:UpdateProgress>
    <ajaxToolkit:TabContainer ID="tcMyHome" runat="server" ActiveTabIndex="0" AutoPostBack="true" OnActiveTabChanged="tcMyHome_OnActiveTabChanged">
        <ajaxToolkit:TabPanel ID="tpMyAgent" runat="server" HeaderText="My Agents">
            <ContentTemplate>
                <uc:MyAgentListControl ID="ucMyAgentListControl" runat="server" />
            </ContentTemplate>
        </ajaxToolkit:TabPanel>
        <ajaxToolkit:TabPanel ID="tpMyClient" runat="server" HeaderText="My Clients">
            <ContentTemplate />
        </ajaxToolkit:TabPanel>
    </ajaxToolkit:TabContainer>
</asp:Content>
