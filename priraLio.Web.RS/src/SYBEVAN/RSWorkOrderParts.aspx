<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.SYBEVAN.RSWorkOrderParts" Title="Work Order Parts" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/RSLocationHeaderControl.ascx" TagName="LocationHeaderControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/WorkOrderPartListControl.ascx" TagName="WorkOrderPartListControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:LocationHeaderControl ID="ucLocationHeaderControl" runat="server" />
    <asp:UpdateProgress ID="UpdateProgress" runat="server"><ProgressTemplate>Loading...</ProgressTemplate></asp:UpdateProgress>
    <ajaxToolkit:TabContainer ID="tcWorkOrderDetail" runat="server" ActiveTabIndex="2" AutoPostBack="true" OnActiveTabChanged="tcWorkOrderDetail_OnActiveTabChanged">
        <ajaxToolkit:TabPanel ID="tpWorkOrderDetail" runat="server" HeaderText="Work Order Detail">
            <ContentTemplate>
                <asp:Panel ID="pnlWorkOrder" runat="server" />
            </ContentTemplate>
        </ajaxToolkit:TabPanel>
        <ajaxToolkit:TabPanel ID="tpTasks" runat="server" HeaderText="Tasks">
            <ContentTemplate>
                <asp:Panel ID="pnlTasks" runat="server" />
            </ContentTemplate>
        </ajaxToolkit:TabPanel>
        <ajaxToolkit:TabPanel ID="tpParts" runat="server" HeaderText="Parts">
            <ContentTemplate>
                <asp:Label ID="lblWorkOrderPart" runat="server" />
                <asp:Button ID="btnAddParts" runat="server" Text="Add Parts" OnClick="btnAddParts_Click" />
                <asp:Label ID="lblWorkOrderList" runat="server" />
                <uc:WorkOrderPartListControl ID="ucWorkOrderPartListControl" runat="server" />
            </ContentTemplate>
        </ajaxToolkit:TabPanel>
        <ajaxToolkit:TabPanel ID="tpEquip" runat="server" HeaderText="Equipment">
            <ContentTemplate>
                <asp:Panel ID="pnlEquip" runat="server" />
            </ContentTemplate>
        </ajaxToolkit:TabPanel>
        <ajaxToolkit:TabPanel ID="tpIssues" runat="server" HeaderText="Issues">
            <ContentTemplate>
                <asp:Panel ID="pnlIssues" runat="server" />
            </ContentTemplate>
        </ajaxToolkit:TabPanel>
        <ajaxToolkit:TabPanel ID="tpInvoices" runat="server" HeaderText="Invoices">
            <ContentTemplate>
                <asp:Panel ID="pnlInvoices" runat="server" />
            </ContentTemplate>
        </ajaxToolkit:TabPanel>
    </ajaxToolkit:TabContainer>
    <uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
</asp:Content>
