<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.CRM.RSMyClients" Title="Clients" %>
<%@ Register Src="~/RS/CRM/Controls/AgentHeaderControl.ascx" TagName="AgentHeaderControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/CRM/Controls/MyClientListControl.ascx" TagName="MyClientListControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:AgentHeaderControl ID="ucAgentHeaderControl" runat="server" />
    <asp:UpdateProgress ID="UpdateProgress" runat="server"><ProgressTemplate>Working...</ProgressTemplate></asp:UpdateProgress>
    <ajaxToolkit:TabContainer ID="tcMyHome" runat="server" ActiveTabIndex="1" AutoPostBack="true" OnActiveTabChanged="tcMyHome_OnActiveTabChanged">
        <ajaxToolkit:TabPanel ID="tpMyAgent" runat="server" HeaderText="My Agents">
            <ContentTemplate />
        </ajaxToolkit:TabPanel>
        <ajaxToolkit:TabPanel ID="tpMyClient" runat="server" HeaderText="My Clients">
            <ContentTemplate>
                <uc:MyClientListControl ID="ucMyClientListControl" runat="server" />
            </ContentTemplate>
        </ajaxToolkit:TabPanel>
    </ajaxToolkit:TabContainer>
</asp:Content>
