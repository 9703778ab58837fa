<%@ Control Language="C#" Inherits="priraLio.Web.RS.Controls.ModalManagePermissionControl" %>
<asp:LinkButton ID="lnkButtonFake" runat="server" />
<asp:Panel ID="pnlModalManagePermission" runat="server" CssClass="modalPopup">
    <asp:UpdatePanel ID="UpdatePanelManagePermission" runat="server">
        <ContentTemplate>
            <asp:ImageButton ID="btnModalOK" runat="server" AlternateText="Close" OnClick="btnModalOK_Click" />
            <h3><asp:Label ID="lblManagePermissionHeader" runat="server" Text="Manage Permission" /></h3>
            <p>Employee ID <asp:Label ID="lblEmployeeID" runat="server" />:
                <asp:Label ID="lblFirstName" runat="server" /> <asp:Label ID="lblLastName" runat="server" />
                (<asp:Label ID="lblEmail" runat="server" />)</p>
            <p><asp:CheckBox ID="chkEnableLogin" runat="server" Text="Enable Login" />
                <asp:CheckBox ID="chkIsActive" runat="server" Text="Active" /></p>
            <p>PIN <asp:TextBox ID="txtPIN" runat="server" MaxLength="15" />
                <asp:Button ID="btnCheckPIN" runat="server" Text="Check PIN" OnClick="btnCheckPIN_Click" />
                <asp:Label ID="lblPINMessage" runat="server" /></p>
            <p><asp:Button ID="btnSendRegistrationNotification" runat="server" Text="Send Registration Notification" OnClick="btnSendRegistrationNotification_Click" /></p>
            <asp:RadioButtonList ID="rdlEmployeeGroup" runat="server" RepeatDirection="Horizontal" />
            <p><asp:CheckBox ID="chkIsGroupLead" runat="server" Text="Group Lead" />
                <asp:CheckBox ID="chkCanRead" runat="server" Text="Read" />
                <asp:CheckBox ID="chkCanWrite" runat="server" Text="Write" />
                <asp:CheckBox ID="chkCanDelete" runat="server" Text="Delete" /></p>
            <asp:Button ID="btnSavePermission" runat="server" Text="Save" OnClick="btnSavePermission_Click" />
            <asp:Button ID="btnReturn" runat="server" Text="Return" OnClick="btnModalOK_Click" />
            <asp:Button ID="btnModalHidden" runat="server" Style="display:none" />
            <asp:HiddenField ID="hfReturnURL" runat="server" />
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdateProgress ID="UpdateProgress" runat="server" AssociatedUpdatePanelID="UpdatePanelManagePermission">
        <ProgressTemplate>Working...</ProgressTemplate>
    </asp:UpdateProgress>
</asp:Panel>
<ajaxToolkit:ModalPopupExtender ID="mpeModalManagePermission" runat="server" TargetControlID="lnkButtonFake"
    PopupControlID="pnlModalManagePermission" BackgroundCssClass="modalBackground" />
