<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.CRM.RSActivityHistory" Title="Activity History" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <asp:GridView ID="gvActivityHistory" runat="server" AutoGenerateColumns="false" EmptyDataText="No activity.">
        <Columns>
            <asp:BoundField DataField="audit_createdt" HeaderText="Date" />
            <asp:BoundField DataField="agentname" HeaderText="Agent" />
            <asp:BoundField DataField="accountid" HeaderText="Account" />
            <asp:BoundField DataField="activitycode" HeaderText="Activity" />
            <asp:BoundField DataField="history" HeaderText="History" />
        </Columns>
    </asp:GridView>
</asp:Content>
