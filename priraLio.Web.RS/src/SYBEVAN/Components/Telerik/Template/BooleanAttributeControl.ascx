<%@ Control Language="C#" Inherits="priraLio.Web.RS.SYBEVAN.Components.Telerik.Template.BooleanAttributeControl" %>
<asp:CheckBox ID="AttributeValue" runat="server" />
