<%@ Page Language="C#" Inherits="priraLio.Web.RS.Bliss.GroupWall" Title="Group Wall" %>
<%-- Group wall page: the messages of the signed-in user's groups, and the groups. --%>
<%@ Register Src="~/RS/Bliss/Controls/GroupWall.ascx" TagName="GroupWall" TagPrefix="uc" %>
<%@ Register Src="~/RS/Bliss/Controls/UserGroups.ascx" TagName="UserGroups" TagPrefix="uc" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Group Wall</title></head>
<body>
<form id="form1" runat="server">
    <h1>Group Wall</h1>
    <uc:GroupWall ID="GroupWall2" runat="server" />
    <h2>My Groups</h2>
    <uc:UserGroups ID="UserGroups" runat="server" />
</form>
</body>
</html>
