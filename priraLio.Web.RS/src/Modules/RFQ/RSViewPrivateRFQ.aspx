<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.Modules.RFQ.RSViewPrivateRFQ" Title="Request For Quote" %>
<%@ Register Src="~/RS/Modules/RFQ/Controls/RFQListControl.ascx" TagName="RFQListControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdateProgress ID="UpdateProgress" runat="server"><ProgressTemplate>Loading...</ProgressTemplate></asp:UpdateProgress>
    <uc:RFQListControl ID="ucRFQListControl" runat="server" />
</asp:Content>
