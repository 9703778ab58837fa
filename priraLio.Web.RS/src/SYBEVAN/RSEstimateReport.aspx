<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.SYBEVAN.RSEstimateReport" Title="Estimate Report" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/RSLocationHeaderControl.ascx" TagName="LocationHeaderControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:LocationHeaderControl ID="ucLocationHeaderControl" runat="server" />
    <asp:UpdatePanel ID="upnlEstimateReport" runat="server">
        <ContentTemplate>
            Estimate <asp:DropDownList ID="ddlEstimateId" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="ddlEstimateId" InitialValue="0" ErrorMessage="Select an estimate" Display="Dynamic" />
            <asp:Button ID="btnRunReport" runat="server" Text="Run Report" OnClick="btnRunReport_Click" />
            <asp:Button ID="btnReturn" runat="server" Text="Return" OnClick="btnReturn_Click" CausesValidation="false" />
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:ObjectDataSource ID="EstimateObjectDataSource" runat="server" TypeName="priraLio.Web.RS.SYBEVAN.AppCode.Lib.RSEstimateTableAdapter"
        SelectMethod="GetData" OnObjectCreated="ObjectDataSource_OnObjectCreated">
        <SelectParameters>
            <asp:Parameter Name="Estimateid" Type="Int32" />
            <asp:Parameter Name="companyid" Type="Int32" />
        </SelectParameters>
    </asp:ObjectDataSource>
    <asp:ObjectDataSource ID="EstimateItemObjectDataSource" runat="server" TypeName="priraLio.Web.RS.SYBEVAN.AppCode.Lib.RSEstimateItemTableAdapter"
        SelectMethod="GetData" OnObjectCreated="ObjectDataSource_OnObjectCreated">
        <SelectParameters>
            <asp:Parameter Name="Estimateid" Type="Int32" />
            <asp:Parameter Name="companyid" Type="Int32" />
        </SelectParameters>
    </asp:ObjectDataSource>
    <asp:ObjectDataSource ID="CompanyObjectDataSource" runat="server" TypeName="priraLio.Web.RS.SYBEVAN.AppCode.Lib.RSCompanyTableAdapter"
        SelectMethod="GetData" OnObjectCreated="ObjectDataSource_OnObjectCreated">
        <SelectParameters>
            <asp:Parameter Name="companyid" Type="Int32" />
        </SelectParameters>
    </asp:ObjectDataSource>
    <rsweb:ReportViewer ID="ReportViewer1" runat="server" Width="100%" />
</asp:Content>
