<%@ Control Language="C#" Inherits="priraLio.Web.RS.CRM.Controls.MyAgentClientListControl" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/Controls/ModalViewMapControl.ascx" TagName="ModalViewMapControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/CRM/Controls/ModalCreateClientControl.ascx" TagName="ModalCreateClientControl" TagPrefix="uc" %>
<asp:HiddenField ID="hfCompanyId" runat="server" />
<asp:HiddenField ID="hfAgentId" runat="server" />
<p>Account ID <asp:TextBox ID="txtAccountID" runat="server" Columns="8" />
    Last Name <asp:TextBox ID="txtLastName" runat="server" Columns="15" />
    First Name <asp:TextBox ID="txtFirstName" runat="server" Columns="15" />
    <asp:Button ID="btnSearchClients" runat="server" Text="Search" OnClick="btnSearchClients_Click" /></p>
<p><asp:Button ID="btnAddNew" runat="server" Text="Add Client" OnClick="btnAddNew_Click" />
    Clients: <asp:Label ID="lblClientCount" runat="server" /></p>
<asp:GridView ID="gvClients" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" AllowSorting="true"
    OnPageIndexChanging="gvClients_PageIndexChanging" OnSorting="gvClients_Sorting" EmptyDataText="No clients.">
    <Columns>
        <asp:BoundField DataField="AccountID" HeaderText="Account ID" SortExpression="AccountID" />
        <asp:BoundField DataField="LastName" HeaderText="Last Name" SortExpression="LastName" />
        <asp:BoundField DataField="FirstName" HeaderText="First Name" SortExpression="FirstName" />
        <asp:BoundField DataField="Phone" HeaderText="Phone" />
        <asp:BoundField DataField="Email" HeaderText="E-mail" />
        <asp:BoundField DataField="BillingCity" HeaderText="City" SortExpression="BillingCity" />
        <asp:TemplateField>
            <ItemTemplate>
                <asp:LinkButton ID="lnkViewClient" runat="server" Text="View" CommandArgument='<%# Eval("ClientID") %>' OnCommand="lnkViewClient_Click" />
                <asp:LinkButton ID="lnkViewAgent" runat="server" Text="Agent" CommandArgument='<%# Eval("AgentID") %>' OnCommand="lnkViewAgent_Click" />
                <asp:LinkButton ID="lnkViewMap" runat="server" Text="View Map" CommandArgument='<%# Eval("ClientID") %>' OnCommand="lnkViewMap_Click" />
            </ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
<uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
<uc:ModalViewMapControl ID="ucModalViewMapControl" runat="server" />
<uc:ModalCreateClientControl ID="ucModalCreateClientControl" runat="server" />
