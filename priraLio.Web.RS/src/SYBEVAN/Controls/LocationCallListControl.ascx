<%@ Control Language="C#" Inherits="priraLio.Web.RS.SYBEVAN.Controls.LocationCallListControl" %>
<%@ Register Src="~/RS/Controls/ModalViewMapControl.ascx" TagName="ModalViewMapControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/ModalManageLocationControl.ascx" TagName="ModalManageLocationControl" TagPrefix="uc" %>
<asp:HiddenField ID="hfSelectedCallId" runat="server" />
<asp:GridView ID="gvLocationCallList" runat="server" AutoGenerateColumns="false" DataKeyNames="LocationId"
    OnRowDeleting="gvLocationCallList_RowDeleting" EmptyDataText="No locations for this call">
    <Columns>
        <asp:TemplateField HeaderText="Location #">
            <ItemTemplate><asp:LinkButton ID="lnkEdit" runat="server" Text='<%# Eval("LocationId") %>' CommandName="EditLocation" CommandArgument='<%# Eval("LocationId") %>' OnCommand="gvLocation_Edit" /></ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="LocationName" HeaderText="Name" />
        <asp:BoundField DataField="Street" HeaderText="Street" />
        <asp:BoundField DataField="City" HeaderText="City" />
        <asp:BoundField DataField="State" HeaderText="State" />
        <asp:BoundField DataField="Zip" HeaderText="Zip" />
        <asp:TemplateField>
            <ItemTemplate>
                <asp:LinkButton ID="lnkViewMap" runat="server" Text="Map" CommandName="ViewMap" CommandArgument='<%# Eval("LocationId") %>' OnCommand="lnkViewMap_Click" />
                <asp:LinkButton ID="lnkLocationHistory" runat="server" Text="History" CommandName="History" CommandArgument='<%# Eval("LocationId") %>' OnCommand="lnkLocationHistory_Click" />
                <asp:LinkButton ID="lnkRemove" runat="server" Text="Remove" CommandName="Delete" />
            </ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
<uc:ModalViewMapControl ID="ucModalViewMapControl" runat="server" />
<uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
<uc:ModalManageLocationControl ID="ucModalManageLocationControl" runat="server" />
