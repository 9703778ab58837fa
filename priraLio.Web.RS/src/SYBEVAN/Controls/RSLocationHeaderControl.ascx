<%@ Control Language="C#" Inherits="priraLio.Web.RS.SYBEVAN.Controls.LocationHeaderControl" %>
<%@ Register Src="~/RS/Controls/ModalViewMapControl.ascx" TagName="ModalViewMapControl" TagPrefix="uc" %>
<div class="locationHeader">
    Location # <asp:Label ID="lblLocationId" runat="server" />:
    <asp:Label ID="lblLocationFullAddress" runat="server" />
    <asp:LinkButton ID="lnkLocationHistory" runat="server" Text="History" OnClick="lnkLocationHistory_Click" CausesValidation="false" />
    <asp:LinkButton ID="lnkMapIt" runat="server" Text="Map It" OnClick="lnkMapIt_Click" CausesValidation="false" />
</div>
<uc:ModalViewMapControl ID="ucModalViewMapControl" runat="server" />
