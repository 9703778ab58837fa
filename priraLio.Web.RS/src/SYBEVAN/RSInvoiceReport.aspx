<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.SYBEVAN.RSInvoiceReport" Title="Invoice Report" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/RSLocationHeaderControl.ascx" TagName="LocationHeaderControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/Controls/ModalIFrameControl.ascx" TagName="ModalIFrameControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:LocationHeaderControl ID="ucLocationHeaderControl" runat="server" />
    <asp:UpdatePanel ID="upnlEstimateReport" runat="server">
        <ContentTemplate>
            Invoice <asp:DropDownList ID="ddlInvoiceId" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlInvoiceId_SelectedIndexChanged" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="ddlInvoiceId" InitialValue="0" ErrorMessage="Select an invoice" Display="Dynamic" />
            <asp:Button ID="btnRunAdHocReport" runat="server" Text="Printable Invoice" OnClick="btnRunAdHocReport_Click" />
            <asp:Button ID="btnReturn" runat="server" Text="Return" OnClick="btnReturn_Click" CausesValidation="false" />
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:ObjectDataSource ID="vwWorkOrderInvoiceDataObjectDataSource" runat="server" TypeName="priraLio.Web.RS.SYBEVAN.AppCode.Lib.RSWorkOrderInvoiceTableAdapter"
        SelectMethod="GetData" OnObjectCreated="ObjectDataSource_OnObjectCreated">
        <SelectParameters>
            <asp:Parameter Name="workorderid" Type="Int32" />
            <asp:Parameter Name="invoiceid" Type="Int32" />
            <asp:Parameter Name="companyid" Type="Int32" />
        </SelectParameters>
    </asp:ObjectDataSource>
    <asp:ObjectDataSource ID="vwWorkOrderInvoiceItemDataObjectDataSource" runat="server" TypeName="priraLio.Web.RS.SYBEVAN.AppCode.Lib.RSWorkOrderInvoiceItemTableAdapter"
        SelectMethod="GetData" OnObjectCreated="ObjectDataSource_OnObjectCreated">
        <SelectParameters>
            <asp:Parameter Name="workorderid" Type="Int32" />
            <asp:Parameter Name="companyid" Type="Int32" />
        </SelectParameters>
    </asp:ObjectDataSource>
    <asp:ObjectDataSource ID="tblCompanyObjectDataSource" runat="server" TypeName="priraLio.Web.RS.SYBEVAN.AppCode.Lib.RSCompanyTableAdapter"
        SelectMethod="GetData" OnObjectCreated="ObjectDataSource_OnObjectCreated">
        <SelectParameters>
            <asp:Parameter Name="companyid" Type="Int32" />
        </SelectParameters>
    </asp:ObjectDataSource>
    <rsweb:ReportViewer ID="ReportViewer1" runat="server" Width="100%" />
    <uc:ModalIFrameControl ID="ucModalIFrameControl" runat="server" />
</asp:Content>
