<%@ Page Language="C#" Inherits="priraLio.Web.RS.Bliss.PrivateMessage" Title="Private Messages" %>
<%-- Private messages page: the signed-in user's message threads and friends. --%>
<%@ Register Src="~/RS/Bliss/Controls/GetPrivateMessages.ascx" TagName="GetPrivateMessages" TagPrefix="uc" %>
<%@ Register Src="~/RS/Bliss/Controls/UserFriends.ascx" TagName="UserFriends" TagPrefix="uc" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Private Messages</title></head>
<body>
<form id="form1" runat="server">
    <h1>Private Messages</h1>
    <uc:GetPrivateMessages ID="GetPrivateMessages1" runat="server" />
    <h2>Friends</h2>
    <uc:UserFriends ID="UserFriends1" runat="server" />
</form>
</body>
</html>
