<%@ Page Language="C#" Inherits="priraLio.Web.RS.CRM.RSClientReport" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Client Report</title></head>
<body>
<form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <p>Agent <asp:DropDownList ID="ddlAgent" runat="server" />
        <asp:Button ID="btnRunReport" runat="server" Text="Run Report" OnClick="btnRunReport_Click" /></p>
    <asp:CheckBoxList ID="chkReportColumns1" runat="server" RepeatDirection="Horizontal">
        <asp:ListItem Text="AccountID" Selected="True" />
        <asp:ListItem Text="FirstName" Selected="True" />
        <asp:ListItem Text="LastName" Selected="True" />
        <asp:ListItem Text="Phone" Selected="True" />
        <asp:ListItem Text="Email" Selected="True" />
        <asp:ListItem Text="BillingCity" />
        <asp:ListItem Text="AccountNumber" />
        <asp:ListItem Text="AccountType" />
    </asp:CheckBoxList>
    <asp:UpdateProgress ID="UpdateProgress" runat="server"><ProgressTemplate>Working...</ProgressTemplate></asp:UpdateProgress>
    <asp:ObjectDataSource ID="RSCRMClientDataSource" runat="server" TypeName="priraLio.Web.RS.CRM.AppCode.Lib.RSCRMClientTableAdapter"
        SelectMethod="GetData" OnObjectCreated="ObjectDataSource_OnObjectCreated">
        <SelectParameters>
            <asp:Parameter Name="companyid" Type="Int32" />
            <asp:Parameter Name="agentid" Type="Int32" />
        </SelectParameters>
    </asp:ObjectDataSource>
    <rsweb:ReportViewer ID="ReportViewer1" runat="server" Width="100%" />
</form>
</body>
</html>
