<%@ Control Language="C#" Inherits="priraLio.Web.RS.CRM.Controls.AttachmentControl" %>
<asp:HiddenField ID="hfCompanyId" runat="server" />
<asp:HiddenField ID="hfAccountId" runat="server" />
<asp:Panel ID="pnlFileUpload" runat="server">
    <p>File <asp:FileUpload ID="FileUpload1" runat="server" />
        Description <asp:TextBox ID="txtDescription" runat="server" MaxLength="155" />
        <asp:Button ID="btnSubmit" runat="server" Text="Upload" OnClick="btnSubmit_Click" CausesValidation="false" /></p>
    <p><asp:Label ID="Label1" runat="server" /></p>
</asp:Panel>
<asp:GridView ID="gvAttachments" runat="server" AutoGenerateColumns="false" EmptyDataText="No attachments.">
    <Columns>
        <asp:HyperLinkField DataTextField="FileName" DataNavigateUrlFields="FilePath" HeaderText="File" />
        <asp:BoundField DataField="Description" HeaderText="Description" />
        <asp:BoundField DataField="ContentLength" HeaderText="Size" />
        <asp:TemplateField>
            <ItemTemplate>
                <asp:LinkButton ID="lnkDeleteAttachment" runat="server" Text="Delete" CommandArgument='<%# Eval("AttachmentId") %>' OnCommand="lnkDeleteAttachment_Click" />
            </ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
