<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.PRM.RSViewPropertyList" Title="Property" %>
<%@ Register Src="~/RS/PRM/Controls/PropertyListControl.ascx" TagName="PropertyListControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:PropertyListControl ID="ucPropertyListControl" runat="server" />
</asp:Content>
