<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.SYBEVAN.RSEstimateParts" Title="Estimate Parts" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/RSLocationHeaderControl.ascx" TagName="LocationHeaderControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/EstimatePartListControl.ascx" TagName="EstimatePartListControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:LocationHeaderControl ID="ucLocationHeaderControl" runat="server" />
    <asp:UpdateProgress ID="UpdateProgress" runat="server"><ProgressTemplate>Loading...</ProgressTemplate></asp:UpdateProgress>
    <ajaxToolkit:TabContainer ID="tcEstimateDetail" runat="server" ActiveTabIndex="2" AutoPostBack="true" OnActiveTabChanged="tcEstimateDetail_OnActiveTabChanged">
        <ajaxToolkit:TabPanel ID="tpEstimateDetail" runat="server" HeaderText="Estimate Detail">
            <ContentTemplate>
                <asp:Panel ID="pnlEstimateDetail" runat="server" />
            </ContentTemplate>
        </ajaxToolkit:TabPanel>
        <ajaxToolkit:TabPanel ID="tpEstimateTasks" runat="server" HeaderText="Tasks">
            <ContentTemplate>
                <asp:Panel ID="pnlTasks" runat="server" />
            </ContentTemplate>
        </ajaxToolkit:TabPanel>
        <ajaxToolkit:TabPanel ID="tpEstimateParts" runat="server" HeaderText="Parts">
            <ContentTemplate>
                <asp:Label ID="lblEstimatePart" runat="server" />
                <asp:Button ID="btnAddParts" runat="server" Text="Add Parts Page" OnClick="btnAddParts_Click" />
                <uc:EstimatePartListControl ID="ucEstimatePartListControl" runat="server" />
            </ContentTemplate>
        </ajaxToolkit:TabPanel>
    </ajaxToolkit:TabContainer>
    <uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
</asp:Content>
