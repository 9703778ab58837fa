<%@ Control Language="C#" Inherits="priraLio.Web.RS.SYBEVAN.Controls.LocationEstimateListControl" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<asp:UpdatePanel ID="upnlLocationEstimateList" runat="server">
    <ContentTemplate>
        <asp:HiddenField ID="hfLocationId" runat="server" />
        <asp:Label ID="lblEstimateList" runat="server" Text="Estimates" />
        <asp:Button ID="btnAddEstimate" runat="server" Text="Add Estimate" OnClick="btnAddEstimate_Click" />
        <asp:GridView ID="gvLocationEstimateList" runat="server" AutoGenerateColumns="false" DataKeyNames="EstimateId" EmptyDataText="No estimates">
            <Columns>
                <asp:TemplateField HeaderText="Estimate #">
                    <ItemTemplate><asp:LinkButton ID="lnkSelect" runat="server" Text='<%# Eval("EstimateId") %>' CommandName="SelectEstimate" CommandArgument='<%# Eval("EstimateId") %>' OnCommand="gvEstimate_Select" /></ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField DataField="WorkOrderName" HeaderText="Name" />
                <asp:BoundField DataField="WorkOrderType" HeaderText="Type" />
                <asp:BoundField DataField="StartDT" HeaderText="Start" />
                <asp:BoundField DataField="EndDT" HeaderText="End" />
                <asp:BoundField DataField="Status" HeaderText="Status" />
                <asp:TemplateField>
                    <ItemTemplate>
                        <asp:LinkButton ID="lnkViewEstimateReport" runat="server" Text="Report" CommandName="Report" CommandArgument='<%# Eval("EstimateId") %>' OnCommand="lnkViewEstimateReport_Click" />
                        <asp:LinkButton ID="lnkDelete" runat="server" Text="Delete" CommandName="Remove" CommandArgument='<%# Eval("EstimateId") %>' OnCommand="gvEstimate_Delete" />
                    </ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
    </ContentTemplate>
</asp:UpdatePanel>
<uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
