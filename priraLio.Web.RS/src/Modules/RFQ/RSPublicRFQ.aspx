<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.Modules.RFQ.RSPublicRFQ" Title="Request For Quote" %>
<%@ Register Src="~/RS/Modules/RFQ/Controls/PublicRFQListControl.ascx" TagName="PublicRFQListControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:PublicRFQListControl ID="ucPublicRFQListControl" runat="server" />
</asp:Content>
