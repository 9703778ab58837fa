<%@ Control Language="C#" Inherits="priraLio.Web.RS.Modules.RSAnnouncementControl" %>
<asp:Panel ID="pnlCallout" runat="server" Visible="false" CssClass="callout">
    <asp:Image ID="imgInfo" runat="server" AlternateText="Announcement" />
    <asp:Literal ID="ltAnnouncement" runat="server" />
</asp:Panel>
<ajaxToolkit:AlwaysVisibleControlExtender ID="ace" runat="server" TargetControlID="pnlCallout" />
<ajaxToolkit:RoundedCornersExtender ID="rndpnl" runat="server" TargetControlID="pnlCallout" />
