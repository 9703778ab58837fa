<%@ Control Language="C#" Inherits="priraLio.Web.RS.SYBEVAN.Components.GoogleMap.GoogleMapControl" %>
<artem:GoogleMap ID="GoogleMap1" runat="server" Width="600" Height="400" Zoom="12" />
