<%@ Control Language="C#" Inherits="priraLio.Web.RS.Bliss.Controls.HeaderLinks" %>
<%-- Bliss header links: company wall, group wall, private messages and the community portal. --%>
<asp:HiddenField ID="hdnCompanyURL" runat="server" />
<asp:HiddenField ID="hdnGroupURL" runat="server" />
<asp:HiddenField ID="hdnPrivateURL" runat="server" />
<div class="blisslinks">
    <a id="companyLink" runat="server"><asp:Image ID="Image3" runat="server" AlternateText="" ImageUrl="~/RS/Bliss/Images/company.png" /> Company</a>
    <a id="groupLink" runat="server"><asp:Image ID="Image4" runat="server" AlternateText="" ImageUrl="~/RS/Bliss/Images/group.png" /> Groups</a>
    <a id="privateLink" runat="server"><asp:Image ID="Image5" runat="server" AlternateText="" ImageUrl="~/RS/Bliss/Images/private.png" /> Private</a>
    <a id="commPortal" runat="server">Community</a>
</div>
