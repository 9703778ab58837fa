<%@ Control Language="C#" Inherits="priraLio.Web.RS.PRM.Controls.PropertyHeaderControl" %>
<asp:Panel ID="pnlPropertyHeader" runat="server">
    <asp:Image ID="imgProperty" runat="server" />
    Property <asp:Label ID="lblPropertyID" runat="server" />:
    <asp:Label ID="lblPropertyAddress" runat="server" />
    (<asp:Label ID="lblPropertyType" runat="server" />)
    Owner: <asp:Label ID="lblOwnerName" runat="server" />
</asp:Panel>
