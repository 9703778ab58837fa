<%-- Stand-in for the host portal, in its plainest working form: its group page (?Id=), linked from the Bliss group list: the wall of one group. Its class is in priraLio.Web.RS/src/Bliss. --%>
<%@ Page Language="C#" Inherits="priraLio.Web.RS.Bliss.GroupDetail" Title="Group" %>
<%@ Register Src="~/RS/Bliss/Controls/GroupWall.ascx" TagName="GroupWall" TagPrefix="uc" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Group</title></head>
<body>
<form id="form1" runat="server">
    <h1>Group Wall</h1>
    <uc:GroupWall ID="GroupWall1" runat="server" />
</form>
</body>
</html>
