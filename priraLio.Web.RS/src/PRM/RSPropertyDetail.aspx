<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.PRM.RSPropertyDetail" Title="Property Detail" %>
<%@ Register Src="~/RS/PRM/Controls/PropertyHeaderControl.ascx" TagName="PropertyHeaderControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/PRM/Controls/PropertyDetailControl.ascx" TagName="PropertyDetailControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdateProgress ID="UpdateProgress" runat="server"><ProgressTemplate>Loading...</ProgressTemplate></asp:UpdateProgress>
    <uc:PropertyHeaderControl ID="ucPropertyHeaderControl" runat="server" />
    <asp:HiddenField ID="hfPropertyID" runat="server" />
    <ajaxToolkit:TabContainer ID="tcPropertyDetail" runat="server" ActiveTabIndex="0" AutoPostBack="true" OnActiveTabChanged="tcPropertyDetail_OnActiveTabChanged">
        <ajaxToolkit:TabPanel ID="tpPropertyDetail" runat="server" HeaderText="Property Detail">
            <ContentTemplate><uc:PropertyDetailControl ID="ucPropertyDetailControl" runat="server" /></ContentTemplate>
        </ajaxToolkit:TabPanel>
        <ajaxToolkit:TabPanel ID="tpRentalAgreement" runat="server" HeaderText="Lease"><ContentTemplate></ContentTemplate></ajaxToolkit:TabPanel>
        <ajaxToolkit:TabPanel ID="TabPanel2" runat="server" HeaderText="Activity History"><ContentTemplate></ContentTemplate></ajaxToolkit:TabPanel>
        <ajaxToolkit:TabPanel ID="TabPanel1" runat="server" HeaderText="Documents"><ContentTemplate></ContentTemplate></ajaxToolkit:TabPanel>
    </ajaxToolkit:TabContainer>
</asp:Content>
