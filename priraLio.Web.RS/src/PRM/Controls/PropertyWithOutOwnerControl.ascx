<%@ Control Language="C#" Inherits="priraLio.Web.RS.PRM.Controls.PropertyWithOutOwnerControl" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/PRM/Controls/OwnerHeaderControl.ascx" TagName="OwnerHeaderControl" TagPrefix="uc" %>
<asp:HiddenField ID="hfOwnerID" runat="server" />
<uc:OwnerHeaderControl ID="ucOwnerHeaderControl" runat="server" />
<asp:GridView ID="gvProperties" runat="server" AutoGenerateColumns="false" EmptyDataText="Every property has an owner.">
    <Columns>
        <asp:BoundField DataField="PropertyID" HeaderText="Property" />
        <asp:BoundField DataField="Street" HeaderText="Street" />
        <asp:BoundField DataField="City" HeaderText="City" />
        <asp:BoundField DataField="State" HeaderText="State" />
        <asp:BoundField DataField="Zip" HeaderText="Zip" />
        <asp:TemplateField>
            <ItemTemplate>
                <asp:Button ID="btnAttach" runat="server" Text="Add To Owner" CommandName="Attach" CommandArgument='<%# Eval("PropertyID") %>' OnCommand="gvProperties_Attach" />
            </ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
<uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
