<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.SYBEVAN.RSViewEstimates" Title="Estimates" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/EstimateListControl.ascx" TagName="EstimateListControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <asp:Panel ID="pnlEstimateList" runat="server">
        <uc:EstimateListControl ID="ucEstimateListControl" runat="server" />
    </asp:Panel>
</asp:Content>
