<%@ Control Language="C#" Inherits="priraLio.Web.RS.SYBEVAN.Controls.StatusCounterControl" %>
<table>
    <tr>
        <td>
            <asp:GridView ID="gvCallCount" runat="server" AutoGenerateColumns="false" EmptyDataText="No calls">
                <Columns>
                    <asp:BoundField DataField="callstatus" HeaderText="Calls" />
                    <asp:BoundField DataField="cnt" HeaderText="Count" />
                </Columns>
            </asp:GridView>
        </td>
        <td>
            <asp:GridView ID="gvIssueCount" runat="server" AutoGenerateColumns="false" EmptyDataText="No issues">
                <Columns>
                    <asp:BoundField DataField="issuestatus" HeaderText="Issues" />
                    <asp:BoundField DataField="cnt" HeaderText="Count" />
                </Columns>
            </asp:GridView>
        </td>
        <td>
            <asp:GridView ID="gvEstimateCount" runat="server" AutoGenerateColumns="false" EmptyDataText="No estimates">
                <Columns>
                    <asp:BoundField DataField="Estimatestatus" HeaderText="Estimates" />
                    <asp:BoundField DataField="cnt" HeaderText="Count" />
                </Columns>
            </asp:GridView>
        </td>
        <td>
            <asp:GridView ID="gvWorkOrderCount" runat="server" AutoGenerateColumns="false" EmptyDataText="No work orders">
                <Columns>
                    <asp:BoundField DataField="WorkOrderstatus" HeaderText="Work Orders" />
                    <asp:BoundField DataField="cnt" HeaderText="Count" />
                </Columns>
            </asp:GridView>
        </td>
    </tr>
</table>
