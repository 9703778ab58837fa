<%@ Control Language="C#" Inherits="priraLio.Web.RS.CRM.Controls.ClientDetailControl" %>
<%@ Register Src="~/RS/CRM/Controls/AttachmentControl.ascx" TagName="AttachmentControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/CRM/Controls/ModalAccountOrderControl.ascx" TagName="ModalAccountOrderControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<asp:Panel ID="Panel8" runat="server" CssClass="clientSummary">
    <p>Client <asp:Label ID="lblClientID" runat="server" />: <asp:Label ID="lblClientName" runat="server" />
        (Account <asp:Label ID="lblAccountID" runat="server" />)</p>
    <p>Agent <asp:Label ID="lblAgentID" runat="server" /> <asp:Label ID="lblAgentName" runat="server" />
        &middot; Account Owner <asp:Label ID="lblAccountOwner" runat="server" />
        &middot; Employees <asp:Label ID="lblEmployees" runat="server" />
        &middot; Annual Income <asp:Label ID="lblAnnualIncome" runat="server" /></p>
    <p>Created by <asp:Label ID="lblCreatedBy" runat="server" /> on <asp:Label ID="lblCreateDt" runat="server" /></p>
    <asp:Button ID="btnDeleteClient" runat="server" Text="Delete Client" OnClick="btnDeleteClient_Click" CausesValidation="false" />
