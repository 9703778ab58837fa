<%@ Control Language="C#" Inherits="priraLio.Web.RS.Bliss.Controls.GetWallPosts" %>
<%-- The company wall: a new post, and the company's posts with their replies, reply boxes and delete buttons. --%>
<asp:HiddenField ID="hdnOP_SSoToken" runat="server" />
<asp:HiddenField ID="hdnOP_LoggedInUserId" runat="server" />
<asp:HiddenField ID="hdnOP_ProfileUserId" runat="server" />
<asp:HiddenField ID="hdnOP_CompanyID" runat="server" />
<asp:HiddenField ID="hdnOP_UserName" runat="server" />
<asp:HiddenField ID="hdnOP_ImageName" runat="server" />
<div id="divsuccess" runat="server" class="success" visible="false"></div>
<div id="diverror" runat="server" class="error" visible="false"></div>
<asp:Panel ID="pnlPostSection" runat="server" Visible="false">
    <asp:TextBox ID="TextBoxScrap" runat="server" TextMode="MultiLine" Rows="3" Columns="60" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="TextBoxScrap"
        ErrorMessage="Please enter a message." Display="Dynamic" ValidationGroup="PostScrap" />
    <asp:Button ID="ButtonPostScrap" runat="server" Text="Post" OnClick="ButtonPostScrap_Click" ValidationGroup="PostScrap" />
</asp:Panel>
<asp:GridView ID="GridViewWallPosts" runat="server" AutoGenerateColumns="false" ShowHeader="false" AllowPaging="true" PageSize="5"
    EmptyDataText="No posts." OnRowCommand="GridViewWallPosts_RowCommand" OnRowDataBound="GridViewWallPosts_RowDataBound"
    OnPageIndexChanging="GridViewWallPosts_PageIndexChanging">
    <Columns>
        <asp:TemplateField>
            <ItemTemplate>
                <asp:HiddenField ID="hdnID" runat="server" Value='<%# Eval("ID") %>' />
                <div class="post">
                    <b><%# HttpUtility.HtmlEncode(Eval("PostedBy.Name")) %></b>:
                    <span class="message"><%# Eval("Message") %></span>
                    <span class="date"><%# Eval("SendDate", "{0:g}") %></span>
                    <asp:ImageButton ID="imgDeleteMainPost" runat="server" CommandName="DeleteMainPost" AlternateText="Delete"
                        ImageUrl="~/RS/Bliss/Images/delete.png" />
                </div>
                <asp:GridView ID="rptUserDetails" runat="server" AutoGenerateColumns="false" ShowHeader="false" AllowPaging="true" PageSize="10"
                    OnRowCommand="rptUserDetails_ItemCommand" OnRowDataBound="rptUserDetails_ItemDataBound"
                    OnPageIndexChanging="rptUserDetails_PageIndexChanging">
                    <Columns>
                        <asp:TemplateField>
                            <ItemTemplate>
                                <table><tr id="itemRow" runat="server">
                                    <td><b><%# HttpUtility.HtmlEncode(Eval("PostedBy.Name")) %></b>: <span class="reply"><%# Eval("Message") %></span></td>
                                    <td><asp:ImageButton ID="imgDeletePost" runat="server" CommandName="DeletePost" CommandArgument='<%# Eval("ID") %>'
                                        AlternateText="Delete" ImageUrl="~/RS/Bliss/Images/delete.png" /></td>
                                </tr></table>
                            </ItemTemplate>
                        </asp:TemplateField>
                    </Columns>
                </asp:GridView>
                <asp:TextBox ID="txtReply" runat="server" TextMode="MultiLine" Rows="2" Columns="50" />
                <asp:RequiredFieldValidator ID="reqReply" runat="server" ControlToValidate="txtReply" ErrorMessage="Please enter a reply." Display="Dynamic" />
                <asp:Button ID="btnReply" runat="server" Text="Reply" CommandName="Reply" />
            </ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
