<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.PRM.RSAddProperty" Title="Add Property" %>
<%@ Register Src="~/RS/PRM/Controls/AddPropertyControl.ascx" TagName="AddPropertyControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:AddPropertyControl ID="ucAddPropertyControl" runat="server" />
</asp:Content>
