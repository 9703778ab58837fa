<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.Modules.MLS.RSViewMLSList" Title="NordaVio MLS" %>
<%@ Register Src="~/RS/Modules/MLS/Controls/MLSListControl.ascx" TagName="MLSListControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:MLSListControl ID="ucMLSListControl" runat="server" />
</asp:Content>
