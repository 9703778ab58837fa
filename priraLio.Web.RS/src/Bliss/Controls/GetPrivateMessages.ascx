<%@ Control Language="C#" Inherits="priraLio.Web.RS.Bliss.Controls.GetPrivateMessages" %>
<%-- Private message threads of the signed-in user: each with its replies, a reply box and delete buttons. --%>
<asp:HiddenField ID="hdnOP_SSoToken" runat="server" />
<asp:HiddenField ID="hdnOP_LoggedInUserId" runat="server" />
<asp:HiddenField ID="hdnOP_CompanyID" runat="server" />
<asp:HiddenField ID="hdnOP_UserName" runat="server" />
<asp:HiddenField ID="hdnOP_ImageName" runat="server" />
<div id="divsuccess" runat="server" class="success" visible="false"></div>
<div id="diverror" runat="server" class="error" visible="false"></div>
<asp:GridView ID="GridViewWallPosts" runat="server" AutoGenerateColumns="false" ShowHeader="false" AllowPaging="true" PageSize="5"
    EmptyDataText="No messages." OnRowCommand="GridViewWallPosts_RowCommand" OnRowDataBound="GridViewWallPosts_RowDataBound"
    OnPageIndexChanging="GridViewWallPosts_PageIndexChanging">
    <Columns>
        <asp:TemplateField>
            <ItemTemplate>
                <asp:HiddenField ID="hdnID" runat="server" Value='<%# Eval("ID") %>' />
                <div class="post">
                    <img id="imgSend" runat="server" src="~/RS/Bliss/Images/received.png" alt="From" visible="false" />
                    <img id="imgReceive" runat="server" src="~/RS/Bliss/Images/sent.png" alt="To" visible="false" />
                    <span id="spnLnkUser" runat="server"><b><%# HttpUtility.HtmlEncode(Eval("PostedBy.Name")) %></b></span>:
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
