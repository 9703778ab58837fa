<%@ Page Language="C#" Inherits="priraLio.Web.RS.SYBEVAN.Telerik.Scheduler" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Scheduler</title>
</head>
<body>
    <form id="Form1" runat="server">
        <telerik:RadStyleSheetManager ID="RadStyleSheetManager1" runat="server" />
        <telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
        <telerik:RadScheduler ID="RadScheduler1" runat="server" DataSourceID="SqlDataSource1" DataKeyField="AppointmentID"
            DataSubjectField="Subject" DataStartField="Start" DataEndField="End" DataDescriptionField="Description"
            CustomAttributeNames="AppointmentColor" OnAppointmentDataBound="RadScheduler1_SchedulerDataBound" OnFormCreated="RadScheduler1_FormCreated" />
        <asp:SqlDataSource ID="SqlDataSource1" runat="server" OnInit="SqlDataSource1_OnInit"
            SelectCommand="SELECT AppointmentID, Subject, [Start], [End], Description, AppointmentColor FROM rs_tblAppointment WHERE CompanyId = @CompanyId">
            <SelectParameters>
                <asp:SessionParameter Name="CompanyId" SessionField="COMPANYID" Type="Int32" />
            </SelectParameters>
        </asp:SqlDataSource>
    </form>
</body>
</html>
