<%@ Control Language="C#" Inherits="priraLio.Web.RS.Bliss.Controls.SendMessage" %>
<%-- Compose a private message: the recipient's photo and name, the message and Send. --%>
<asp:HiddenField ID="hdnToUserId" runat="server" />
<div id="errorDiv" runat="server" class="error">The recipient could not be found.</div>
<table id="maintable" runat="server">
    <tr>
        <td><asp:ImageButton ID="imgToUser" runat="server" AlternateText="Photo" /></td>
        <td>To: <asp:LinkButton ID="lnkToUserName" runat="server" /></td>
    </tr>
    <tr>
        <td colspan="2">
            <asp:TextBox ID="TextBoxScrap" runat="server" TextMode="MultiLine" Rows="4" Columns="60" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="TextBoxScrap"
                ErrorMessage="Please enter a message." Display="Dynamic" ValidationGroup="SendMessage" />
        </td>
    </tr>
    <tr>
        <td colspan="2"><asp:Button ID="ButtonSend" runat="server" Text="Send" OnClick="ButtonSend_Click" ValidationGroup="SendMessage" /></td>
    </tr>
</table>
