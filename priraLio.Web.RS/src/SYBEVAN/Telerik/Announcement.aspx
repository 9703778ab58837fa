<%@ Page Language="C#" Inherits="priraLio.Web.RS.SYBEVAN.Telerik.Announcement" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Announcements</title>
</head>
<body>
    <form id="Form1" runat="server">
        <telerik:RadStyleSheetManager ID="RadStyleSheetManager1" runat="server" />
        <telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
        <telerik:RadScheduler ID="RadScheduler1" runat="server" DataSourceID="SqlDataSource1" DataKeyField="AnnouncementID"
            DataSubjectField="Subject" DataStartField="Start" DataEndField="End" DataDescriptionField="Description"
            CustomAttributeNames="AppointmentColor" OnAppointmentDataBound="RadScheduler1_AnnouncementDataBound" OnFormCreated="RadScheduler1_FormCreated" />
        <asp:SqlDataSource ID="SqlDataSource1" runat="server" OnInit="SqlDataSource1_OnInit"
            SelectCommand="SELECT AnnouncementID, Subject, [Start], [End], Description, AppointmentColor FROM rs_tblAnnouncement WHERE CompanyId = @CompanyId"
            InsertCommand="INSERT INTO rs_tblAnnouncement (Subject, [Start], [End], Description, CompanyId) VALUES (@Subject, @Start, @End, @Description, @CompanyId)"
            UpdateCommand="UPDATE rs_tblAnnouncement SET Subject = @Subject, [Start] = @Start, [End] = @End, Description = @Description WHERE AnnouncementID = @AnnouncementID AND CompanyId = @CompanyId"
            DeleteCommand="DELETE FROM rs_tblAnnouncement WHERE AnnouncementID = @AnnouncementID AND CompanyId = @CompanyId">
            <SelectParameters>
                <asp:SessionParameter Name="CompanyId" SessionField="COMPANYID" Type="Int32" />
            </SelectParameters>
            <InsertParameters>
                <asp:Parameter Name="Subject" Type="String" />
                <asp:Parameter Name="Start" Type="DateTime" />
                <asp:Parameter Name="End" Type="DateTime" />
                <asp:Parameter Name="Description" Type="String" />
                <asp:SessionParameter Name="CompanyId" SessionField="COMPANYID" Type="Int32" />
            </InsertParameters>
            <UpdateParameters>
                <asp:Parameter Name="Subject" Type="String" />
                <asp:Parameter Name="Start" Type="DateTime" />
                <asp:Parameter Name="End" Type="DateTime" />
                <asp:Parameter Name="Description" Type="String" />
                <asp:Parameter Name="AnnouncementID" Type="Int32" />
                <asp:SessionParameter Name="CompanyId" SessionField="COMPANYID" Type="Int32" />
            </UpdateParameters>
            <DeleteParameters>
                <asp:Parameter Name="AnnouncementID" Type="Int32" />
                <asp:SessionParameter Name="CompanyId" SessionField="COMPANYID" Type="Int32" />
            </DeleteParameters>
        </asp:SqlDataSource>
    </form>
</body>
</html>
