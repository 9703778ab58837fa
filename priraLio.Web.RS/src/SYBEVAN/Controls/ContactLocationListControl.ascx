<%@ Control Language="C#" Inherits="priraLio.Web.RS.SYBEVAN.Controls.ContactLocationListControl" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/Controls/ModalViewMapControl.ascx" TagName="ModalViewMapControl" TagPrefix="uc" %>
<asp:HiddenField ID="hfSelectedContactId" runat="server" />
<asp:LinkButton ID="lnkViewLocations" runat="server" Text="View Locations" OnClick="lnkViewLocations_Click" />
<asp:GridView ID="gvLocationContactList" runat="server" AutoGenerateColumns="false" DataKeyNames="LocationId"
    OnRowDeleting="gvLocationContactList_RowDeleting" EmptyDataText="No locations for this contact">
    <Columns>
        <asp:HyperLinkField DataTextField="LocationId" DataNavigateUrlFields="LocationId" DataNavigateUrlFormatString="~/RS/SYBEVAN/RSLocationDetail.aspx?locationid={0}" HeaderText="Location #" />
        <asp:BoundField DataField="LocationName" HeaderText="Name" />
        <asp:BoundField DataField="Street" HeaderText="Street" />
        <asp:BoundField DataField="City" HeaderText="City" />
        <asp:BoundField DataField="State" HeaderText="State" />
        <asp:BoundField DataField="Zip" HeaderText="Zip" />
        <asp:TemplateField>
            <ItemTemplate>
                <asp:LinkButton ID="lnkViewMap" runat="server" Text="Map" CommandName="ViewMap" CommandArgument='<%# Eval("LocationId") %>' OnCommand="lnkViewMap_Click" />
                <asp:LinkButton ID="lnkRemove" runat="server" Text="Remove" CommandName="Delete" />
            </ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
<uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
<uc:ModalViewMapControl ID="ucModalViewMapControl" runat="server" />
