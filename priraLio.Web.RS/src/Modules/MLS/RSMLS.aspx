<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.Modules.MLS.RSMLS" Title="MLS Listing" %>
<%@ Register Src="~/RS/Modules/MLS/Controls/MLSControl.ascx" TagName="MLSControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:MLSControl ID="ucMLSControl" runat="server" />
</asp:Content>
