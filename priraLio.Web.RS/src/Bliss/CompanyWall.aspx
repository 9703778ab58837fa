<%@ Page Language="C#" Inherits="priraLio.Web.RS.Bliss.CompanyWall" Title="Company Wall" %>
<%-- Company wall page: the Bliss header links and the wall of the signed-in user's company. --%>
<%@ Register Src="~/RS/Bliss/Controls/HeaderLinks.ascx" TagName="HeaderLinks" TagPrefix="uc" %>
<%@ Register Src="~/RS/Bliss/Controls/GetWallPosts.ascx" TagName="GetWallPosts" TagPrefix="uc" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Company Wall</title></head>
<body>
<form id="form1" runat="server">
    <uc:HeaderLinks ID="HeaderLinks1" runat="server" />
    <h1>Company Wall</h1>
    <uc:GetWallPosts ID="GetWallPosts1" runat="server" />
</form>
</body>
</html>
