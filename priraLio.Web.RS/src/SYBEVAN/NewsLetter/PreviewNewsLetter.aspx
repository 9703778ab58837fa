<%@ Page Language="C#" Inherits="priraLio.Web.RS.SYBEVAN.NewsLetter.PreviewNewsLetter" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>News Letter</title></head>
<body>
    <form id="form1" runat="server">
        <asp:Literal ID="litNewsLetter" runat="server" />
    </form>
</body>
</html>
