<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.SYBEVAN.RSViewVisits" Title="Service Visits" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/LocationAppointmentListControl.ascx" TagName="LocationAppointmentListControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <asp:Panel ID="pnlIssueList" runat="server">
        <uc:LocationAppointmentListControl ID="ucLocationAppointmentListControl" runat="server" />
    </asp:Panel>
</asp:Content>
