<%@ Page Language="C#" Inherits="priraLio.Web.RS.SYBEVAN.Components.GoogleMap.ViewGoogleMap" %>
<%@ Register Src="~/RS/SYBEVAN/Components/GoogleMap/RSGoogleMapControl.ascx" TagName="GoogleMapControl" TagPrefix="uc" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Map</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Panel ID="WebZoneColumn2" runat="server">
            <uc:GoogleMapControl ID="ucGoogleMapControl" runat="server" />
        </asp:Panel>
    </form>
</body>
</html>
