<%@ Page Language="C#" Inherits="priraLio.Web.RS.Bliss.SendMessage" Title="Send Message" %>
<%-- Send-message page: a private message to the user ?ToId= names. --%>
<%@ Register Src="~/RS/Bliss/Controls/SendMessage.ascx" TagName="SendMessage" TagPrefix="uc" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Send Message</title></head>
<body>
<form id="form1" runat="server">
    <h1>Send Message</h1>
    <uc:SendMessage ID="SendMessage1" runat="server" />
</form>
</body>
</html>
