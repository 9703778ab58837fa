<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.PRM.RSActivityHistory" Title="Property Detail" %>
<%@ Register Src="~/RS/PRM/Controls/PropertyHeaderControl.ascx" TagName="PropertyHeaderControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/PRM/Controls/RSMainInfoControl.ascx" TagName="ActivityHistoryControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdateProgress ID="UpdateProgress" runat="server"><ProgressTemplate>Loading...</ProgressTemplate></asp:UpdateProgress>
    <uc:PropertyHeaderControl ID="ucPropertyHeaderControl" runat="server" />
    <asp:HiddenField ID="hfPropertyID" runat="server" />
    <ajaxToolkit:TabContainer ID="tcPropertyDetail" runat="server" ActiveTabIndex="2" AutoPostBack="true" OnActiveTabChanged="tcPropertyDetail_OnActiveTabChanged">
        <ajaxToolkit:TabPanel ID="tpPropertyDetail" runat="server" HeaderText="Property Detail"><ContentTemplate></ContentTemplate></ajaxToolkit:TabPanel>
        <ajaxToolkit:TabPanel ID="tpRentalAgreement" runat="server" HeaderText="Lease"><ContentTemplate></ContentTemplate></ajaxToolkit:TabPanel>
        <ajaxToolkit:TabPanel ID="TabPanel1" runat="server" HeaderText="Activity History">
            <ContentTemplate><uc:ActivityHistoryControl ID="ucActivityHistoryControl" runat="server" /></ContentTemplate>
        </ajaxToolkit:TabPanel>
        <ajaxToolkit:TabPanel ID="TabPanel2" runat="server" HeaderText="Documents"><ContentTemplate></ContentTemplate></ajaxToolkit:TabPanel>
    </ajaxToolkit:TabContainer>
</asp:Content>
