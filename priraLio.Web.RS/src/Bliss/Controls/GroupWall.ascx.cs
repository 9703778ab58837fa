/*
 * Renders a group message wall as a user control: it checks an SSO token, shows top-level posts
 * with nested replies in two levels of GridView, and lets members post, reply and delete. The
 * first request validates the token and group membership, stores the user and settings in hidden
 * fields and ViewState, and binds the wall. Later postbacks read those values back. Each command
 * handler writes through PostService and then rebinds the affected grid. The Enableuser flag is
 * recomputed by EnableUser inside every bind, and the row data-bound handlers read it to enable or
 * disable the reply and delete controls.
 */
namespace priraLio.Web.RS.Bliss.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    using com.Bliss;
    using com.Bliss.Infrastructure;
    using com.Bliss.ServiceFacade.Post.Request;
    using com.Bliss.ServiceFacade.User.Request;
    using com.Bliss.Services;
    using com.Bliss.UI.Common;

    /// <summary>
    /// Group Info posting and page refresh is handled within this control.
    /// </summary>
    public class GroupWall : UserControlBase
    {

        protected HiddenField hdnOP_SSoToken;
        protected HiddenField hdnOP_LoggedInUserId;
        protected HiddenField hdnOP_CompanyID;
        protected HiddenField hdnOP_UserName;
        protected HiddenField hdnOP_ImageName;
        protected HiddenField hdnOP_GroupID;
        protected HiddenField hdnOP_IsConsolidated;


        protected HtmlGenericControl divsuccess;
        protected HtmlGenericControl diverror;
        protected HtmlTable tblConsolidatedGroupsView;

        protected DropDownList ddlConsolidatedGroupsView;
        protected Panel pnlPostSection;

        protected TextBox TextBoxScrap;

        protected RequiredFieldValidator RequiredFieldValidator1;
        protected Button ButtonPostScrap;

        protected GridView GridViewWallPosts;

        /// <summary>
        /// Not persisted, so it is false at the start of every request until EnableUser sets it.
        /// Both bind methods call EnableUser before DataBind so that the row handlers see the
        /// current value.
        /// </summary>
        private bool Enableuser = false;

        /// <summary>
        /// Kept in a hidden field so it survives postbacks. Any text that bool.TryParse rejects,
        /// including an empty value, reads as false.
        /// </summary>
        public bool IsConsolidated
        {
            get
            {
                bool result = false;
                bool.TryParse(hdnOP_IsConsolidated.Value, out result);

                return result;
            }
            set
            {
                hdnOP_IsConsolidated.Value = value.ToString();
            }
        }

        /// <summary>
        /// Groups for which the wall has to be shown
        /// </summary>
        public int GroupID
        {
            // Text that is not an integer reads as 0, which Page_Load treats as "no group given"
            // in single-group mode.
            get
            {
                int result = 0;
                int.TryParse(hdnOP_GroupID.Value, out result);

                return result;
            }
            set
            {
                hdnOP_GroupID.Value = value.ToString();
            }
        }

        /// <summary>
        /// The getter reads only ViewState and returns 0 when nothing was stored. The setter also
        /// copies the id into a hidden field, so the page markup can see it.
        /// </summary>
        public int OP_LoggedInUserId
        {
            get
            {
                object result = ViewState["OP_LoggedInUserId"];

                return result == null ? 0 : (int)result;
            }
            set
            {
                ViewState["OP_LoggedInUserId"] = value;
                hdnOP_LoggedInUserId.Value = value.ToString();
            }
        }

        public string OP_SSOToken
        {
            get
            {
                return hdnOP_SSoToken.Value;
            }
            set
            {
                hdnOP_SSoToken.Value = value;
            }
        }

        private int OP_CompanyID
        {
            get
            {
                int result = 0;
                int.TryParse(hdnOP_CompanyID.Value, out result);

                return result;
            }
            set
            {
                hdnOP_CompanyID.Value = value.ToString();
            }
        }

        private string OP_UserName
        {
            get
            {
                return hdnOP_UserName.Value;
            }
            set
            {
                hdnOP_UserName.Value = value;
            }
        }

        private string OP_ImageName
        {
            get
            {
                return hdnOP_ImageName.Value;
            }
            set
            {
                hdnOP_ImageName.Value = value;
            }
        }

        /// <summary>
        /// In consolidated mode the user is always enabled. Otherwise the user's status in GroupID
        /// decides: no record, Pending or Blocked gives false, and Member gives true. Any other
        /// status leaves the flag as it was, which is false on a fresh request.
        /// </summary>
        private void EnableUser()
        {
            if (this.IsConsolidated)
            {
                Enableuser = true;
            }
            else
            {
                UserService userService = new UserService();
                var response = userService.GetGroupStatus(new GetGroupStatusRequest { GroupId = this.GroupID, UserId = this.OP_LoggedInUserId });
                var userGroup = response.Data;
                if (userGroup == null)
                {
                    Enableuser = false;
                }
                else if (userGroup.Status == Invitaion.Pending.ToString() || userGroup.Status == Invitaion.Blocked.ToString())
                {
                    Enableuser = false;
                }
                else if (userGroup.Status == Invitaion.Member.ToString())
                {
                    Enableuser = true;
                }
            }     
        }

        /// <summary>
        /// Runs its checks only on the first request. Postbacks depend on the hidden fields and
        /// ViewState filled here, so the SSO token and settings must be set on the control before
        /// it loads.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.IsPostBack)
            {
                this.ClearMessage();
                //Authenticate User with SSO Token
                if (this.OP_SSOToken == string.Empty)
                {
                    // An empty token stops the load here, so no identity is stored and the wall is
                    // not bound.
                    this.ExceptionMessage = "User Token propertiey not set.";
                }
                else
                {
                    IUserService userService = new UserService();
                    var response = userService.ValidateUserSsoToken(new ValidateUserSsoTokenRequest
                    {
                        SsoToken = this.OP_SSOToken
                    });

                    if (response.Data == null)
                    {
                        this.ExceptionMessage = "Invalid User Token provided";
                    }
                    else
                    {
                        // Copies the identity from the validated token into hidden fields and
                        // ViewState, where every later postback reads it.
                        this.OP_CompanyID = response.Data.CompanyID;
                        this.OP_LoggedInUserId = response.Data.ID;
                        this.OP_UserName = response.Data.Email;
                        this.OP_ImageName = response.Data.ImageName;

                        bool b = false;
                        try
                        {
                            b = this.IsConsolidated;
                        }
                        catch (Exception)
                        {
                            this.ExceptionMessage = "Invalid value for IsConsolidated property";
                            return;
                        }

                        // Single-group mode needs a nonzero GroupID and a membership record that
                        // is not Blocked. A Pending user passes this check, sees the wall, and is
                        // later kept read-only by EnableUser.
                        if (!this.IsConsolidated)
                        {
                            if (this.GroupID == 0)
                            {
                                this.ExceptionMessage = "GroupID is not provided as IsConsolidated property is set to false";
                                return;
                            }
                            else
                            {
                                UserService userService_new = new UserService();
                                var userService_new_response = userService_new.GetGroupStatus(new GetGroupStatusRequest { GroupId = this.GroupID, UserId = this.OP_LoggedInUserId });
                                var userGroup = userService_new_response.Data;
                                if (userGroup == null)
                                {
                                    this.ExceptionMessage = "User doesn't belong to this group";
                                    return;
                                }
                                else if (userGroup.Status == Invitaion.Blocked.ToString())
                                {
                                    this.ExceptionMessage = "User doesn't belong to this group";
                                    return;
                                }
                            }
                        }
                       
                        if (this.IsConsolidated)
                        {
                            // AutoPostBack stays off while the list is rebuilt and is turned back
                            // on once the items are in place.
                            ddlConsolidatedGroupsView.AutoPostBack = false;
                            userService = new UserService();
                            var responseUserGroups = userService.GetUserGroups(new GetUserGroupsRequest { UserId = this.OP_LoggedInUserId });
                            List<IGroup> groupsOfUser = responseUserGroups.DataCollection.ToList();
                            ddlConsolidatedGroupsView.DataSource = groupsOfUser;
                            ddlConsolidatedGroupsView.DataBind();
                            // "All" has the value 0 and sits first, so it is the selection on
                            // first load. BindGrid and the other handlers treat "0" as "every
                            // group of the user".
                            ddlConsolidatedGroupsView.Items.Insert(0, new ListItem("All", "0"));
                            ddlConsolidatedGroupsView.AutoPostBack = true;
                            // In consolidated mode the post box stays hidden until a specific
                            // group is chosen, because a new post needs a single group id.
                            pnlPostSection.Visible = false;
                            tblConsolidatedGroupsView.Visible = true;
                        }
                        else
                        {
                            pnlPostSection.Visible = true;
                            tblConsolidatedGroupsView.Visible = false;
                        }
                        
                        this.BindGrid();
                        // This must follow BindGrid, because BindGrid is where EnableUser sets the
                        // flag.
                        pnlPostSection.Enabled = Enableuser;
                    }
                }
            }
        }

        /// <summary>
        /// Posts a new top-level message (ToPostID null) to the selected group. Any failure,
        /// including a non-numeric dropdown value, is shown as the error message instead of being
        /// thrown.
        /// </summary>
        protected void ButtonPostScrap_Click(object sender, EventArgs e)
        {
            this.ClearMessage();
            try
            {
                IPostService postService = new PostService();
                int groupID = 0;
                if (IsConsolidated)
                {
                    groupID = Convert.ToInt32(ddlConsolidatedGroupsView.SelectedValue);
                }
                else
                {
                    groupID = this.GroupID;
                }

                // Posts the text as converted by GetLineBreaks rather than the raw text box
                // content.
                string messageText = this.GetLineBreaks(TextBoxScrap.Text);

                postService.Post(new PostRequest() { FromUserID = this.OP_LoggedInUserId, ToPostID = null, Message = messageText, GroupId = groupID });
                TextBoxScrap.Text = "";
                this.BindGrid();
            }
            catch (Exception ex)
            {
                this.ExceptionMessage = ex.Message;
            }
        }

        #region Properties

        /// <summary>
        /// Collects the group ids to show, loads their posts, and orders them for display. For
        /// example, with dropdown items All/0, 5 and 9 and "All" selected, the ids are [5, 9]; with
        /// 9 selected they are [9].
        /// </summary>
        private void BindGrid()
        {
            IPostService postService = new PostService();
            List<int> grps = new List<int>();
            if (IsConsolidated)
            {
                if (ddlConsolidatedGroupsView.SelectedValue == "0")
                {
                    foreach (ListItem li in ddlConsolidatedGroupsView.Items)
                    {
                        if (li.Value != "0")
                        {
                            grps.Add(Convert.ToInt32(li.Value));
                        }
                    }
                }
                else
                {
                    grps.Add(Convert.ToInt32(ddlConsolidatedGroupsView.SelectedValue));
                }
            }
            else
            {
                grps.Add(this.GroupID);
            }
            var response = postService.GetGroupMessages(new GetGroupMessageRequest { GroupIds = grps });
            List<IPost> allPosts = response.DataCollection.ToList();
            // Replies inside each post are sorted oldest first, while the posts themselves are
            // sorted newest first. GridViewWallPosts_RowDataBound binds each post's Comments to
            // its nested grid in this order.
            allPosts.ForEach(p => p.Comments = p.Comments.OrderBy(q => q.SendDate).ToList());
            allPosts = allPosts.OrderByDescending(p => p.SendDate).ToList();

            GridViewWallPosts.PageIndex = GridViewWallPosts.PageIndex;
            // Must run before DataBind, because the row data-bound handlers fired by DataBind read
            // Enableuser.
            EnableUser();
            GridViewWallPosts.DataSource = allPosts;
            GridViewWallPosts.DataBind();
        }

        /// <summary>
        /// Reloads the replies of one parent post from the service into a nested grid, oldest
        /// first. It is used after a reply is added or deleted and when the nested grid changes
        /// page.
        /// </summary>
        private void BindGridToChild(GridView childGridView, int ParentID)
        {
            IPostService postService = new PostService();
            var response = postService.GetChildPosts(new GetChildPostRequest { ParentId = ParentID });
            List<IPost> allPosts = response.DataCollection.ToList();
            allPosts =allPosts.OrderBy(p => p.SendDate).ToList();

            childGridView.PageIndex = childGridView.PageIndex;
            EnableUser();
            childGridView.DataSource = allPosts;
            childGridView.DataBind();
        }

        #endregion

        /// <summary>
        /// Handles the delete button in a nested reply grid. It deletes the reply only if it is
        /// still a child of the parent post and the current user wrote it or wrote the parent, then
        /// rebinds that nested grid either way.
        /// </summary>
        protected void rptUserDetails_ItemCommand(object source, GridViewCommandEventArgs e)
        {
            if (e.CommandName.Equals("DeletePost"))
            {
                int PostId = Convert.ToInt32(e.CommandArgument);
                var post = new PostService();
                // Both lookups climb a fixed number of parent controls: six levels from the button
                // to the nested grid and eight to the outer post row. They depend on the exact
                // nesting in the markup, and a changed template breaks the casts.
                GridView gv = ((((ImageButton)e.CommandSource).Parent).Parent).Parent.Parent.Parent.Parent as GridView;
                GridViewRow gr = (((e.CommandSource as ImageButton).Parent).Parent).Parent.Parent.Parent.Parent.Parent.Parent as GridViewRow;
                // The hdnID field in the outer row holds the id of the parent post whose replies
                // are shown.
                HiddenField hdnID = gr.FindControl("hdnID") as HiddenField;
                // As the delete image is shown: only the reply's author or the author of the post it answers deletes it.
                if (post.GetChildPosts(new GetChildPostRequest { ParentId = int.Parse(hdnID.Value) }).DataCollection.Any(p => p.ID == PostId && (p.PostedBy.ID == this.OP_LoggedInUserId || p.Parent.PostedBy.ID == this.OP_LoggedInUserId)))
                    post.DeletePost(new DeletePostRequest { PostID = PostId });
                this.BindGridToChild(gv, int.Parse(hdnID.Value));
            }
        }

        // To Show Delete Image Only for the users Posts
        public void rptUserDetails_ItemDataBound(object sender, GridViewRowEventArgs e)
        {
            GridViewRow item = e.Row;
            ImageButton imgDeletePost = item.FindControl("imgDeletePost") as ImageButton;
            if (imgDeletePost != null)
            {
                // The client-side confirm returns false when the user cancels, which stops the
                // postback.
                imgDeletePost.Attributes.Add("onclick", "javascript:return " + "confirm('Are you sure that you want to delete this Reply ?')");
                imgDeletePost.Enabled = Enableuser;
                IPost iItemToShow = (IPost)item.DataItem;
                // Shows the delete button to the reply's author and to the author of the post it
                // answers, matching the check in rptUserDetails_ItemCommand.
                if( iItemToShow.PostedBy.ID == this.OP_LoggedInUserId || iItemToShow.Parent.PostedBy.ID == this.OP_LoggedInUserId)
                {
                    imgDeletePost.Visible = true;
                }
                else
                {
                    imgDeletePost.Visible = false;
                }
            }
            // Data rows get a hover highlight. This code expects every data row template to
            // contain a row with the id itemRow.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                var row = e.Row.FindControl("itemRow") as HtmlTableRow;
                string js
                    = "this.style.backgroundColor='#F0F3F4'";
                row.Attributes["onmouseover"] = js;
                js = "this.style.backgroundColor='Transparent'";
                row.Attributes["onmouseout"] = js;
            }
        }

        // method showing the code-behind logic for databinding the Gridview
        protected void rptUserDetails_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            // The sender is the nested reply grid. Its Parent.Parent is the outer post row, which
            // carries the parent post id in hdnID.
            GridView objGridView = (GridView)sender;
            GridViewRow itemRow = ((GridView)sender).Parent.Parent as GridViewRow;
            HiddenField hdnID = itemRow.FindControl("hdnID") as HiddenField;

            objGridView.PageIndex = e.NewPageIndex;
                    
            this.BindGridToChild(objGridView, int.Parse(hdnID.Value));
        }

        /// <summary>
        /// Handles Reply and DeleteMainPost from the outer wall rows. Other command names, such as
        /// paging, fall through unhandled.
        /// </summary>
        protected void GridViewWallPosts_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            GridViewRow gvRow = null;
            HiddenField hdnID = null;
            int ParentID = 0;

            if (e.CommandName == "Reply")
            {
                // The NamingContainer of the Reply button is the outer GridViewRow, so FindControl
                // searches only that post's own controls.
                gvRow = (GridViewRow)((Button)e.CommandSource).NamingContainer;
                hdnID = gvRow.FindControl("hdnID") as HiddenField;
                if (hdnID != null)
                {
                    ParentID = Convert.ToInt32(hdnID.Value);
                    var txtReply = gvRow.FindControl("txtReply") as TextBox;
                    if (txtReply != null)
                    {
                        var replyText = txtReply.Text;
                        IPostService postService = new PostService();
                        int groupID = 0;
                        // The reply goes to the dropdown's group in consolidated mode, otherwise
                        // to GroupID. With "All" selected the value is 0.
                        if (IsConsolidated)
                        {
                            groupID = Convert.ToInt32(ddlConsolidatedGroupsView.SelectedValue);
                        }
                        else
                        {
                            groupID = this.GroupID;
                        }
                        postService.Post(new PostRequest() { FromUserID = this.OP_LoggedInUserId, ToPostID = ParentID, Message = GetLineBreaks(replyText), GroupId = groupID });
                        var rptUserDetails = gvRow.FindControl("rptUserDetails") as GridView;
                        if ( rptUserDetails != null )
                        {
                            // PageCount is one past the last zero-based page index. It is set
                            // before the rebind, whose oldest-first sort places the new reply
                            // last.
                            rptUserDetails.PageIndex = rptUserDetails.PageCount;
                            this.BindGridToChild(rptUserDetails, ParentID);
                        }
                        txtReply.Text = "";
                    }
                }
            }
            else if (e.CommandName == "DeleteMainPost")
            {
                gvRow = (GridViewRow)((ImageButton)e.CommandSource).NamingContainer;
                hdnID = gvRow.FindControl("hdnID") as HiddenField;
                if (hdnID != null)
                {
                    // The post id comes from the CommandArgument that
                    // GridViewWallPosts_RowDataBound copied from the row's hdnID.
                    ParentID = Convert.ToInt32(((ImageButton)e.CommandSource).CommandArgument);
                    var post = new PostService();
                    post.DeletePost(new DeletePostRequest { PostID = ParentID });
                    this.BindGrid();
                }
            }
        }

        /// <summary>
        /// Sets up each wall row: the delete button for the post's author, the nested reply grid,
        /// the group label in the "All" view, and reply controls tied to Enableuser.
        /// </summary>
        protected void GridViewWallPosts_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            GridViewRow item = e.Row;
            IPost iItemToShow = (IPost)item.DataItem;
            ImageButton imgDeleteMainPost = item.FindControl("imgDeleteMainPost") as ImageButton;
            if (imgDeleteMainPost != null)
            {
                imgDeleteMainPost.Attributes.Add("onclick", "javascript:return " + "confirm('Are you sure that you want to delete this Post ?')");
                imgDeleteMainPost.Enabled = Enableuser;
                HiddenField hdnPostID = item.FindControl("hdnID") as HiddenField;
                if (hdnPostID != null)
                {
                    imgDeleteMainPost.CommandArgument = hdnPostID.Value;
                }
                // Only the post's own author sees the main delete button. Reply authors get no
                // such right on the parent post.
                if (iItemToShow.PostedBy.ID == this.OP_LoggedInUserId)
                {
                    imgDeleteMainPost.Visible = true;
                }
                else
                {
                    imgDeleteMainPost.Visible = false;
                }
            }

            var rptUserDetails = item.FindControl("rptUserDetails") as GridView;
            if (rptUserDetails !=null)
            {
                // Comments were already sorted oldest first in BindGrid, so the nested grid shows
                // them in that order without another sort.
                rptUserDetails.DataSource = iItemToShow.Comments;
                rptUserDetails.DataBind();
            }

            HtmlImage imgForGroup = item.FindControl("imgForGroup") as HtmlImage;
            HtmlGenericControl spnLnkGroup = item.FindControl("spnLnkGroup") as HtmlGenericControl;
            if (imgForGroup != null && spnLnkGroup != null)
            {
                // The group name is shown only in consolidated mode with "All" selected, where
                // posts from several groups are mixed. This costs one GetGroup call per row.
                if (IsConsolidated)
                {
                    if (ddlConsolidatedGroupsView.SelectedValue == "0")
                    {
                        UserService userService = new UserService();
                        var response = userService.GetGroup(new GetGroupRequest { GroupId = iItemToShow.GroupId.Value });
                        IGroup postGroup = response.Data;
                        if (postGroup != null)
                        {
                            imgForGroup.Visible = true;
                            // The group name is HTML-encoded because it is written as raw
                            // InnerHtml.
                            spnLnkGroup.InnerHtml = "<b>" + Server.HtmlEncode(postGroup.GroupName) + "</b>";
                        }
                    }
                    else
                    {
                        imgForGroup.Visible = false;
                    }
                }
                else
                {
                    imgForGroup.Visible = false;
                }
            }
            RequiredFieldValidator reqReply = item.FindControl("reqReply") as RequiredFieldValidator;
            Button btnReply = item.FindControl("btnReply") as Button;
            if (btnReply != null)
            {
                btnReply.Enabled = Enableuser;
                var txtReply = item.FindControl("txtReply") as TextBox;
                txtReply.Enabled = Enableuser;
                // Each row gets its own new validation group, so a Reply click validates only that
                // row's reply box. For example, replying in row 2 does not trip the required-field
                // validator of row 1.
                string ValidationGroupId = Guid.NewGuid().ToString();
                btnReply.ValidationGroup = ValidationGroupId;
                reqReply.ValidationGroup = ValidationGroupId;
            }
        }

        /// <summary>
        /// Sets the requested page and then rebinds, because the grid is bound from an in-memory
        /// list that is not kept across postbacks.
        /// </summary>
        protected void GridViewWallPosts_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            GridViewWallPosts.PageIndex = e.NewPageIndex;
            this.BindGrid();
        }

        /// <summary>
        /// Rebinds for the newly chosen group and shows the post box only when a specific group is
        /// selected, since a post needs a single group id.
        /// </summary>
        protected void ddlConsolidatedGroupsView_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.BindGrid();
            if (ddlConsolidatedGroupsView.SelectedValue == "0")
            {
                pnlPostSection.Visible = false;
            }
            else
            {
                pnlPostSection.Visible = true;
            }
        }


    }
}
