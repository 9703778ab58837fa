<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.PRM.RSPropertyWithoutOwner" Title="Add Property To Owner" %>
<%@ Register Src="~/RS/PRM/Controls/PropertyWithOutOwnerControl.ascx" TagName="PropertyWithOutOwnerControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:PropertyWithOutOwnerControl ID="ucPropertyWithoutOwnerControl" runat="server" />
</asp:Content>
