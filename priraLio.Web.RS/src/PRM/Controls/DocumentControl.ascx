<%@ Control Language="C#" Inherits="priraLio.Web.RS.PRM.Controls.DocumentControl" %>
<asp:HiddenField ID="hfCompanyId" runat="server" />
<asp:HiddenField ID="hfPropertyId" runat="server" />
<asp:Panel ID="pnlFileUpload" runat="server">
    File <asp:FileUpload ID="FileUpload1" runat="server" />
    Description <asp:TextBox ID="txtDescription" runat="server" />
    <asp:Button ID="btnSubmit" runat="server" Text="Upload" OnClick="btnSubmit_Click" />
    <asp:Label ID="lblMessage" runat="server" />
</asp:Panel>
<asp:GridView ID="gvDocuments" runat="server" AutoGenerateColumns="false" EmptyDataText="No documents.">
    <Columns>
        <asp:BoundField DataField="FileName" HeaderText="File" />
        <asp:BoundField DataField="Description" HeaderText="Description" />
        <asp:BoundField DataField="ContentLength" HeaderText="Size" />
        <asp:BoundField DataField="Audit_CreateDt" HeaderText="Uploaded" DataFormatString="{0:d}" />
        <asp:TemplateField>
            <ItemTemplate>
                <asp:Button ID="lnkDeleteAttachment" runat="server" Text="Delete" CommandName="DeleteAttachment" CommandArgument='<%# Eval("AttachmentId") %>' OnCommand="lnkDeleteAttachment_Click" />
            </ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
