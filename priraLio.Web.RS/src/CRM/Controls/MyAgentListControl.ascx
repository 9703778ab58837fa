<%@ Control Language="C#" Inherits="priraLio.Web.RS.CRM.Controls.MyAgentListControl" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<asp:HiddenField ID="hfCompanyId" runat="server" />
<asp:HiddenField ID="hfAgentId" runat="server" />
<p><asp:Button ID="btnAddNew" runat="server" Text="Add Agent" OnClick="btnAddNew_Click" /></p>
<asp:GridView ID="gvAgentList" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" AllowSorting="true"
    OnPageIndexChanging="gvAgentList_PageIndexChanging" OnSorting="gvAgentList_Sorting" EmptyDataText="No agents.">
    <Columns>
        <asp:BoundField DataField="EmployeeID" HeaderText="ID" SortExpression="EmployeeID" />
        <asp:BoundField DataField="FirstName" HeaderText="First Name" SortExpression="FirstName" />
        <asp:BoundField DataField="LastName" HeaderText="Last Name" SortExpression="LastName" />
        <asp:BoundField DataField="Email" HeaderText="E-mail" />
        <asp:BoundField DataField="CellPhone" HeaderText="Phone" />
        <asp:TemplateField>
            <ItemTemplate>
                <asp:LinkButton ID="lnkViewAssociates" runat="server" Text="View Associates" CommandArgument='<%# Eval("EmployeeID") %>' OnCommand="lnkViewAssociates_Click" />
                <asp:LinkButton ID="lnkViewClient" runat="server" Text="View Clients" CommandArgument='<%# Eval("EmployeeID") %>' OnCommand="lnkViewClient_Click" />
                <asp:LinkButton ID="lnkEdit" runat="server" Text="Edit" CommandArgument='<%# Eval("EmployeeID") %>' OnCommand="gvAgent_Edit" />
            </ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
<uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
