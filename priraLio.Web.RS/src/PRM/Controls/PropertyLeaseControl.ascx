<%@ Control Language="C#" Inherits="priraLio.Web.RS.PRM.Controls.PropertyLeaseControl" %>
<%@ Register Src="~/RS/PRM/Controls/RSTenantControl.ascx" TagName="TenantControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/PRM/Controls/RSMainInfoControl.ascx" TagName="ActivityHistoryControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/PRM/Controls/ChargeControl.ascx" TagName="ChargeControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/PRM/Controls/ModalRentalAgreementControl.ascx" TagName="ModalRentalAgreementControl" TagPrefix="uc" %>
<asp:HiddenField ID="hfPropertyID" runat="server" />
<ajaxToolkit:Accordion ID="Accordion0" runat="server">
    <Panes>
        <ajaxToolkit:AccordionPane ID="AccordionPane3" runat="server">
            <Header><asp:Label ID="Label2" runat="server" Text="Rental Agreements" /></Header>
            <Content>
                <asp:Panel ID="Panel1" runat="server">
                    <asp:Button ID="btnCreateRentalAgreement" runat="server" Text="Create Rental Agreement" OnClick="btnCreateRentalAgreement_Click" CausesValidation="false" />
                    <asp:GridView ID="gvPropertyLeases" runat="server" AutoGenerateColumns="false" DataKeyNames="LeaseID"
                        OnSelectedIndexChanged="gvPropertyLeases_SelectedIndexChanged" EmptyDataText="No rental agreements.">
                        <Columns>
                            <asp:BoundField DataField="LeaseID" HeaderText="Lease" />
                            <asp:BoundField DataField="TenantName" HeaderText="Head Tenant" />
                            <asp:BoundField DataField="StatusName" HeaderText="Status" />
                            <asp:BoundField DataField="LeaseAmount" HeaderText="Rent" />
                            <asp:BoundField DataField="CheckInDt" HeaderText="Move In" DataFormatString="{0:d}" />
                            <asp:BoundField DataField="CheckOutDt" HeaderText="Move Out" DataFormatString="{0:d}" />
                            <asp:TemplateField>
                                <ItemTemplate>
                                    <asp:Button ID="btnSelectLease" runat="server" Text="Select" CommandName="Select" CausesValidation="false" />
                                    <asp:Button ID="lnkEditLease" runat="server" Text="Edit" CommandName="EditLease" CommandArgument='<%# Eval("LeaseID") %>' OnCommand="lnkEditLease_Select" CausesValidation="false" />
                                </ItemTemplate>
                            </asp:TemplateField>
                        </Columns>
                    </asp:GridView>
                </asp:Panel>
            </Content>
        </ajaxToolkit:AccordionPane>
    </Panes>
</ajaxToolkit:Accordion>
<ajaxToolkit:Accordion ID="Accordion1" runat="server" Visible="false">
    <Panes>
        <ajaxToolkit:AccordionPane ID="AccordionPane0" runat="server">
            <Header><asp:Label ID="Label9" runat="server" Text="Tenants" /></Header>
            <Content>
                <asp:Panel ID="pnlTenants" runat="server">
                    <asp:UpdatePanel ID="upnlTenant" runat="server">
                        <ContentTemplate><uc:TenantControl ID="ucTenantControl" runat="server" /></ContentTemplate>
                    </asp:UpdatePanel>
                </asp:Panel>
            </Content>
        </ajaxToolkit:AccordionPane>
        <ajaxToolkit:AccordionPane ID="AccordionPane1" runat="server">
            <Header><asp:Label ID="lblPropertyInfo" runat="server" Text="Activity History" /></Header>
            <Content>
                <asp:Panel ID="pnlActivityHistory" runat="server">
                    <asp:UpdatePanel ID="upnlActivityHistory" runat="server">
                        <ContentTemplate><uc:ActivityHistoryControl ID="ucActivityHistoryControl" runat="server" /></ContentTemplate>
                    </asp:UpdatePanel>
                </asp:Panel>
            </Content>
        </ajaxToolkit:AccordionPane>
        <ajaxToolkit:AccordionPane ID="AccordionPane2" runat="server">
            <Header><asp:Label ID="Label1" runat="server" Text="Charges" /></Header>
            <Content>
                <asp:Panel ID="pnlBalancePayments" runat="server">
                    <asp:UpdatePanel ID="upnlCharge" runat="server">
                        <ContentTemplate><uc:ChargeControl ID="ucChargeControl" runat="server" /></ContentTemplate>
                    </asp:UpdatePanel>
                </asp:Panel>
            </Content>
        </ajaxToolkit:AccordionPane>
    </Panes>
</ajaxToolkit:Accordion>
<uc:ModalRentalAgreementControl ID="ucModalRentalAgreementControl" runat="server" />
