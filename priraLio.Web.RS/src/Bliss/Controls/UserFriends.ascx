<%@ Control Language="C#" Inherits="priraLio.Web.RS.Bliss.Controls.UserFriends" %>
<%-- The signed-in user's friends, each with a link to send a message. --%>
<asp:Label ID="lblError" runat="server" CssClass="error" />
<asp:DataList ID="FreindList" runat="server" RepeatColumns="4" RepeatDirection="Horizontal">
    <ItemTemplate>
        <a href='<%# getHREF(Container.DataItem) %>'><img src='<%# ResolveUrl(getSRC(Container.DataItem)) %>' alt="" width="50" /></a>
        <a href='<%# getHREF(Container.DataItem) %>' class="friend"><%# HttpUtility.HtmlEncode(getName(Container.DataItem)) %></a>
        <asp:HyperLink ID="lnkSendMessage" runat="server" NavigateUrl='<%# getHREFSendMessage(Container.DataItem) %>'
            Visible='<%# getSendMessageVisible(Container.DataItem) %>' Text="Send message" />
    </ItemTemplate>
</asp:DataList>
