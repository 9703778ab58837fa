<%@ Control Language="C#" Inherits="priraLio.Web.RS.SYBEVAN.Controls.LocationAppointmentListControl" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/ModalManageAppointmentControl.ascx" TagName="ModalManageAppointmentControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<asp:UpdatePanel ID="upnlLocationAppointmentList" runat="server">
    <ContentTemplate>
        <asp:HiddenField ID="hfLocationId" runat="server" />
        <asp:Label ID="lblAppointment" runat="server" Text="Service Visits" />
        <asp:Button ID="btnAddAppointment" runat="server" Text="Add Visit" OnClick="btnAddAppointmentToLocation_Click" />
        <asp:GridView ID="gvLocationAppointment" runat="server" AutoGenerateColumns="false" DataKeyNames="AppointmentId"
            OnSelectedIndexChanged="gvAppointments_SelectedIndexChanged" OnRowDeleting="gvAppointments_RowDeleting" EmptyDataText="No visits">
            <Columns>
                <asp:CommandField ShowSelectButton="true" SelectText="Open" />
                <asp:BoundField DataField="AppointmentId" HeaderText="Visit #" />
                <asp:BoundField DataField="Start" HeaderText="Start" />
                <asp:BoundField DataField="End" HeaderText="End" />
                <asp:BoundField DataField="AppointmentType" HeaderText="Type" />
                <asp:BoundField DataField="Subject" HeaderText="Subject" />
                <asp:BoundField DataField="EmployeeName" HeaderText="Assigned To" />
                <asp:BoundField DataField="Location" HeaderText="Location" />
                <asp:CommandField ShowDeleteButton="true" />
            </Columns>
        </asp:GridView>
    </ContentTemplate>
</asp:UpdatePanel>
<uc:ModalManageAppointmentControl ID="ucModalManageAppointmentControl" runat="server" />
<uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
