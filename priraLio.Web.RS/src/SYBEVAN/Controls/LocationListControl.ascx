<%@ Control Language="C#" Inherits="priraLio.Web.RS.SYBEVAN.Controls.LocationListControl" %>
<%@ Register Src="~/RS/Controls/ModalViewMapControl.ascx" TagName="ModalViewMapControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/ModalManageLocationControl.ascx" TagName="ModalManageLocationControl" TagPrefix="uc" %>
<table>
    <tr><td>Location #</td><td><asp:TextBox ID="txtLocationID" runat="server" /> <asp:Button ID="btnGo" runat="server" Text="Go" OnClick="btnSearchLocations_Click" /></td></tr>
    <tr>
        <td>Street</td><td><asp:TextBox ID="txtStreet" runat="server" /></td>
        <td>City</td><td><asp:DropDownList ID="ddlCity" runat="server" /></td>
        <td>State</td><td><asp:DropDownList ID="ddlState" runat="server" /></td>
        <td>County</td><td><asp:DropDownList ID="ddlCounty" runat="server" /></td>
    </tr>
</table>
<asp:Button ID="btnSearchLocations" runat="server" Text="Search" OnClick="btnSearchLocations_Click" />
<asp:Button ID="btnResetSearch" runat="server" Text="Reset" OnClick="btnResetSearch_Click" />
<asp:Button ID="btnAddLocation" runat="server" Text="Add Location" OnClick="btnAddLocation_Click" />
<asp:LinkButton ID="lnkViewAllOnMap" runat="server" Text="View All On Map" OnClick="lnkViewAllOnMap_Click" />
Locations: <asp:Label ID="lblLocationCount" runat="server" />
<asp:GridView ID="gvLocationList" runat="server" AutoGenerateColumns="false" DataKeyNames="LocationId" AllowPaging="true" PageSize="20"
    AllowSorting="true" OnDataBinding="gvLocationList_DataBinding" OnRowDeleting="gvLocationList_RowDeleting"
    OnPageIndexChanging="gvWorkOrderTasks_PageIndexChanging" OnSorting="gvWorkOrderTasks_Sorting" EmptyDataText="No locations">
    <Columns>
        <asp:TemplateField HeaderText="Location #" SortExpression="LocationId">
            <ItemTemplate><asp:LinkButton ID="lnkEdit" runat="server" Text='<%# Eval("LocationId") %>' CommandName="EditLocation" CommandArgument='<%# Eval("LocationId") %>' OnCommand="gvLocation_Edit" /></ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="LocationName" HeaderText="Name" SortExpression="LocationName" />
        <asp:BoundField DataField="Street" HeaderText="Street" SortExpression="Street" />
        <asp:BoundField DataField="City" HeaderText="City" SortExpression="City" />
        <asp:BoundField DataField="County" HeaderText="County" SortExpression="County" />
        <asp:BoundField DataField="State" HeaderText="State" SortExpression="State" />
        <asp:BoundField DataField="Zip" HeaderText="Zip" SortExpression="Zip" />
        <asp:TemplateField>
            <ItemTemplate>
                <asp:LinkButton ID="lnkViewMap" runat="server" Text="Map" CommandName="ViewMap" CommandArgument='<%# Eval("LocationId") %>' OnCommand="lnkViewMap_Click" />
                <asp:HyperLink ID="lnkDetail" runat="server" Text="Detail" NavigateUrl='<%# "~/RS/SYBEVAN/RSLocationDetail.aspx?locationid=" + Eval("LocationId") %>' />
                <asp:LinkButton ID="lnkDelete" runat="server" Text="Delete" CommandName="Delete" />
            </ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
<uc:ModalViewMapControl ID="ucModalViewMapControl" runat="server" />
<uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
<uc:ModalManageLocationControl ID="ucModalManageLocationControl" runat="server" />
