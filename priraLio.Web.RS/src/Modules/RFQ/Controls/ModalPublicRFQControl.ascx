<%@ Control Language="C#" Inherits="priraLio.Web.RS.Modules.RFQ.Controls.ModalPublicRFQControl" %>
<asp:LinkButton ID="lnkButtonFake" runat="server" />
<asp:Panel ID="pnlModalRFQControl" runat="server" CssClass="modalPopup">
    <asp:UpdatePanel ID="UpdatePanelRFQControl" runat="server">
        <ContentTemplate>
            <asp:ImageButton ID="btnModalOK" runat="server" AlternateText="Close" OnClick="btnModalOK_Click" />
            <asp:HiddenField ID="hfIsDirty" runat="server" />
            <asp:HiddenField ID="hfRFQID" runat="server" />
            <p><asp:Label ID="lblMessage" runat="server" /></p>
            <table>
                <tr><td>Industry</td><td><asp:DropDownList ID="ddlIndustryType" runat="server" /></td></tr>
                <tr><td>Bid Close Date</td><td><asp:TextBox ID="txtCloseDate" runat="server" />
                    <ajaxToolkit:CalendarExtender ID="CalendarExtender_CloseDate" runat="server" TargetControlID="txtCloseDate" /></td></tr>
                <tr><td>Contact Name</td><td><asp:TextBox ID="txtContactName" runat="server" /></td></tr>
                <tr><td>Mobile</td><td><asp:TextBox ID="txtMobile" runat="server" /></td></tr>
                <tr><td>Office</td><td><asp:TextBox ID="txtOffice" runat="server" /></td></tr>
                <tr><td>E-mail</td><td><asp:TextBox ID="txtEmail" runat="server" /></td></tr>
                <tr><td>Subject</td><td><asp:TextBox ID="txtSubject" runat="server" /></td></tr>
                <tr><td>Additional Instruction</td><td><asp:TextBox ID="txtAdditionalInstruction" runat="server" TextMode="MultiLine" /></td></tr>
                <tr><td>Term</td><td><asp:TextBox ID="txtTerm" runat="server" TextMode="MultiLine" /></td></tr>
                <tr><td>Description</td><td><asp:TextBox ID="txtDescription" runat="server" TextMode="MultiLine" /></td></tr>
            </table>
            <asp:Panel ID="pnlToken" runat="server">
                <p>Type the RFQ Token <b><asp:Label ID="lblRFQToken" runat="server" /></b> here: <asp:TextBox ID="txtRFQToken" runat="server" /></p>
            </asp:Panel>
            <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
            <asp:Button ID="btnDelete" runat="server" Text="Delete" OnClick="btnDelete_Click" />
            <asp:Button ID="btnReturn" runat="server" Text="Return" />
            <asp:Button ID="btnModalHidden" runat="server" Style="display:none" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Panel>
<ajaxToolkit:ModalPopupExtender ID="mpeModalRFQControl" runat="server" TargetControlID="lnkButtonFake"
    PopupControlID="pnlModalRFQControl" CancelControlID="btnReturn" BackgroundCssClass="modalBackground" />
