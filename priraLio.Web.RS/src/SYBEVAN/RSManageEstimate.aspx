<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.SYBEVAN.RSManageEstimate" Title="Estimate" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/RSLocationHeaderControl.ascx" TagName="LocationHeaderControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/EstimateControl.ascx" TagName="EstimateControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:LocationHeaderControl ID="ucLocationHeaderControl" runat="server" />
    <asp:Panel ID="pnlEstimate" runat="server">
        <uc:EstimateControl ID="ucEstimateControl" runat="server" />
    </asp:Panel>
</asp:Content>
