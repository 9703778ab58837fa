<%@ Control Language="C#" Inherits="priraLio.Web.RS.SYBEVAN.Controls.ModalCallDetailControl" %>
<asp:LinkButton ID="lnkButtonFake" runat="server" />
<asp:Panel ID="pnlModalCallDetail" runat="server" CssClass="modalPopup">
    <asp:UpdatePanel ID="UpdatePanelCallDetail" runat="server">
        <ContentTemplate>
            <asp:Label ID="lblMessage" runat="server" />
            <asp:Panel ID="pnlCallDetail" runat="server">
                <table>
                    <tr><td>Location #</td><td><asp:TextBox ID="txtLocationId" runat="server" ReadOnly="true" /></td></tr>
                    <tr><td>Call #</td><td><asp:TextBox ID="txtCallId" runat="server" ReadOnly="true" /></td></tr>
                    <tr><td>Call Type</td><td><asp:DropDownList ID="ddlCallType" runat="server" /></td></tr>
                    <tr><td>Status</td><td><asp:DropDownList ID="ddlCallStatus" runat="server" /></td></tr>
                    <tr><td>Date</td><td><asp:TextBox ID="txtDate" runat="server" />
                        <asp:RequiredFieldValidator ID="RequiredField_CallDate" runat="server" ControlToValidate="txtDate" ErrorMessage="Date is required" Display="Dynamic" ValidationGroup="ModalCall" />
                        <ajaxToolkit:CalendarExtender ID="CalendarExtender_CallDate" runat="server" TargetControlID="txtDate" /></td></tr>
                    <tr><td>Time</td><td><asp:TextBox ID="txtTime" runat="server" />
                        <ajaxToolkit:MaskedEditExtender ID="MaskedEditExtender_CallTime" runat="server" TargetControlID="txtTime" Mask="99:99" MaskType="Time" AcceptAMPM="true" />
                        <ajaxToolkit:MaskedEditValidator ID="MaskedEditValidator_CallTime" runat="server" InvalidValueMessage="Time is invalid" ControlToValidate="txtTime" ControlExtender="MaskedEditExtender_CallTime" Display="Dynamic" ValidationGroup="ModalCall" /></td></tr>
                </table>
                <asp:Panel ID="pnlSubject" runat="server">
                    <asp:Label ID="lblSubject" runat="server" Text="Subject" />
                    <asp:TextBox ID="txtSubject" runat="server" MaxLength="150" />
                </asp:Panel>
                Description<br />
                <asp:TextBox ID="txtCallDescription" runat="server" TextMode="MultiLine" Rows="4" Columns="50" />
                <asp:Panel ID="pnlResponse" runat="server">
                    Response<br />
                    <asp:TextBox ID="txtCallResponse" runat="server" TextMode="MultiLine" Rows="4" Columns="50" />
                </asp:Panel>
            </asp:Panel>
            <asp:Button ID="btnEditCall" runat="server" Text="Edit" Visible="false" OnClick="btnEditCall_Click" CausesValidation="false" />
            <asp:Button ID="btnSaveCall" runat="server" Text="Save" Visible="false" OnClick="btnSaveCall_Click" ValidationGroup="ModalCall" />
            <asp:Button ID="btnDeleteCall" runat="server" Text="Delete" Visible="false" OnClick="btnDeleteCall_Click" CausesValidation="false" />
            <asp:Button ID="btnModalOK" runat="server" Text="Close" OnClick="btnModalOK_Click" CausesValidation="false" />
            <asp:Button ID="btnModalHidden" runat="server" Style="display:none" />
            <ajaxToolkit:ConfirmButtonExtender ID="cbe" runat="server" TargetControlID="btnDeleteCall" ConfirmText="Delete this service call?" />
            <asp:HiddenField ID="hfReturnURL" runat="server" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Panel>
<ajaxToolkit:ModalPopupExtender ID="mpeModalCallDetail" runat="server" TargetControlID="lnkButtonFake"
    PopupControlID="pnlModalCallDetail" BackgroundCssClass="modalBackground" />
