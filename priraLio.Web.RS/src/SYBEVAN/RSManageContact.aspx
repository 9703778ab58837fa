<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.SYBEVAN.RSManageContact" Title="Add Contact To Location" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/RSLocationHeaderControl.ascx" TagName="LocationHeaderControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:LocationHeaderControl ID="ucLocationHeaderControl1" runat="server" />
    <asp:Button ID="btnReturn" runat="server" Text="Return" OnClick="btnReturn_Click" />
    <asp:Button ID="btnAddNewContact" runat="server" Text="Add New Contact" OnClick="btnAddNewContact_Click" />
    <asp:GridView ID="gvLookupContact" runat="server" AutoGenerateColumns="false" DataKeyNames="ContactId" AllowPaging="true" PageSize="10"
        AllowSorting="true" OnSelectedIndexChanged="gvLookupContact_SelectedIndexChanged" OnPageIndexChanging="gvLookupContact_PageIndexChanging"
        OnSorting="gvLookupContact_Sorting" EmptyDataText="No contacts">
        <Columns>
            <asp:CommandField ShowSelectButton="true" />
            <asp:BoundField DataField="ContactId" HeaderText="Contact #" SortExpression="ContactId" />
            <asp:BoundField DataField="FirstName" HeaderText="First Name" SortExpression="FirstName" />
            <asp:BoundField DataField="LastName" HeaderText="Last Name" SortExpression="LastName" />
            <asp:BoundField DataField="Phone" HeaderText="Phone" />
            <asp:BoundField DataField="Email" HeaderText="Email" />
        </Columns>
    </asp:GridView>
    <asp:LinkButton ID="lnkButtonFake" runat="server" />
    <asp:Panel ID="pnlModalManageContact" runat="server" CssClass="modalPopup">
        <asp:UpdatePanel ID="UpdatePanelManageContact" runat="server">
            <ContentTemplate>
                <asp:Label ID="lblMessage" runat="server" />
                <uc:LocationHeaderControl ID="ucLocationHeaderControl2" runat="server" />
                <table>
                    <tr><td>Billing Location #</td><td><asp:TextBox ID="txtBillingLocationId" runat="server" /></td></tr>
                    <tr><td>Contact #</td><td><asp:TextBox ID="txtContactId" runat="server" ReadOnly="true" /></td></tr>
                    <tr><td>First Name</td><td><asp:TextBox ID="txtFirstName" runat="server" MaxLength="25" /></td></tr>
                    <tr><td>Middle Name</td><td><asp:TextBox ID="txtMiddleName" runat="server" MaxLength="25" /></td></tr>
                    <tr><td>Last Name</td><td><asp:TextBox ID="txtLastName" runat="server" MaxLength="25" /></td></tr>
                    <tr><td>Title</td><td><asp:TextBox ID="txtTitle" runat="server" MaxLength="25" /></td></tr>
                    <tr><td>Email</td><td><asp:TextBox ID="txtEmail" runat="server" MaxLength="50" /></td></tr>
                    <tr><td>Phone</td><td><asp:TextBox ID="txtPhone" runat="server" MaxLength="15" /></td></tr>
                    <tr><td>Mobile</td><td><asp:TextBox ID="txtMobile" runat="server" MaxLength="15" /></td></tr>
                    <tr><td>Fax</td><td><asp:TextBox ID="txtFax" runat="server" MaxLength="15" /></td></tr>
                    <tr><td>Note</td><td><asp:TextBox ID="txtContactNote" runat="server" TextMode="MultiLine" Rows="3" /></td></tr>
                </table>
                <asp:Button ID="btnSaveContact" runat="server" Text="Save" OnClick="btnSave_Click" />
                <asp:Button ID="btnClear" runat="server" Text="Clear" OnClick="btnClear_Click" />
                <asp:Button ID="btnDeleteContact" runat="server" Text="Delete" OnClick="btnDelete_Click" />
                <asp:Button ID="btnModalOK" runat="server" Text="Close" OnClick="btnModalOK_Click" />
                <asp:Button ID="btnModalHidden" runat="server" Style="display:none" />
                <ajaxToolkit:ConfirmButtonExtender ID="cbe" runat="server" TargetControlID="btnDeleteContact" ConfirmText="Delete this contact?" />
                <asp:HiddenField ID="hfRedirectURL" runat="server" />
                <asp:HiddenField ID="hfReturnURL" runat="server" />
            </ContentTemplate>
        </asp:UpdatePanel>
    </asp:Panel>
    <ajaxToolkit:ModalPopupExtender ID="mpeModalManageContact" runat="server" TargetControlID="lnkButtonFake"
        PopupControlID="pnlModalManageContact" BackgroundCssClass="modalBackground" />
    <uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
</asp:Content>
