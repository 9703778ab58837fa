<%@ Control Language="C#" Inherits="priraLio.Web.RS.Modules.RFQ.Controls.PublicRFQConfirmControl" %>
<p><asp:Label ID="lblMessage" runat="server" /></p>
