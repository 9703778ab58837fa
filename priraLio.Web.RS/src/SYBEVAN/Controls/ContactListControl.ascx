<%@ Control Language="C#" Inherits="priraLio.Web.RS.SYBEVAN.Controls.ContactListControl" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<table>
    <tr><td>Contact #</td><td><asp:TextBox ID="txtContactID" runat="server" /> <asp:Button ID="btnGo" runat="server" Text="Go" OnClick="btnSearchContacts_Click" /></td></tr>
    <tr>
        <td>Last Name</td><td><asp:TextBox ID="txtLastName" runat="server" /></td>
        <td>First Name</td><td><asp:TextBox ID="txtFirstName" runat="server" /></td>
    </tr>
</table>
<asp:Button ID="btnSearchContacts" runat="server" Text="Search" OnClick="btnSearchContacts_Click" />
<asp:Button ID="btnResetSearch" runat="server" Text="Reset" OnClick="btnResetSearch_Click" />
<asp:Button ID="btnAddNewContact" runat="server" Text="Add New Contact" OnClick="btnAddNewContact_Click" />
Contacts: <asp:Label ID="lblContactCount" runat="server" />
<asp:GridView ID="gvContacts" runat="server" AutoGenerateColumns="false" DataKeyNames="ContactId" AllowPaging="true" PageSize="20"
    AllowSorting="true" OnPageIndexChanging="gvContacts_PageIndexChanging" OnSorting="gvContacts_Sorting" EmptyDataText="No contacts">
    <Columns>
        <asp:HyperLinkField DataTextField="ContactId" DataNavigateUrlFields="ContactId" DataNavigateUrlFormatString="~/RS/SYBEVAN/RSContactDetail.aspx?contactid={0}" HeaderText="Contact #" SortExpression="ContactId" />
        <asp:BoundField DataField="FirstName" HeaderText="First Name" SortExpression="FirstName" />
        <asp:BoundField DataField="LastName" HeaderText="Last Name" SortExpression="LastName" />
        <asp:BoundField DataField="Title" HeaderText="Title" SortExpression="Title" />
        <asp:BoundField DataField="Phone" HeaderText="Phone" />
        <asp:BoundField DataField="Mobile" HeaderText="Mobile" />
        <asp:BoundField DataField="Email" HeaderText="Email" />
    </Columns>
</asp:GridView>
<uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
