<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.SYBEVAN.RSManageAppointment" Title="Appointment" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/AppointmentControl.ascx" TagName="AppointmentControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <asp:Panel ID="pnlAppointment" runat="server">
        <uc:AppointmentControl ID="ucAppointmentControl" runat="server" />
    </asp:Panel>
</asp:Content>
