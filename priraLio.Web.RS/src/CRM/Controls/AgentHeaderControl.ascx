<%@ Control Language="C#" Inherits="priraLio.Web.RS.CRM.Controls.AgentHeaderControl" %>
<div class="agentHeader">
    <h3><asp:Label ID="lblAgentName" runat="server" /></h3>
    <p>Reports To:
        <asp:LinkButton ID="lnkUplineLeader" runat="server" OnClick="lnkReportsTo_Click" />
        <asp:Label ID="lblUplineLeader" runat="server" Visible="false" /></p>
    <asp:HiddenField ID="hfCompanyId" runat="server" />
    <asp:HiddenField ID="hfAgentId" runat="server" />
    <asp:HiddenField ID="hfFirstName" runat="server" />
    <asp:HiddenField ID="hfLastName" runat="server" />
    <asp:HiddenField ID="hfReportsTo" runat="server" />
</div>
