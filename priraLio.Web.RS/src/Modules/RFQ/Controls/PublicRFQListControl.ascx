<%@ Control Language="C#" Inherits="priraLio.Web.RS.Modules.RFQ.Controls.PublicRFQListControl" %>
<%@ Register Src="~/RS/Modules/RFQ/Controls/ModalPublicRFQControl.ascx" TagName="ModalPublicRFQControl" TagPrefix="uc" %>
<p><asp:Button ID="btnAddRFQ" runat="server" Text="Add Request For Quote" OnClick="btnAddRFQ_Click" /></p>
<asp:GridView ID="gvIndustryType" runat="server" AutoGenerateColumns="false"
    OnRowDataBound="gvIndustryType_OnRowDataBound" EmptyDataText="No requests for quote." ShowHeader="false">
    <Columns>
        <asp:TemplateField>
            <ItemTemplate>
                <h3><%# Eval("TypeName") %></h3>
                <asp:GridView ID="gvRequest" runat="server" AutoGenerateColumns="false">
                    <Columns>
                        <asp:BoundField DataField="RFQID" HeaderText="RFQ ID" />
                        <asp:BoundField DataField="Subject" HeaderText="Subject" />
                        <asp:BoundField DataField="ContactName" HeaderText="Contact" />
                        <asp:BoundField DataField="BidCloseDt" HeaderText="Bid Close" DataFormatString="{0:d}" />
                        <asp:TemplateField>
                            <ItemTemplate>
                                <asp:Button ID="btnEdit" runat="server" Text="View" OnCommand="gvRequest_Edit" CommandArgument='<%# Eval("RFQID") %>' />
                            </ItemTemplate>
                        </asp:TemplateField>
                    </Columns>
                </asp:GridView>
            </ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
<uc:ModalPublicRFQControl ID="ucModalPublicRFQControl" runat="server" />
