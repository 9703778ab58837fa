<%-- Stand-in for the host portal, in its plainest working form: its home page, with links to the public MLS and RFQ pages and, for signed-in users, to the modules' entry pages. --%>
<%@ Page Language="C#" MasterPageFile="~/Site.master" Title="Home" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <asp:LoginView ID="LoginView1" runat="server">
        <AnonymousTemplate>
            <p>Welcome to the portal. <a href="Secure/Login.aspx">Sign in</a> or <a href="Secure/Register.aspx">register</a>.</p>
        </AnonymousTemplate>
        <LoggedInTemplate>
            <ul class="modules">
                <li>SYBEVAN: <a href="RS/SYBEVAN/RSSBMHome.aspx">Home</a>, <a href="RS/SYBEVAN/NewsLetter/RSManageNewsLetter.aspx">Newsletter</a>,
                    <a href="RS/SYBEVAN/Telerik/RSAnnouncement.aspx">Announcements</a></li>
                <li>CRM: <a href="RS/CRM/RSZaltanexHome.aspx">Home</a>, <a href="RS/CRM/RSMyAgents.aspx">My Agents</a></li>
                <li>PRM: <a href="RS/PRM/RSViewPropertyList.aspx">Properties</a>, <a href="RS/PRM/RSViewOwnerList.aspx">Owners</a></li>
                <li>MLS: <a href="RS/Modules/MLS/RSViewMLSList.aspx">Listings</a></li>
                <li>RFQ: <a href="RS/Modules/RFQ/RSViewPrivateRFQ.aspx">Requests For Quote</a></li>
                <li>Bliss: <a href="RS/Bliss/PrivateMessage.aspx">Private Messages</a>, <a href="RS/Bliss/GroupWall.aspx">Group Wall</a>,
                    <a href="RS/Bliss/CompanyWall.aspx">Company Wall</a></li>
            </ul>
        </LoggedInTemplate>
    </asp:LoginView>
    <ul class="modules">
        <li>Public: <a href="RS/Modules/MLS/RSPublicMLSList.aspx">MLS Listings</a>, <a href="RS/Modules/RFQ/RSPublicRFQ.aspx">Requests For Quote</a></li>
    </ul>
</asp:Content>
