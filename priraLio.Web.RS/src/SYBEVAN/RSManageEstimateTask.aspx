<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.SYBEVAN.RSManageEstimateTask" Title="Estimate Task" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/EstimateTaskControl.ascx" TagName="EstimateTaskControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <asp:Panel ID="pnlTask" runat="server">
        <uc:EstimateTaskControl ID="ucEstimateTaskControl" runat="server" />
    </asp:Panel>
</asp:Content>
