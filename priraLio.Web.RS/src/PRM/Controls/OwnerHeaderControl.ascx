<%@ Control Language="C#" Inherits="priraLio.Web.RS.PRM.Controls.OwnerHeaderControl" %>
<asp:Panel ID="Panel8" runat="server">
    <asp:ImageButton ID="imgOwner" runat="server" AlternateText="Owner" />
    Owner <asp:Label ID="lblOwnerID" runat="server" />:
    <asp:Label ID="lblOwnerName" runat="server" />
    <asp:Label ID="lblEmail" runat="server" />
    <asp:Label ID="lblMobile" runat="server" />
    since <asp:Label ID="lblCreateDate" runat="server" />
</asp:Panel>
