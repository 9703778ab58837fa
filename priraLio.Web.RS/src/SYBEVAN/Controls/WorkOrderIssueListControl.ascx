<%@ Control Language="C#" Inherits="priraLio.Web.RS.SYBEVAN.Controls.WorkOrderIssueListControl" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/ModalWorkOrderIssueControl.ascx" TagName="ModalWorkOrderIssueControl" TagPrefix="uc" %>
<asp:UpdatePanel ID="upnlWorkOrderIssue" runat="server">
    <ContentTemplate>
        <asp:HiddenField ID="hfWorkOrderId" runat="server" />
        <asp:Label ID="lblIssue" runat="server" Text="Issues" />
        <asp:DropDownList ID="ddlIssueStatus" runat="server" Visible="false" AutoPostBack="true" OnSelectedIndexChanged="ddlIssueStatus_SelectedIndexChanged" />
        <asp:Button ID="btnAddIssues" runat="server" Text="Add Issue" OnClick="btnAddIssues_Click" />
        <asp:GridView ID="gvWorkOrderIssueList" runat="server" AutoGenerateColumns="false" DataKeyNames="IssueId" EmptyDataText="No issues">
            <Columns>
                <asp:TemplateField HeaderText="Issue #">
                    <ItemTemplate><asp:LinkButton ID="lnkEdit" runat="server" Text='<%# Eval("IssueId") %>' CommandName="EditIssue" CommandArgument='<%# Eval("IssueId") %>' OnCommand="gvWorkOrderIssue_Edit" /></ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField DataField="IssueName" HeaderText="Issue" />
                <asp:BoundField DataField="IssueDT" HeaderText="Date" />
                <asp:BoundField DataField="WorkOrderId" HeaderText="Work Order #" />
                <asp:BoundField DataField="AssignTo" HeaderText="Assigned To" />
                <asp:BoundField DataField="Status" HeaderText="Status" />
                <asp:TemplateField>
                    <ItemTemplate><asp:LinkButton ID="lnkDelete" runat="server" Text="Delete" CommandName="DeleteIssue" CommandArgument='<%# Eval("IssueId") %>' OnCommand="gvWorkOrderIssue_Delete" /></ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
    </ContentTemplate>
</asp:UpdatePanel>
<uc:ModalWorkOrderIssueControl ID="ucModalWorkOrderIssueControl" runat="server" />
<uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
