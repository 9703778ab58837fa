<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.SYBEVAN.RSLocationDetail" Title="Service Location" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/LocationControl.ascx" TagName="LocationControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdateProgress ID="UpdateProgress" runat="server"><ProgressTemplate>Loading...</ProgressTemplate></asp:UpdateProgress>
    <uc:LocationControl ID="ucLocationControl" runat="server" />
</asp:Content>
