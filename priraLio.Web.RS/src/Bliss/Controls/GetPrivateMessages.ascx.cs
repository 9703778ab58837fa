/*
 * Shows the signed-in user's private message threads in a paged outer grid, with the replies to
 * each thread in a nested grid inside its row. On first load the SSO token is checked through the
 * user service, and the user's id, company, email and image name are stored on the control before
 * the threads are bound. Row commands send a reply, delete a thread or delete a reply, and then
 * rebind the grid they changed. Each delete first reloads the user's private posts and goes ahead
 * only if the id is found among them. Every service call creates its own post or user service
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using com.Bliss.Services;
using com.Bliss;
using System.Data;
using com.Bliss.Infrastructure;
using com.Bliss.ServiceFacade.User.Request;


namespace priraLio.Web.RS.Bliss.Controls
{
    public class GetPrivateMessages : com.Bliss.UI.Common.UserControlBase
    {
        #region Control Rendering Properties - start

        /// <summary>
        /// These hidden fields carry the user's values in the rendered page, so postbacks can read
        /// them back without checking the token again.
        /// </summary>
        protected HiddenField hdnOP_SSoToken;
        protected HiddenField hdnOP_LoggedInUserId;
        protected HiddenField hdnOP_CompanyID;
        protected HiddenField hdnOP_UserName;
        protected HiddenField hdnOP_ImageName;

        public string OP_SSOToken
        {
            get { return hdnOP_SSoToken.Value; }
            set { hdnOP_SSoToken.Value = value; }
        }
        /// <summary>
        /// The getter reads only view state and returns 0 when nothing was set, for example after a
        /// failed token check; the setter also mirrors the id into the hidden field.
        /// </summary>
        public int OP_LoggedInUserId
        {
            get
            {
                object _value = ViewState["OP_LoggedInUserId"];
                return _value == null ? 0 : (int)_value;
            }
            set
            {
                ViewState["OP_LoggedInUserId"] = value;
                hdnOP_LoggedInUserId.Value = value.ToString();
            }
        }
        /// <summary>
        /// TryParse leaves 0 when the hidden value is empty or not a number.
        /// </summary>
        private int OP_CompanyID
        {
            get
            {
                int _value = 0;
                int.TryParse(hdnOP_CompanyID.Value, out _value);
                return _value;
            }
            set { hdnOP_CompanyID.Value = value.ToString(); }
        }
        private string OP_UserName
        {
            get { return hdnOP_UserName.Value; }
            set { hdnOP_UserName.Value = value; }
        }
        private string OP_ImageName
        {
            get { return hdnOP_ImageName.Value; }
            set { hdnOP_ImageName.Value = value; }
        }

        protected System.Web.UI.HtmlControls.HtmlGenericControl divsuccess;
        protected System.Web.UI.HtmlControls.HtmlGenericControl diverror;
        protected GridView GridViewWallPosts;

        #endregion Control Rendering Properties - finish

        protected void Page_Load(object sender, System.EventArgs e)
        {


            // Postbacks skip validation and rely on the id kept in view state from this first
            // load.
            if (!IsPostBack)
            {
                //Clear all Old alert and message
                ClearMessage();


                //Exception handling - internal server error
                if (OP_SSOToken == string.Empty)
                {
                    ExceptionMessage = "User Token propertiey not set.";
                    // Returning here leaves the thread grid unbound, so only the message is shown.
                    return;
                }

                IUserService _userService = new UserService();

                var loggedInUser = _userService.ValidateUserSsoToken(new ValidateUserSsoTokenRequest() { SsoToken = OP_SSOToken });

                //Exception handling - invalid user id
                if (loggedInUser.Data == null)
                {
                    ExceptionMessage = "Invalid User Token provided";
                    return;
                }

                // Setting these before BindGrid matters, because binding filters and marks rows by
                // OP_LoggedInUserId.
                OP_CompanyID = loggedInUser.Data.CompanyID;
                OP_LoggedInUserId = loggedInUser.Data.ID;
                OP_UserName = loggedInUser.Data.Email;

                OP_ImageName = loggedInUser.Data.ImageName;

                BindGrid();
            }
        }

        private void BindGrid()
        {
            IPostService _postService = new PostService();

            var _postList = _postService.GetPrivatePosts(new com.Bliss.ServiceFacade.Post.Request.GetPrivatePostRequest { UserID = OP_LoggedInUserId });

            List<IPost> ls = _postList.DataCollection.ToList();
            // Each thread's replies are sorted oldest first, because RowDataBound binds the nested
            // grid straight from Comments.
            ls.ForEach(p => p.Comments = p.Comments.OrderBy(q => q.SendDate).ToList());
            // Threads are then ordered newest first, so a thread dated day 5 is listed above one
            // dated day 2.
            ls = ls.OrderByDescending(p => p.SendDate).ToList();

            GridViewWallPosts.PageIndex = GridViewWallPosts.PageIndex;

            GridViewWallPosts.DataSource = ls;
            GridViewWallPosts.DataBind();

        }

        /// <summary>
        /// Reloads one thread's replies from the service by parent id instead of using Comments, so
        /// a reply just sent or deleted shows up; oldest first, as in BindGrid.
        /// </summary>
        private void BindGridToChild(GridView childGridView, int ParentID)
        {
            IPostService _postService = new PostService();

            var _postList = _postService.GetChildPosts(new com.Bliss.ServiceFacade.Post.Request.GetChildPostRequest { ParentId = ParentID });

            List<IPost> ls = _postList.DataCollection.ToList();
            ls = ls.OrderBy(p => p.SendDate).ToList();

            childGridView.PageIndex = childGridView.PageIndex;
            childGridView.DataSource = ls;
            childGridView.DataBind();
        }

        //This is Child GridView
        protected void rptUserDetails_ItemCommand(object source, GridViewCommandEventArgs e)
        {
            if (e.CommandName.Equals("DeletePost"))
            {
                // CommandArgument carries the reply's post id.
                int postid = Convert.ToInt32(e.CommandArgument);

                IPostService _postService = new PostService();
                // Only a reply in a thread that the user sent or received is deleted.
                if (_postService.GetPrivatePosts(new com.Bliss.ServiceFacade.Post.Request.GetPrivatePostRequest { UserID = OP_LoggedInUserId }).DataCollection.Any(p => p.Comments.Any(c => c.ID == postid)))
                    _postService.DeletePost(new com.Bliss.ServiceFacade.Post.Request.DeletePostRequest { PostID = postid });


                // Six Parent steps lead from the delete button to the nested grid, and eight lead
                // to the outer row. This depends on the exact markup nesting: if the template
                // changes, these casts give null and the lines below throw.
                GridView childGridView = ((ImageButton)e.CommandSource).Parent.Parent.Parent.Parent.Parent.Parent as GridView;
                GridViewRow dataRow = ((ImageButton)e.CommandSource).Parent.Parent.Parent.Parent.Parent.Parent.Parent.Parent as GridViewRow;

                // The outer row's hdnID holds the thread id that the replies are reloaded under.
                HiddenField hdnID = dataRow.FindControl("hdnID") as HiddenField;

                BindGridToChild(childGridView, int.Parse(hdnID.Value));

            }
        }

        //This is Child GridView
        [Obsolete("Not used anymore, Use Parent GridView RowDataBound")]
        public void rptUserDetails_ItemDataBound(object sender, GridViewRowEventArgs e)
        {
            GridViewRow item = e.Row;

            // Only data rows have itemRow; header and footer rows would give null here.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                System.Web.UI.HtmlControls.HtmlTableRow itemRow = (item.FindControl("itemRow") as System.Web.UI.HtmlControls.HtmlTableRow);
                itemRow.Attributes["onmouseover"] = "this.style.backgroundColor='#F0F3F4'";
                itemRow.Attributes["onmouseout"] = "this.style.backgroundColor='Transparent'";
            }
        }

        //This is Child GridView
        protected void rptUserDetails_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            // The sender is the nested grid, and two Parent steps up is the outer row holding the
            // thread id.
            GridView childGridView = (GridView)sender;

            GridViewRow dataRow = ((GridView)sender).Parent.Parent as GridViewRow;
            HiddenField hdnID = dataRow.FindControl("hdnID") as HiddenField;

            // The new index must be set before rebinding so that the data is paged at the
            // requested page.
            childGridView.PageIndex = e.NewPageIndex;
            BindGridToChild(childGridView, int.Parse(hdnID.Value));
        }

        protected void GridViewWallPosts_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            GridViewRow row = null;
            HiddenField hdnID = null;
            int mainPostID = 0;

            if (e.CommandName == "Reply")
            {
                // The reply button's NamingContainer is the outer row, so FindControl searches
                // only that thread's controls.
                row = (GridViewRow)((Button)e.CommandSource).NamingContainer;
                hdnID = row.FindControl("hdnID") as HiddenField;
                if (hdnID != null)
                {
                    mainPostID = Convert.ToInt32(hdnID.Value);

                    TextBox txtReply = row.FindControl("txtReply") as TextBox;
                    if (txtReply != null)
                    {
                        string strReply = txtReply.Text;
                        IPostService _postService = new PostService();
                        // The reply is tied to the thread by ParentPostID alone, with no recipient
                        // id given.
                        _postService.SendPrivateMessage(new com.Bliss.ServiceFacade.Post.Request.SendPrivateMessageRequest
                        {
                            FromUserID = OP_LoggedInUserId,
                            ParentPostID = mainPostID,
                            ToUserID = null,
                            Message = GetLineBreaks(strReply)
                        });

                        GridView gv = row.FindControl("rptUserDetails") as GridView;
                        if (gv != null)
                        {
                            gv.PageIndex = gv.PageCount;
                            // Reloading from the service makes the new reply appear without
                            // rebinding the whole outer grid.
                            BindGridToChild(gv, mainPostID);
                        }
                        // The box is cleared only after the send and rebind have run.
                        txtReply.Text = "";
                    }
                }
            }
            else if (e.CommandName == "DeleteMainPost")
            {
                // Unlike Reply, this command comes from an ImageButton; the cast fails if the
                // markup uses another control type.
                row = (GridViewRow)((ImageButton)e.CommandSource).NamingContainer;
                hdnID = row.FindControl("hdnID") as HiddenField;

                if (hdnID != null)
                {
                    mainPostID = Convert.ToInt32(hdnID.Value);

                    IPostService _postService = new PostService();
                    // Only a thread that the user sent or received is deleted.
                    if (_postService.GetPrivatePosts(new com.Bliss.ServiceFacade.Post.Request.GetPrivatePostRequest { UserID = OP_LoggedInUserId }).DataCollection.Any(p => p.ID == mainPostID))
                        _postService.DeletePost(new com.Bliss.ServiceFacade.Post.Request.DeletePostRequest { PostID = mainPostID });

                    // The whole list is rebound so a deleted thread drops out and the remaining
                    // rows shift up.
                    BindGrid();
                }
            }

        }

        /// <summary>
        /// Runs for every row, header and footer included; there DataItem is null, but the
        /// FindControl lookups also give null, so the blocks below are skipped.
        /// </summary>
        protected void GridViewWallPosts_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            GridViewRow row = e.Row;
            IPost post = (row.DataItem as IPost);

            HtmlImage imgReceive = row.FindControl("imgReceive") as HtmlImage;
            HtmlImage imgSend = row.FindControl("imgSend") as HtmlImage;
            HtmlGenericControl spnLnkUser = row.FindControl("spnLnkUser") as HtmlGenericControl;

            if (imgReceive != null && imgSend != null && spnLnkUser != null)
            {
                // When the user is the recipient, imgSend is shown. When the user is the sender,
                // imgReceive is shown and the recipient's name is written in bold; a post matching
                // neither keeps the markup defaults.
                if (post.ToID == OP_LoggedInUserId)
                {
                    imgSend.Visible = true;
                    imgReceive.Visible = false;
                }
                else if (post.FromId == OP_LoggedInUserId)
                {
                    imgReceive.Visible = true;
                    imgSend.Visible = false;
                    spnLnkUser.InnerHtml = "<b>" + post.PostedTo.Name + "</b>";
                }
            }

            GridView gv = row.FindControl("rptUserDetails") as GridView;
            if (gv != null)
            {
                // The nested grid gets the replies already sorted in BindGrid, so binding does not
                // make another service call per row.
                gv.DataSource = post.Comments;
                gv.DataBind();
            }


            RequiredFieldValidator reqReply = row.FindControl("reqReply") as RequiredFieldValidator;
            Button btnReply = row.FindControl("btnReply") as Button;

            if (btnReply != null)
            {
                TextBox txtReply = row.FindControl("txtReply") as TextBox;
                // A new Guid per row gives each reply button its own validation group. An empty
                // box in one row then does not stop a reply in another row. reqReply is assumed to
                // exist wherever btnReply does.
                string uID = Guid.NewGuid().ToString();

                btnReply.ValidationGroup = uID;
                reqReply.ValidationGroup = uID;
            }
        }

        protected void GridViewWallPosts_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            // Paging reloads and re-sorts the full list from the service before the grid shows the
            // chosen page.
            GridViewWallPosts.PageIndex = e.NewPageIndex;
            BindGrid();
        }
    }
}