</asp:Panel>
<ajaxToolkit:Accordion ID="Accordion1" runat="server" SelectedIndex="0" RequireOpenedPane="false">
    <Panes>
        <ajaxToolkit:AccordionPane ID="AccordionPane0" runat="server">
            <Header><asp:Label ID="Label9" runat="server" Text="Client Information" /></Header>
            <Content>
                <asp:Panel ID="Panel7" runat="server">
                    <p>First Name <asp:TextBox ID="txtFirstName" runat="server" MaxLength="25" />
                        Middle Name <asp:TextBox ID="txtMiddleName" runat="server" MaxLength="25" />
                        Last Name <asp:TextBox ID="txtLastName" runat="server" MaxLength="25" /></p>
                    <p>Title <asp:TextBox ID="txtTitle" runat="server" MaxLength="25" />
                        E-mail <asp:TextBox ID="txtEmail" runat="server" MaxLength="50" /></p>
                    <p>Phone <asp:TextBox ID="txtPhone" runat="server" MaxLength="15" />
                        Mobile <asp:TextBox ID="txtMobile" runat="server" MaxLength="15" />
                        Fax <asp:TextBox ID="txtFax" runat="server" MaxLength="15" /></p>
                    <asp:Button ID="btnSaveClientInfo" runat="server" Text="Save Client Information" OnClick="btnSaveClientInfo_Click" CausesValidation="false" />
                </asp:Panel>
            </Content>
        </ajaxToolkit:AccordionPane>
        <ajaxToolkit:AccordionPane ID="AccordionPane1" runat="server">
            <Header><asp:Label ID="lblAccountInfo" runat="server" Text="Account Information" /></Header>
            <Content>
                <asp:Panel ID="pnlAccountInfo" runat="server">
                    <asp:Button ID="btnManageClientOrder" runat="server" Text="Manage Orders" OnClick="btnManageClientOrder_Click" CausesValidation="false" />
                    <asp:GridView ID="gvClientOrder" runat="server" AutoGenerateColumns="false" EmptyDataText="No orders.">
                        <Columns>
                            <asp:BoundField DataField="providername" HeaderText="Provider" />
                            <asp:BoundField DataField="productname" HeaderText="Product" />
                            <asp:BoundField DataField="ContractNum" HeaderText="Contract" />
                            <asp:BoundField DataField="IsQualified" HeaderText="Qualified" />
                            <asp:BoundField DataField="ApplicationDate" HeaderText="Applied" DataFormatString="{0:d}" />
                            <asp:BoundField DataField="IssueDate" HeaderText="Issued" DataFormatString="{0:d}" />
                            <asp:BoundField DataField="DeliveryDate" HeaderText="Delivered" DataFormatString="{0:d}" />
                        </Columns>
                    </asp:GridView>
                    <p>Status <asp:DropDownList ID="ddlAccountStatus" runat="server" />
                        Account Owner <asp:TextBox ID="txtAccountOwner" runat="server" MaxLength="15" /></p>
                    <p>Account Number <asp:TextBox ID="txtAccountNumber" runat="server" MaxLength="15" />
                        Insured/Annuitant <asp:TextBox ID="txtInsuredAnnuitantName" runat="server" MaxLength="50" /></p>
                    <p>Account Number Field <asp:TextBox ID="txtAccountNumberField" runat="server" MaxLength="15" />
                        Account Type <asp:TextBox ID="txtAccountType" runat="server" MaxLength="20" /></p>
                    <p>Personal Financial Strategy <asp:TextBox ID="txtPersonalFinancialStrategy" runat="server" MaxLength="250" />
                        Annual Statement <asp:TextBox ID="txtAnnualStatement" runat="server" MaxLength="50" /></p>
                    <p>Annual Review Month <asp:DropDownList ID="ddlAnnualReviewMonth" runat="server" />
                        Annual Income <asp:TextBox ID="txtAnnualIncome" runat="server" /></p>
                    <asp:Button ID="btnSaveAccountInfo" runat="server" Text="Save Account Information" OnClick="btnSaveAccountInfo_Click" CausesValidation="false" />
                </asp:Panel>
            </Content>
        </ajaxToolkit:AccordionPane>
        <ajaxToolkit:AccordionPane ID="AccordionPane2" runat="server">
            <Header><asp:Label ID="Label1" runat="server" Text="Address" /></Header>
            <Content>
                <asp:Panel ID="pnlAddressInfo" runat="server">
                    <table>
                        <tr><th></th><th>Billing</th><th>Shipping</th></tr>
                        <tr><td>Street</td><td><asp:TextBox ID="txtBillingStreet" runat="server" MaxLength="100" /></td><td><asp:TextBox ID="txtShippingStreet" runat="server" MaxLength="100" /></td></tr>
                        <tr><td>City</td><td><asp:TextBox ID="txtBillingCity" runat="server" MaxLength="50" /></td><td><asp:TextBox ID="txtShippingCity" runat="server" MaxLength="50" /></td></tr>
                        <tr><td>State</td><td><asp:TextBox ID="txtBillingState" runat="server" MaxLength="30" /></td><td><asp:TextBox ID="txtShippingState" runat="server" MaxLength="30" /></td></tr>
                        <tr><td>Zip Code</td><td><asp:TextBox ID="txtBillingZipCode" runat="server" MaxLength="15" /></td><td><asp:TextBox ID="txtShippingZipCode" runat="server" MaxLength="15" /></td></tr>
                        <tr><td>Country</td><td><asp:TextBox ID="txtBillingCountry" runat="server" MaxLength="50" /></td><td><asp:TextBox ID="txtShippingCountry" runat="server" MaxLength="50" /></td></tr>
                    </table>
                    <asp:Button ID="btnSaveAddressInfo" runat="server" Text="Save Address" OnClick="btnSaveAddressInfo_Click" CausesValidation="false" />
                </asp:Panel>
            </Content>
        </ajaxToolkit:AccordionPane>
        <ajaxToolkit:AccordionPane ID="AccordionPane3" runat="server">
            <Header><asp:Label ID="Label2" runat="server" Text="Description" /></Header>
            <Content>
                <asp:Panel ID="pnlDescInfo" runat="server">
                    <asp:TextBox ID="txtDescription" runat="server" TextMode="MultiLine" Rows="4" Columns="60" />
                    <asp:Button ID="btnSaveDescription" runat="server" Text="Save Description" OnClick="btnSaveDescription_Click" CausesValidation="false" />
                </asp:Panel>
            </Content>
        </ajaxToolkit:AccordionPane>
        <ajaxToolkit:AccordionPane ID="AccordionPane4" runat="server">
            <Header><asp:Label ID="Label3" runat="server" Text="Notes" /></Header>
            <Content>
                <asp:Panel ID="Panel1" runat="server">
                    <asp:TextBox ID="txtNote" runat="server" TextMode="MultiLine" Rows="4" Columns="60" />
                    <asp:Button ID="btnSaveNotes" runat="server" Text="Save Notes" OnClick="btnSaveNotes_Click" CausesValidation="false" />
                </asp:Panel>
            </Content>
        </ajaxToolkit:AccordionPane>
        <ajaxToolkit:AccordionPane ID="AccordionPane5" runat="server">
            <Header><asp:Label ID="Label4" runat="server" Text="Attachments" /></Header>
            <Content>
                <asp:Panel ID="Panel2" runat="server">
                    <uc:AttachmentControl ID="ucAttachmentControl" runat="server" />
                </asp:Panel>
            </Content>
        </ajaxToolkit:AccordionPane>
        <ajaxToolkit:AccordionPane ID="AccordionPane7" runat="server">
            <Header><asp:Label ID="Label6" runat="server" Text="Activity History" /></Header>
            <Content>
                <asp:Panel ID="Panel4" runat="server">
                    <p>Activity <asp:DropDownList ID="ddlActivityCode" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlActivityCode_SelectedIndexChanged" />
                        <asp:TextBox ID="txtActivityData" runat="server" MaxLength="250" />
                        <asp:DropDownList ID="ddlMaritalStatus" runat="server" Visible="false">
                            <asp:ListItem Text="Single" Value="Single" />
                            <asp:ListItem Text="Married" Value="Married" />
                            <asp:ListItem Text="Divorced" Value="Divorced" />
                            <asp:ListItem Text="Widowed" Value="Widowed" />
                        </asp:DropDownList>
                        <asp:RequiredFieldValidator ID="RequiredField_ActivityData" runat="server" ControlToValidate="txtActivityData" ErrorMessage="Enter the activity" ValidationGroup="Activity" />
                        <asp:Button ID="btnAddActivityHistory" runat="server" Text="Add Activity" OnClick="btnAddActivityHistory_Click" ValidationGroup="Activity" />
                        <ajaxToolkit:ConfirmButtonExtender ID="cbe" runat="server" TargetControlID="btnAddActivityHistory" ConfirmText="Add this activity?" /></p>
                    <asp:GridView ID="gvActivityCode" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvActivityCode_OnRowDataBound" ShowHeader="false">
                        <Columns>
                            <asp:TemplateField>
                                <ItemTemplate>
                                    <h4><%# Eval("ActivityCode") %></h4>
                                    <asp:GridView ID="gvActivityHistory" runat="server" AutoGenerateColumns="false" EmptyDataText="No history.">
                                        <Columns>
                                            <asp:BoundField DataField="audit_createdt" HeaderText="Date" />
                                            <asp:BoundField DataField="history" HeaderText="History" />
                                        </Columns>
                                    </asp:GridView>
                                </ItemTemplate>
                            </asp:TemplateField>
                        </Columns>
                    </asp:GridView>
                </asp:Panel>
            </Content>
        </ajaxToolkit:AccordionPane>
    </Panes>
</ajaxToolkit:Accordion>
<uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
<uc:ModalAccountOrderControl ID="ucModalAccountOrderControl" runat="server" />
