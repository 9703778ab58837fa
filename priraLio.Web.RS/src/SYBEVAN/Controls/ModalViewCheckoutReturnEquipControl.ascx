<%@ Control Language="C#" Inherits="priraLio.Web.RS.SYBEVAN.Controls.ModalViewCheckoutReturnEquipControl" %>
<asp:LinkButton ID="lnkButtonFake" runat="server" />
<asp:Panel ID="pnlModalCheckoutReturnEquip" runat="server" CssClass="modalPopup">
    <asp:UpdatePanel ID="UpdatePanelModalCheckoutReturnEquip" runat="server">
        <ContentTemplate>
            <asp:Label ID="lblCheckoutReturnEquipHeader" runat="server" />
            <asp:GridView ID="gvCheckoutReturnEquip" runat="server" AutoGenerateColumns="false" DataKeyNames="WorkOrderproductid" EmptyDataText="No equipment">
                <Columns>
                    <asp:BoundField DataField="productname" HeaderText="Equipment" />
                    <asp:BoundField DataField="ModelNo" HeaderText="Model #" />
                    <asp:BoundField DataField="checkoutqty" HeaderText="Checked Out" />
                    <asp:BoundField DataField="returnqty" HeaderText="Returned" />
                    <asp:BoundField DataField="WorkOrderid" HeaderText="Work Order #" />
                    <asp:BoundField DataField="startdt" HeaderText="Start" />
                    <asp:BoundField DataField="assignto" HeaderText="Assigned To" />
                    <asp:BoundField DataField="WorkOrderstatus" HeaderText="Work Order Status" />
                </Columns>
            </asp:GridView>
            <asp:Button ID="btnModalOK" runat="server" Text="OK" OnClick="btnModalOK_Click" />
            <asp:Button ID="btnModalHidden" runat="server" Style="display:none" />
            <asp:HiddenField ID="hfReturnURL" runat="server" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Panel>
<ajaxToolkit:ModalPopupExtender ID="mpeModalCheckoutReturnEquip" runat="server" TargetControlID="lnkButtonFake" PopupControlID="pnlModalCheckoutReturnEquip" BackgroundCssClass="modalBackground" />
