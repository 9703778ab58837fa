<%@ Control Language="C#" Inherits="priraLio.Web.RS.SYBEVAN.Controls.EstimatePartListControl" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/ModalProductControl.ascx" TagName="ModalProductControl" TagPrefix="uc" %>
<asp:HiddenField ID="hfEstimateId" runat="server" />
<asp:Label ID="lblEstimatePartList" runat="server" Text="Parts" />
<asp:Button ID="btnAddParts" runat="server" Text="Add Parts" OnClick="gvProduct_Add" />
<asp:UpdatePanel ID="upnlEstimatePartList" runat="server">
    <ContentTemplate>
        <asp:GridView ID="gvEstimatePartList" runat="server" AutoGenerateColumns="false" DataKeyNames="Estimateproductid" EmptyDataText="No parts">
            <Columns>
                <asp:TemplateField HeaderText="Part #">
                    <ItemTemplate><asp:LinkButton ID="lnkEdit" runat="server" Text='<%# Eval("productid") %>' CommandName="EditItem" CommandArgument='<%# Eval("productid") %>' OnCommand="gvProduct_Edit" /></ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField DataField="productname" HeaderText="Part" />
                <asp:BoundField DataField="ModelNo" HeaderText="Model #" />
                <asp:BoundField DataField="quantity" HeaderText="Quantity" />
                <asp:BoundField DataField="unitsinstock" HeaderText="In Stock" />
                <asp:TemplateField>
                    <ItemTemplate><asp:LinkButton ID="lnkRemove" runat="server" Text="Remove" CommandName="RemoveItem" CommandArgument='<%# Eval("Estimateproductid") %>' OnCommand="gvProduct_Remove" /></ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
    </ContentTemplate>
</asp:UpdatePanel>
<uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
<uc:ModalProductControl ID="ucModalProductControl" runat="server" />
