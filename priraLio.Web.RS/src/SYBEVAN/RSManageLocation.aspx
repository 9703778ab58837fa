<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.SYBEVAN.RSManageLocation" Title="Location" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <asp:Panel ID="pnlLookupLocation" runat="server" Visible="false">
        <asp:GridView ID="gvLookupLocation" runat="server" AutoGenerateColumns="false" DataKeyNames="LocationId" AllowPaging="true" PageSize="10"
            AllowSorting="true" OnSelectedIndexChanged="gvLookupLocation_SelectedIndexChanged" OnPageIndexChanging="gvLookupLocation_PageIndexChanging"
            OnSorting="gvLookupLocation_Sorting" EmptyDataText="No locations">
            <Columns>
                <asp:CommandField ShowSelectButton="true" />
                <asp:BoundField DataField="LocationName" HeaderText="Name" SortExpression="LocationName" />
                <asp:BoundField DataField="Street" HeaderText="Street" SortExpression="Street" />
                <asp:BoundField DataField="City" HeaderText="City" SortExpression="City" />
                <asp:BoundField DataField="State" HeaderText="State" SortExpression="State" />
                <asp:BoundField DataField="Zip" HeaderText="Zip" SortExpression="Zip" />
            </Columns>
        </asp:GridView>
    </asp:Panel>
    <asp:Panel ID="pnlLocationInformation" runat="server">
        <table>
            <tr><td>Call #</td><td><asp:TextBox ID="txtCallId" runat="server" ReadOnly="true" /></td></tr>
            <tr><td>Location #</td><td><asp:TextBox ID="txtLocationId" runat="server" ReadOnly="true" /></td></tr>
            <tr><td>Name</td><td><asp:TextBox ID="txtLocationName" runat="server" MaxLength="25" /></td></tr>
            <tr><td>Street</td><td><asp:TextBox ID="txtStreet" runat="server" MaxLength="25" /></td></tr>
            <tr><td>City</td><td><asp:TextBox ID="txtCity" runat="server" MaxLength="25" /></td></tr>
            <tr><td>County</td><td><asp:TextBox ID="txtCounty" runat="server" MaxLength="15" /></td></tr>
            <tr><td>State</td><td><asp:TextBox ID="txtState" runat="server" MaxLength="15" /></td></tr>
            <tr><td>Zip</td><td><asp:TextBox ID="txtZip" runat="server" MaxLength="15" /></td></tr>
            <tr><td>Note</td><td><asp:TextBox ID="txtLocationNote" runat="server" TextMode="MultiLine" Rows="3" /></td></tr>
        </table>
    </asp:Panel>
    <asp:Button ID="btnSaveLocation" runat="server" Text="Save" OnClick="btnSave_Click" />
    <asp:Button ID="btnClearLocation" runat="server" Text="Clear" OnClick="btnClearLocation_Click" />
    <asp:Button ID="btnDeleteLocation" runat="server" Text="Delete" OnClick="btnDelete_Click" />
    <asp:Button ID="btnReturn" runat="server" Text="Return" OnClick="btnReturn_Click" />
    <ajaxToolkit:ConfirmButtonExtender ID="cbe" runat="server" TargetControlID="btnDeleteLocation" ConfirmText="Delete this location?" />
    <uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
</asp:Content>
