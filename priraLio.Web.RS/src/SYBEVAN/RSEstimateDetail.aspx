<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.SYBEVAN.RSEstimateDetail" Title="Estimate Detail" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/RSLocationHeaderControl.ascx" TagName="LocationHeaderControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/EstimateControl.ascx" TagName="EstimateControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:LocationHeaderControl ID="ucLocationHeaderControl" runat="server" />
    <asp:UpdateProgress ID="UpdateProgress" runat="server"><ProgressTemplate>Loading...</ProgressTemplate></asp:UpdateProgress>
    <ajaxToolkit:TabContainer ID="tcEstimateDetail" runat="server" ActiveTabIndex="0" AutoPostBack="true" OnActiveTabChanged="tcEstimateDetail_OnActiveTabChanged">
        <ajaxToolkit:TabPanel ID="tpEstimateDetail" runat="server" HeaderText="Estimate Detail">
            <ContentTemplate>
                <uc:EstimateControl ID="ucEstimateControl" runat="server" />
            </ContentTemplate>
        </ajaxToolkit:TabPanel>
        <ajaxToolkit:TabPanel ID="tpEstimateTasks" runat="server" HeaderText="Tasks">
            <ContentTemplate>
                <asp:Panel ID="pnlTasks" runat="server" />
            </ContentTemplate>
        </ajaxToolkit:TabPanel>
        <ajaxToolkit:TabPanel ID="tpEstimateParts" runat="server" HeaderText="Parts">
            <ContentTemplate>
                <asp:Panel ID="pnlParts" runat="server" />
            </ContentTemplate>
        </ajaxToolkit:TabPanel>
    </ajaxToolkit:TabContainer>
    <uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
</asp:Content>
