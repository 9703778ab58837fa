<%@ Control Language="C#" Inherits="priraLio.Web.RS.SYBEVAN.Controls.LocationContactListControl" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/ModalContactDetailControl.ascx" TagName="ModalContactDetailControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<asp:UpdatePanel ID="upnlLocationWorkOrder" runat="server">
    <ContentTemplate>
        <asp:HiddenField ID="hfSelectedLocationId" runat="server" />
        <asp:Label ID="lblContactHistory" runat="server" Text="Contacts" />
        <asp:Button ID="btnAddContact" runat="server" Text="Add Contact" OnClick="btnAddContactToLocation_Click" />
        <asp:GridView ID="gvLocationContact" runat="server" AutoGenerateColumns="false" DataKeyNames="ContactId"
            OnSelectedIndexChanged="gvContacts_SelectedIndexChanged" OnRowDeleting="gvLocationContact_RowDeleting" EmptyDataText="No contacts">
            <Columns>
                <asp:CommandField ShowSelectButton="true" SelectText="Open" />
                <asp:BoundField DataField="ContactId" HeaderText="Contact #" />
                <asp:BoundField DataField="FirstName" HeaderText="First Name" />
                <asp:BoundField DataField="LastName" HeaderText="Last Name" />
                <asp:BoundField DataField="Title" HeaderText="Title" />
                <asp:BoundField DataField="Phone" HeaderText="Phone" />
                <asp:BoundField DataField="Email" HeaderText="Email" />
                <asp:CommandField ShowDeleteButton="true" DeleteText="Remove" />
            </Columns>
        </asp:GridView>
    </ContentTemplate>
</asp:UpdatePanel>
<uc:ModalContactDetailControl ID="ucModalContactDetailControl" runat="server" />
<uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
