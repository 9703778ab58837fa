<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.PRM.RSLeaseInfo" Title="Property Detail" %>
<%@ Register Src="~/RS/PRM/Controls/PropertyHeaderControl.ascx" TagName="PropertyHeaderControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/PRM/Controls/PropertyLeaseControl.ascx" TagName="PropertyLeaseControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:PropertyHeaderControl ID="ucPropertyHeaderControl" runat="server" />
    <asp:HiddenField ID="hfPropertyID" runat="server" />
    <ajaxToolkit:TabContainer ID="tcPropertyDetail" runat="server" ActiveTabIndex="1" AutoPostBack="true" OnActiveTabChanged="tcPropertyDetail_OnActiveTabChanged">
        <ajaxToolkit:TabPanel runat="server" HeaderText="Property Detail"><ContentTemplate></ContentTemplate></ajaxToolkit:TabPanel>
        <ajaxToolkit:TabPanel runat="server" HeaderText="Lease">
            <ContentTemplate><uc:PropertyLeaseControl ID="ucPropertyLeaseControl" runat="server" /></ContentTemplate>
        </ajaxToolkit:TabPanel>
        <ajaxToolkit:TabPanel runat="server" HeaderText="Activity History"><ContentTemplate></ContentTemplate></ajaxToolkit:TabPanel>
        <ajaxToolkit:TabPanel runat="server" HeaderText="Documents"><ContentTemplate></ContentTemplate></ajaxToolkit:TabPanel>
    </ajaxToolkit:TabContainer>
</asp:Content>
