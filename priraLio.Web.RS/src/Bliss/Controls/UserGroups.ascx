<%@ Control Language="C#" Inherits="priraLio.Web.RS.Bliss.Controls.UserGroups" %>
<%-- The signed-in user's groups, each linked to its group page. --%>
<asp:Label ID="lblError" runat="server" CssClass="error" />
<asp:DataList ID="GroupList" runat="server" RepeatColumns="4" RepeatDirection="Horizontal">
    <ItemTemplate>
        <a href='<%# getHREF(Container.DataItem) %>'><img src='<%# ResolveUrl(getSRC(Container.DataItem)) %>' alt="" width="50" /></a>
        <a href='<%# getHREF(Container.DataItem) %>' class="group"><%# HttpUtility.HtmlEncode(getName(Container.DataItem)) %></a>
    </ItemTemplate>
</asp:DataList>
