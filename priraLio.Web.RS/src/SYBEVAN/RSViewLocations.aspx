<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.SYBEVAN.RSViewLocations" Title="Service Locations" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/LocationListControl.ascx" TagName="LocationListControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <asp:Panel ID="pnlLocationList" runat="server">
        <uc:LocationListControl ID="ucLocationListControl" runat="server" />
    </asp:Panel>
</asp:Content>
