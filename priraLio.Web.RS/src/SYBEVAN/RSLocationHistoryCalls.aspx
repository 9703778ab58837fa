<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.SYBEVAN.RSLocationHistoryCalls" Title="Location History" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/RSLocationHeaderControl.ascx" TagName="LocationHeaderControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/CallListControl.ascx" TagName="CallListControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/Controls/ModalViewMapControl.ascx" TagName="ModalViewMapControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:LocationHeaderControl ID="ucLocationHeaderControl" runat="server" />
    <asp:LinkButton ID="lnkMapIt" runat="server" Text="Map All" OnClick="lnkMapIt_Click" />
    <asp:UpdateProgress ID="UpdateProgress" runat="server"><ProgressTemplate>Loading...</ProgressTemplate></asp:UpdateProgress>
    <ajaxToolkit:TabContainer ID="tcLocationHistory" runat="server" ActiveTabIndex="0" AutoPostBack="true" OnActiveTabChanged="tcLocationHistory_OnActiveTabChanged">
        <ajaxToolkit:TabPanel ID="tpLocationCall" runat="server" HeaderText="Calls">
            <ContentTemplate>
                <uc:CallListControl ID="ucCallListControl" runat="server" />
            </ContentTemplate>
        </ajaxToolkit:TabPanel>
        <ajaxToolkit:TabPanel ID="tpLocationContact" runat="server" HeaderText="Contacts">
            <ContentTemplate>
                <asp:Panel ID="pnlLocationContact" runat="server" />
            </ContentTemplate>
        </ajaxToolkit:TabPanel>
        <ajaxToolkit:TabPanel ID="tpLocationVisit" runat="server" HeaderText="Visits">
            <ContentTemplate>
                <asp:Panel ID="pnlLocationAppointment" runat="server" />
            </ContentTemplate>
        </ajaxToolkit:TabPanel>
        <ajaxToolkit:TabPanel ID="tcpLocationEstimate" runat="server" HeaderText="Estimates">
            <ContentTemplate>
                <asp:Panel ID="pnlLocationEstimate" runat="server" />
            </ContentTemplate>
        </ajaxToolkit:TabPanel>
        <ajaxToolkit:TabPanel ID="tcpLocationWorkOrders" runat="server" HeaderText="Work Orders">
            <ContentTemplate>
                <asp:Panel ID="pnlLocationWorkOrder" runat="server" />
            </ContentTemplate>
        </ajaxToolkit:TabPanel>
        <ajaxToolkit:TabPanel ID="tpLocationInvoice" runat="server" HeaderText="Invoices">
            <ContentTemplate>
                <asp:Panel ID="pnlLocationInvoice" runat="server" />
            </ContentTemplate>
        </ajaxToolkit:TabPanel>
    </ajaxToolkit:TabContainer>
    <uc:ModalViewMapControl ID="ucModalViewMapControl" runat="server" />
</asp:Content>
