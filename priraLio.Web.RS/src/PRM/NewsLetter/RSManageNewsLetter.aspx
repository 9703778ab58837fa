<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.PRM.NewsLetter.RSManageNewsLetter" Title="Manage News Letter" ValidateRequest="false" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <script type="text/javascript">
        function fnLaunchWin(url, name, w, h) { window.open(url, name, 'width=' + w + ',height=' + h + ',scrollbars=yes,resizable=yes'); return false; }
    </script>
    <asp:HiddenField ID="hfSelectedContactId" runat="server" />
    <asp:HiddenField ID="hfNewsLetterId" runat="server" />
    <asp:HiddenField ID="hfIsTemplate" runat="server" />
    <asp:UpdateProgress ID="UpdateProgress" runat="server"><ProgressTemplate>Working...</ProgressTemplate></asp:UpdateProgress>
    <p><asp:Label ID="lblMessage" runat="server" /></p>
    <asp:Panel ID="pnlBodyEditor" runat="server">
        <p>Template <asp:DropDownList ID="ddlTemplates" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlTemplate_OnSelectedIndexChanged" />
            News Letter <asp:DropDownList ID="ddlNewsLetters" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlNewsLetter_OnSelectedIndexChanged" /></p>
        <p>Title <asp:TextBox ID="txtNewsLetterTitle" runat="server" MaxLength="25" />
            <asp:RequiredFieldValidator ID="RequiredField_txtNewsLetterTitle" runat="server" ControlToValidate="txtNewsLetterTitle" ErrorMessage="Title is required" ValidationGroup="NewsLetter" /></p>
        <telerik:RadEditor ID="RadEditor1" runat="server" Width="700" Height="400" />
        <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" Visible="false" ValidationGroup="NewsLetter" />
        <asp:Button ID="btnPreview" runat="server" Text="Preview" Visible="false" CausesValidation="false" />
        <asp:Button ID="btnSendNewLetter" runat="server" Text="Send" OnClick="btnSendNewLetter_Click" Visible="false" CausesValidation="false" />
    </asp:Panel>
    <uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
</asp:Content>
