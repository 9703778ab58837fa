<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.PRM.RSViewOwnerList" Title="Property Owners" %>
<%@ Register Src="~/RS/PRM/Controls/OwnerListControl.ascx" TagName="OwnerListControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdateProgress ID="UpdateProgress" runat="server"><ProgressTemplate>Loading...</ProgressTemplate></asp:UpdateProgress>
    <uc:OwnerListControl ID="ucOwnerListControl" runat="server" />
</asp:Content>
