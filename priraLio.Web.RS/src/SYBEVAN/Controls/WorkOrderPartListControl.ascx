<%@ Control Language="C#" Inherits="priraLio.Web.RS.SYBEVAN.Controls.WorkOrderPartListControl" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/ModalProductControl.ascx" TagName="ModalProductControl" TagPrefix="uc" %>
<asp:UpdatePanel ID="upnlWorkOrderPart" runat="server">
    <ContentTemplate>
        <asp:GridView ID="gvWorkOrderPartList" runat="server" AutoGenerateColumns="false" DataKeyNames="WorkOrderproductid" EmptyDataText="No parts">
            <Columns>
                <asp:TemplateField HeaderText="Part #">
                    <ItemTemplate><asp:LinkButton ID="lnkEdit" runat="server" Text='<%# Eval("productid") %>' CommandName="EditItem" CommandArgument='<%# Eval("productid") %>' OnCommand="gvProduct_Edit" /></ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField DataField="productname" HeaderText="Part" />
                <asp:BoundField DataField="ModelNo" HeaderText="Model #" />
                <asp:BoundField DataField="quantity" HeaderText="Quantity" />
                <asp:BoundField DataField="installdate" HeaderText="Installed" />
                <asp:BoundField DataField="unitsinstock" HeaderText="In Stock" />
                <asp:TemplateField>
                    <ItemTemplate><asp:LinkButton ID="lnkRemove" runat="server" Text="Remove" CommandName="RemoveItem" CommandArgument='<%# Eval("WorkOrderproductid") %>' OnCommand="gvProduct_Remove" /></ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
    </ContentTemplate>
</asp:UpdatePanel>
<uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
<uc:ModalProductControl ID="ucModalProductControl" runat="server" />
