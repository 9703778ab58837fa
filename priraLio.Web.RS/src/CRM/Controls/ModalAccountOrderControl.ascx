<%@ Control Language="C#" Inherits="priraLio.Web.RS.CRM.Controls.ModalAccountOrderControl" %>
<asp:LinkButton ID="lnkButtonFake" runat="server" />
<asp:Panel ID="pnlModalManage" runat="server" CssClass="modalPopup">
    <asp:UpdatePanel ID="UpdatePanelManage" runat="server">
        <ContentTemplate>
            <asp:HiddenField ID="hfIsDirty" runat="server" />
            <asp:ImageButton ID="btnModalOK" runat="server" AlternateText="Close" OnClick="btnModalOK_Click" />
            <h3>Account Orders for <asp:Label ID="lblAccountID" runat="server" /></h3>
            <asp:GridView ID="gvAccountOrder" runat="server" AutoGenerateColumns="false" DataKeyNames="AccountOrderID"
                OnSelectedIndexChanged="gv_SelectedIndexChanged" OnSelectedIndexChanging="gv_SelectedIndexChanging" EmptyDataText="No orders.">
                <Columns>
                    <asp:BoundField DataField="providername" HeaderText="Provider" />
                    <asp:BoundField DataField="productname" HeaderText="Product" />
                    <asp:TemplateField HeaderText="Contract">
                        <ItemTemplate>
                            <asp:Label ID="lblContractNumber" runat="server" Text='<%# Eval("ContractNum") %>' />
                            <asp:TextBox ID="txtContractNumber" runat="server" Text='<%# Eval("ContractNum") %>' Visible="false" MaxLength="15" />
                        </ItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField HeaderText="Qualified">
                        <ItemTemplate>
                            <asp:Label ID="lblIsQualified" runat="server" Text='<%# Eval("IsQualified") %>' />
                            <asp:DropDownList ID="ddlIsQualified" runat="server" Visible="false">
                                <asp:ListItem Text="" Value="" />
                                <asp:ListItem Text="Yes" Value="Yes" />
                                <asp:ListItem Text="No" Value="No" />
                            </asp:DropDownList>
                        </ItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField HeaderText="Applied">
                        <ItemTemplate>
                            <asp:Label ID="lblApplicationDate" runat="server" Text='<%# Eval("ApplicationDate", "{0:d}") %>' />
                            <asp:TextBox ID="txtApplicationDate" runat="server" Text='<%# Eval("ApplicationDate", "{0:d}") %>' Visible="false" />
                        </ItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField HeaderText="Issued">
                        <ItemTemplate>
                            <asp:Label ID="lblIssueDate" runat="server" Text='<%# Eval("IssueDate", "{0:d}") %>' />
                            <asp:TextBox ID="txtIssueDate" runat="server" Text='<%# Eval("IssueDate", "{0:d}") %>' Visible="false" />
                        </ItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField HeaderText="Delivered">
                        <ItemTemplate>
                            <asp:Label ID="lblDeliveryDate" runat="server" Text='<%# Eval("DeliveryDate", "{0:d}") %>' />
                            <asp:TextBox ID="txtDeliveryDate" runat="server" Text='<%# Eval("DeliveryDate", "{0:d}") %>' Visible="false" />
                        </ItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField>
                        <ItemTemplate>
                            <asp:LinkButton ID="lnkSelect" runat="server" Text="Edit" CommandName="Select" />
                            <asp:Button ID="btnSave" runat="server" Text="Save" Visible="false" OnCommand="btnSave_Click" />
                            <asp:Button ID="btnCancel" runat="server" Text="Cancel" Visible="false" OnCommand="btnCancel_Click" />
                            <asp:LinkButton ID="lnkDelete" runat="server" Text="Remove" CommandArgument='<%# Eval("AccountOrderID") %>' OnCommand="lnkDelete_Click" />
                        </ItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
            <p>Provider <asp:DropDownList ID="ddlProvider" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlProvider_OnSelectedIndexChanged" /></p>
            <asp:CheckBoxList ID="chkProduct" runat="server" />
            <asp:Button ID="btnAddProduct" runat="server" Text="Add Products" OnClick="btnAddProduct_Click" Visible="false" />
            <asp:Button ID="btnReturn" runat="server" Text="Return" OnClick="btnModalOK_Click" />
            <asp:Button ID="btnModalHidden" runat="server" Style="display:none" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Panel>
<ajaxToolkit:ModalPopupExtender ID="mpeModalManage" runat="server" TargetControlID="lnkButtonFake"
    PopupControlID="pnlModalManage" BackgroundCssClass="modalBackground" />
