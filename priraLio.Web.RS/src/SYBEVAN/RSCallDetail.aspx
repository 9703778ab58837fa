<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.SYBEVAN.RSCallDetail" Title="Service Call Detail" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/CallDetailControl.ascx" TagName="CallDetailControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/LocationCallListControl.ascx" TagName="LocationCallListControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <asp:HiddenField ID="hfSelectedCallId" runat="server" />
    <asp:Panel ID="pnlCallDetail" runat="server">
        <uc:CallDetailControl ID="ucCallDetailControl" runat="server" />
    </asp:Panel>
    <asp:Button ID="lnkAddLocation" runat="server" Text="Add Location" OnClick="btnAddLocation_Click" CausesValidation="false" />
    <asp:Panel ID="pnlLocation" runat="server">
        <uc:LocationCallListControl ID="ucLocationCallListControl" runat="server" />
    </asp:Panel>
    <uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
</asp:Content>
